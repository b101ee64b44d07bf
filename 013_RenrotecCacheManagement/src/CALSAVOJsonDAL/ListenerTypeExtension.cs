/*
 * Copies each cached listener type record into a DAL ListenerType, keeping the description, id and
 * name.
 */
using MELVAVEL.DTOAdapter.CALSAVOModels;
using Renrotec.DAL;
using System.Collections.Generic;
using System.Linq;

namespace Renrotec.CacheManagement.CALSAVOJsonDAL
{
    public static class ListenerTypeExtension
    {
        /// <summary>
        /// No filtering; the output order and count match the input list.
        /// </summary>
        public static List<Renrotec.DAL.ListenerType> GetAllItems(this List<ListenerTypes> listenerTypes)
        {
            return listenerTypes.Select(lt => new Renrotec.DAL.ListenerType()
                                              {
                                                  Description = lt.Description,
                                                  ListenerTypeId = lt.ListenerTypeId,
                                                  Name = lt.Name
                                              }).ToList();
        }
    }
}
