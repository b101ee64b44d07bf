/*
 * Event type with a name and description, belonging to a Topic through the Topic_TopicId key and
 * its Topic navigation property.
 */
namespace Melvavel.RenrotecAdapter_v_1_0.Renrotec.Integration.DTO.Configuration
{
    using System;

    public class EventType
    {
        public EventType()
        {
        }

        public Guid EventTypeId { get; set; }

        public string Name { get; set; }

        public string Description { get; set; }

        public Guid Topic_TopicId { get; set; }

        public virtual Topic Topic { get; set; }
    }
}
