/*
 * Converts cached CALSAVO topic records into new DAL Topic objects, copying the description, name
 * and id of each one in source order.
 */
using System.Collections.Generic;
using System.Linq;
using MELVAVEL.DTOAdapter.CALSAVOModels;

namespace Renrotec.CacheManagement.CALSAVOJsonDAL
{
    public static class TopicExtension
    {
        /// <summary>
        /// An empty list gives an empty result, and a null list throws from Select.
        /// </summary>
        public static List<Renrotec.DAL.Topic> GetAllItems(this List<MELVAVEL.DTOAdapter.CALSAVOModels.Topics> topics)
        {
            return topics.Select(t => new Renrotec.DAL.Topic
            {
                Description = t.Description,
                Name = t.Name,
                TopicId = t.TopicId
            }).ToList();
        }
    }
}
