/*
 * Copies each cached kitchen-destination display mode into a new DAL object field by field, with
 * no filtering and no other cache lookups.
 */
using MELVAVEL.DTOAdapter.CALSAVOModels;
using Renrotec.DAL;
using System.Collections.Generic;
using System.Linq;
using Renrotec.Common;

namespace Renrotec.CacheManagement.CALSAVOJsonDAL
{
    public static class KitchenDestinationDisplayModeExtension
    {
        /// <summary>
        /// The result has one entry per input record in the same order, so duplicates in the cache
        /// are kept.
        /// </summary>
        public static List<Renrotec.DAL.KitchenDestinationDisplayMode> GetAllItems(this List<KitchenDestinationDisplayModes> kitchenDestinationDisplayModes)
        {
            return kitchenDestinationDisplayModes.Select(kddm => new Renrotec.DAL.KitchenDestinationDisplayMode()
                                                                 {
                                                                     Description = kddm.Description,
                                                                     EnumName = kddm.EnumName,
                                                                     ExternalCode = kddm.ExternalCode,
                                                                     KitchenDestinationDisplayModeId = kddm.KitchenDestinationDisplayModeId,
                                                                     Name = kddm.Name
                                                                 }).ToList();
        }
    }
}
