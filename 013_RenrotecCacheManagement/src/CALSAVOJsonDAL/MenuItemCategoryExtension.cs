/*
 * Builds data-layer MenuItemCategory objects and DTO MenuItemCategory2 objects from cached CALSAVO
 * category records. The list method copies scalar fields only. The two single-id lookups also
 * attach related rows drawn from other collections of the shared cache through the static
 * _cacheManager. Each lookup filters by MenuItemCategoryId, projects lazily and takes the first
 * match, so the related-row queries run for at most one record per call.
 */
using MELVAVEL.DTOAdapter.CALSAVOModels;
using Renrotec.DAL;
using System.Collections.Generic;
using System.Linq;
using Renrotec.DAL.DTO.MenuItems;
using MenuItemCategory = Renrotec.DAL.MenuItemCategory;
using MenuItemCategory2 = Renrotec.DAL.DTO.MenuItems.MenuItemCategory;

namespace Renrotec.CacheManagement.CALSAVOJsonDAL
{
    public static class MenuItemCategoryExtension
    {
        /// <summary>
        /// Captured once when the class is initialised. The CALSAVOJson.CacheData chain under it is
        /// read again in every lookup, so each call sees whatever cache data is current at that
        /// moment.
        /// </summary>
        private static readonly CacheManager _cacheManager = CacheManager.Instance;
        /// <summary>
        /// Scalar copy only: no related collections are attached. The source field DsiplayInGuestUI
        /// feeds DisplayInGuestUI, and input order and duplicates are kept.
        /// </summary>
        public static List<MenuItemCategory> GetAllItems(this List<MenuItemCategories> menuItemCategories)
        {
            return menuItemCategories.Select(mic=>new MenuItemCategory
            {
                BackgroundColor = mic.BackgroundColor,
                Description = mic.Description,
                DisplayInGuestUI = mic.DsiplayInGuestUI,
                DisplayInStaffUI = mic.DisplayInStaffUI,
                DisplayOrder = mic.DisplayOrder,
                ExternalCode = mic.ExternalCode,
                IsPaymentPreAuthRequired = mic.IsPaymentPreAuthRequired,
                MenuItemCategoryId = mic.MenuItemCategoryId,
                MenuItemCategoryTagId = mic.MenuItemCategoryTagId,
                Name = mic.Name,
                ShouldUpSell = mic.ShouldUpSell
            }).ToList();
        }

        /// <summary>
        /// Where and Select are lazy and FirstOrDefault stops at the first hit. The
        /// MenuMenuCategories lookup therefore runs once even if several records share the id. With
        /// no match the result is the type's default and no cache lookup happens.
        /// </summary>
        public static MenuItemCategory GetItemByMenuItemCategoryId(this List<MenuItemCategories> menuItemCategories , System.Guid menuItemCategoryId)
        {
            return menuItemCategories.Where(mic=>mic.MenuItemCategoryId == menuItemCategoryId).Select(mic=>new MenuItemCategory
            {
                BackgroundColor = mic.BackgroundColor,
                Description = mic.Description,
                DisplayInGuestUI = mic.DsiplayInGuestUI,
                DisplayInStaffUI = mic.DisplayInStaffUI,
                DisplayOrder = mic.DisplayOrder,
                ExternalCode = mic.ExternalCode,
                IsPaymentPreAuthRequired = mic.IsPaymentPreAuthRequired,
                MenuItemCategoryId = mic.MenuItemCategoryId,
                MenuItemCategoryTagId = mic.MenuItemCategoryTagId,
                Name = mic.Name,
                ShouldUpSell = mic.ShouldUpSell,                
                MenuMenuCategories = _cacheManager.CALSAVOJson.CacheData.MenuMenuCategories.GetItemsByMenuItemCategoryId(mic.MenuItemCategoryId),
                
            }).FirstOrDefault();
        }
        /// <summary>
        /// The DTO form leaves out ExternalCode and the raw MenuItemCategoryTagId. Instead it
        /// attaches the category items, tag, media items and promo items from the cache. A null
        /// MenuItemCategoryTagId is passed to the tag lookup as Guid.Empty, so that lookup is still
        /// called for categories without a tag.
        /// </summary>
        public static MenuItemCategory2 GetItemByMenuItemCategoryId2(this List<MenuItemCategories> menuItemCategories, System.Guid menuItemCategoryId)
        {
            return
                menuItemCategories.Where(mic => mic.MenuItemCategoryId == menuItemCategoryId)
                    .Select(mic => new MenuItemCategory2
                    {
                        BackgroundColor = mic.BackgroundColor,
                        Description = mic.Description,
                        DisplayInGuestUI = mic.DsiplayInGuestUI,
                        DisplayInStaffUI = mic.DisplayInStaffUI,
                        DisplayOrder = mic.DisplayOrder,
                        IsPaymentPreAuthRequired = mic.IsPaymentPreAuthRequired,
                        MenuItemCategoryId = mic.MenuItemCategoryId,
                        Name = mic.Name,
                        ShouldUpSell = mic.ShouldUpSell,

                        MenuItemCategoryItems = _cacheManager.CALSAVOJson.CacheData.MenuItemCategoryItems.GetItemsByMenuItemCategoryId(mic.MenuItemCategoryId),
                        MenuItemCategoryTag =
                            _cacheManager.CALSAVOJson.CacheData.MenuItemCategoryTags.GetItemByMenuItemCategoryTagId(mic.MenuItemCategoryTagId ?? System.Guid.Empty),
                        MenuItemCategoryMediaItems = _cacheManager.CALSAVOJson.CacheData.MenuItemCategoryMediaItems.GetItemsByMenuItemCategoryId(mic.MenuItemCategoryId),
                        PromoItems = _cacheManager.CALSAVOJson.CacheData.PromoItems.GetItemsByMenuItemCategoryId(mic.MenuItemCategoryId)
                    }).FirstOrDefault();
        }

    }
}
