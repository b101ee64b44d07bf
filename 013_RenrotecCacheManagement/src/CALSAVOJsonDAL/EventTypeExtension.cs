/*
 * Maps cached EventTypes models to EventType objects one for one, copying the name, description,
 * id and the Topic_TopicId key that links each event type to its topic.
 */
using MELVAVEL.DTOAdapter.CALSAVOModels;
using System.Collections.Generic;
using System.Linq;
using Renrotec.DAL;

namespace Renrotec.CacheManagement.CALSAVOJsonDAL
{
    public static class EventTypeExtension
    {
        public static List<EventType> GetAllItems(this List<EventTypes> eventTypes)
        {
            return eventTypes.Select(et => new EventType()
            {
                Description = et.Description,
                EventTypeId = et.EventTypeId,
                Name = et.Name,
                Topic_TopicId = et.Topic_TopicId
            }).ToList();
        }
    }
}
