/*
 * Maps cached kitchen display mode records into DAL objects, either all of them or the one with a
 * given id. Both paths copy the same five fields and touch no other cache collection.
 */
using MELVAVEL.DTOAdapter.CALSAVOModels;
using Renrotec.DAL;
using System;
using System.Collections.Generic;
using System.Linq;
using Renrotec.Common;

namespace Renrotec.CacheManagement.CALSAVOJsonDAL
{
    public static class KitchenDisplayModeExtension
    {
        public static List<Renrotec.DAL.KitchenDisplayMode> GetAllItems(this List<KitchenDisplayModes> kitchenDisplayModes)
        {
            return kitchenDisplayModes.Select(kdm => new Renrotec.DAL.KitchenDisplayMode()
                                                     {
                                                         Description = kdm.Description,
                                                         EnumName = kdm.EnumName,
                                                         ExternalCode = kdm.ExternalCode,
                                                         KitchenDisplayModeId = kdm.KitchenDisplayModeId,
                                                         Name = kdm.Name
                                                     }).ToList();
        }

        /// <summary>
        /// Filters on KitchenDisplayModeId and returns the first mapped match; if no record has
        /// that id the result is null, and if ids repeat, the earliest in list order wins. Because
        /// Select is lazy, only records up to the first match are mapped.
        /// </summary>
        public static Renrotec.DAL.KitchenDisplayMode GetItemByKitchenDisplayModeId(this List<KitchenDisplayModes> kitchenDisplayModes,
                                                                               Guid kitchenDisplayModeId)
        {
            return kitchenDisplayModes.Where(kdm => kdm.KitchenDisplayModeId == kitchenDisplayModeId).Select(
                kdm => new Renrotec.DAL.KitchenDisplayMode()
                       {
                           Description = kdm.Description,
                           EnumName = kdm.EnumName,
                           ExternalCode = kdm.ExternalCode,
                           KitchenDisplayModeId = kdm.KitchenDisplayModeId,
                           Name = kdm.Name
                       }).FirstOrDefault();
        }
    }
}
