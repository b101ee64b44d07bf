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
            // Each target field is filled from the source field of the same name.
            return promoItems.Select(pi => new Renrotec.DAL.PromoItem() { DelaySeconds = pi.DelaySeconds, Description = pi.Description, EndDate = pi.EndDate, EndTime = pi.EndTime, ExternalUrl = pi.ExternalUrl, GeneralPromoText = pi.GeneralPromoText, MenuItemCategoryId = pi.MenuItemCategoryId, MenuItemId = pi.MenuItemId, Name = pi.Name, PromoDisplayEventTypeId = pi.PromoDisplayEventTypeId, PromoItemId = pi.PromoItemId, PromoTypeId = pi.PromoTypeId, StartDate = pi.StartDate, StartTime = pi.StartTime }).ToList();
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
            // time pattern. A display event type id that is not in the cache gives
            // PromoDisplayEventType 0. Every promo item triggers its own scan of the event types.
            return promoItems.Where(pi => pi.MenuItemId == menuItemId).Select(pi => new DAL.DTO.MenuItems.PromoItem() { DelaySeconds = pi.DelaySeconds, Description = pi.Description, EndDate = pi.EndDate, EndTime = pi.EndTime.ToShortTimeString(), MenuItemCategoryId = pi.MenuItemCategoryId, MenuItemId = pi.MenuItemId, Name = pi.Name, PromoDisplayEventTypeId = pi.PromoDisplayEventTypeId, PromoItemId = pi.PromoItemId, PromoTypeId = pi.PromoTypeId, StartDate = pi.StartDate, StartTime = pi.StartTime.ToShortTimeString(), ExternalURL = pi.ExternalUrl, PromoDisplayEventType = _cacheManager.CALSAVOJson.CacheData.PromoDisplayEventTypes.GetItemByPromoDisplayEventTypeId(pi.PromoDisplayEventTypeId)?.EnumValue ?? 0 }).ToList();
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
            return promoItems.Where(pi => pi.MenuItemCategoryId == menuItemCategoryId).Select(pi => new DAL.DTO.MenuItems.PromoItem() { DelaySeconds = pi.DelaySeconds, Description = pi.Description, EndDate = pi.EndDate, EndTime = pi.EndTime.ToShortTimeString(), MenuItemCategoryId = pi.MenuItemCategoryId, MenuItemId = pi.MenuItemId, Name = pi.Name, PromoDisplayEventTypeId = pi.PromoDisplayEventTypeId, PromoItemId = pi.PromoItemId, PromoTypeId = pi.PromoTypeId, StartDate = pi.StartDate, StartTime = pi.StartTime.ToShortTimeString(), ExternalURL = pi.ExternalUrl, PromoDisplayEventType = _cacheManager.CALSAVOJson.CacheData.PromoDisplayEventTypes.GetItemByPromoDisplayEventTypeId(pi.PromoDisplayEventTypeId)?.EnumValue ?? 0 }).ToList();

        }
    }
}
