using System;
using System.Collections.Generic;
using System.Linq;
using Renrotec.DAL;
using MELVAVEL.DTOAdapter.CALSAVOModels;

namespace Renrotec.CacheManagement.CALSAVOJsonDAL
{
    /// <summary>
    /// PromoItems DAL model extended with helper methods
    /// </summary>
    public static class PromoItemExtension
    {
        /// <summary>
        /// Pointer to CacheManager instance as static field
        /// </summary>
        private static readonly CacheManager _cacheManager = CacheManager.Instance;

        /// <summary>
        /// Map promoItems to Renrotec.DAL.PromoItems
        /// </summary>
        /// <param name="promoItems"></param>
        /// <returns></returns>
        public static List<DAL.PromoItem> GetAllItems(this List<PromoItems> promoItems)
        {
            // Each target field is filled from the source field named here, which is not always
            // the one with the same name. EndTime is filled from EndDate, StartDate from
            // StartTime, and StartTime from EndTime.
            return promoItems.Select(pi => new Renrotec.DAL.PromoItem() { DelaySeconds = pi.DelaySeconds, Description = pi.Description, EndDate = pi.EndDate, EndTime = pi.EndDate, ExternalUrl = pi.ExternalUrl, GeneralPromoText = pi.GeneralPromoText, MenuItemCategoryId = pi.MenuItemCategoryId, MenuItemId = pi.MenuItemId, Name = pi.Name, PromoDisplayEventTypeId = pi.PromoDisplayEventTypeId, PromoItemId = pi.PromoItemId, PromoTypeId = pi.PromoTypeId, StartDate = pi.StartTime, StartTime = pi.EndTime }).ToList();
        }

        /// <summary>
        /// Return all items for specific object type
        /// </summary>
        /// <param name="promoItems"></param>
        /// <param name="menuItemId"></param>
        /// <returns></returns>
        public static List<DAL.DTO.MenuItems.PromoItem> GetItemsByMenuItemId(this List<PromoItems> promoItems, Guid menuItemId)
        {
            // EndTime and StartTime become strings, formatted with the current culture's short
            // date and short time patterns. A display event type id that is not in the cache gives
            // PromoDisplayEventType 0. Every promo item triggers its own scan of the event types.
            return promoItems.Where(pi => pi.MenuItemId == menuItemId).Select(pi => new DAL.DTO.MenuItems.PromoItem() { DelaySeconds = pi.DelaySeconds, Description = pi.Description, EndDate = pi.EndDate, EndTime = pi.EndDate.ToShortDateString(), MenuItemCategoryId = pi.MenuItemCategoryId, MenuItemId = pi.MenuItemId, Name = pi.Name, PromoDisplayEventTypeId = pi.PromoDisplayEventTypeId, PromoItemId = pi.PromoItemId, PromoTypeId = pi.PromoTypeId, StartDate = pi.StartTime, StartTime = pi.EndTime.ToShortTimeString(), ExternalURL = pi.ExternalUrl, PromoDisplayEventType = _cacheManager.CALSAVOJson.CacheData.PromoDisplayEventTypes.GetItemByPromoDisplayEventTypeId(pi.PromoDisplayEventTypeId)?.EnumValue ?? 0 }).ToList();
        }

        /// <summary>
        /// Return all items for specific object type
        /// </summary>
        /// <param name="promoItems"></param>
        /// <param name="menuItemCategoryId"></param>
        /// <returns></returns>
        public static List<DAL.DTO.MenuItems.PromoItem> GetItemsByMenuItemCategoryId(this List<PromoItems> promoItems, Guid menuItemCategoryId)
        {
            // Builds the same projection as GetItemsByMenuItemId, but filters on the category id.
            // Keep the two in step when either one changes.
            return promoItems.Where(pi => pi.MenuItemCategoryId == menuItemCategoryId).Select(pi => new DAL.DTO.MenuItems.PromoItem() { DelaySeconds = pi.DelaySeconds, Description = pi.Description, EndDate = pi.EndDate, EndTime = pi.EndDate.ToShortDateString(), MenuItemCategoryId = pi.MenuItemCategoryId, MenuItemId = pi.MenuItemId, Name = pi.Name, PromoDisplayEventTypeId = pi.PromoDisplayEventTypeId, PromoItemId = pi.PromoItemId, PromoTypeId = pi.PromoTypeId, StartDate = pi.StartTime, StartTime = pi.EndTime.ToShortTimeString(), ExternalURL = pi.ExternalUrl, PromoDisplayEventType = _cacheManager.CALSAVOJson.CacheData.PromoDisplayEventTypes.GetItemByPromoDisplayEventTypeId(pi.PromoDisplayEventTypeId)?.EnumValue ?? 0 }).ToList();

        }
    }
}
