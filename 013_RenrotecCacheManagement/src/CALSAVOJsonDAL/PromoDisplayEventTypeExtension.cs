using System;
using System.Collections.Generic;
using System.Linq;
using Renrotec.DAL;
using MELVAVEL.DTOAdapter.CALSAVOModels;

namespace Renrotec.CacheManagement.CALSAVOJsonDAL
{
    /// <summary>
    /// PromoDisplayEventTypes DAL model extended with helper methods
    /// </summary>
    public static class PromoDisplayEventTypeExtension
    {
        /// <summary>
        /// Pointer to CacheManager instance as static field
        /// </summary>
        private static readonly CacheManager _cacheManager = CacheManager.Instance;

        /// <summary>
        /// Map promoDisplayEventTypes to Renrotec.DAL.PromoDisplayEventTypes
        /// </summary>
        /// <param name="promoDisplayEventTypes"></param>
        /// <returns></returns>
        public static List<DAL.PromoDisplayEventType> GetAllItems(this List<PromoDisplayEventTypes> promoDisplayEventTypes)
        {
            // Copies each record field by field, with no lookups into the cache. An empty input
            // gives an empty list.
            return promoDisplayEventTypes.Select(pdet => new DAL.PromoDisplayEventType() { Description = pdet.Description, EnumName = pdet.EnumName, EnumValue = pdet.EnumValue, Name = pdet.Name, PromoDisplayEventTypeId = pdet.PromoDisplayEventTypeId }).ToList();
        }

        /// <summary>
        /// Return item
        /// </summary>
        /// <param name="promoDisplayEventTypes"></param>
        /// <param name="promoDisplayEventTypeId"></param>
        /// <returns></returns>
        public static DAL.PromoDisplayEventType GetItemByPromoDisplayEventTypeId(this List<PromoDisplayEventTypes> promoDisplayEventTypes, Guid promoDisplayEventTypeId)
        {
            // Returns null when no type has this id, and the first match when ids repeat.
            // PromoItemExtension relies on that null and turns it into EnumValue 0.
            return promoDisplayEventTypes.Where(pdet => pdet.PromoDisplayEventTypeId == promoDisplayEventTypeId).Select(pdet => new DAL.PromoDisplayEventType() { Description = pdet.Description, EnumName = pdet.EnumName, EnumValue = pdet.EnumValue, Name = pdet.Name, PromoDisplayEventTypeId = pdet.PromoDisplayEventTypeId }).FirstOrDefault();
        }
    }
}
