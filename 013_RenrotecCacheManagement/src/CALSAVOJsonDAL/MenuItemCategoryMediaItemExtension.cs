/*
 * Maps cached MenuItemCategoryMediaItems rows into media-item objects for menu item categories.
 * GetAllItems copies the raw presentation type id, whereas the category query swaps it for the
 * display type found through the shared cache's MediaItemPresentationTypes collection.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MELVAVEL.DTOAdapter.CALSAVOModels;
using Renrotec.DAL;

namespace Renrotec.CacheManagement.CALSAVOJsonDAL
{
    public static class MenuItemCategoryMediaItemExtension
    {
        /// <summary>
        /// Read once at class initialisation; CacheData is followed again for every row.
        /// </summary>
        private static readonly CacheManager _cacheManager = CacheManager.Instance;

        public static List<MenuItemCategoryMediaItem> GetAllItems(
            this List<MenuItemCategoryMediaItems> menuItemCategoryMediaItems)
        {
            return menuItemCategoryMediaItems
                .Select(micmi => new MenuItemCategoryMediaItem
                {
                    DisplayOrder = micmi.DisplayOrder,
                    MediaItemId = micmi.MediaItemId,
                    MediaItemPresentationTypeId = micmi.MediaItemPresentationTypeId,
                    MenuItemCategoryId = micmi.MenuItemCategoryId,
                    MenuItemCategoryMediaItemId = micmi.MenuItemCategoryMediaItemId,
                })
                .ToList();
        }

        public static List<Renrotec.DAL.DTO.MediaLibrary.MenuItemCategoryMediaItem> GetItemsByMenuItemCategoryId(
            this List<MenuItemCategoryMediaItems> menuItemCategoryMediaItems, Guid menuItemCategoryId)
        {
            // The presentation type lookup runs twice per matching row, once for each display
            // field. When it finds nothing, the ?. operator yields null, so MediaDisplayTypeId
            // falls back to Guid.Empty and MediaDisplayType stays null. For example, a row whose
            // presentation type is absent from the cache keeps its ids and DisplayOrder but gets
            // both of these defaults.
            return menuItemCategoryMediaItems
                .Where(micmi => micmi.MenuItemCategoryId == menuItemCategoryId)
                .Select(micmi => new Renrotec.DAL.DTO.MediaLibrary.MenuItemCategoryMediaItem
                {
                    DisplayOrder = micmi.DisplayOrder,
                    MediaItemId = micmi.MediaItemId,
                    MenuItemCategoryId = micmi.MenuItemCategoryId,
                    MenuItemCategoryMediaItemId = micmi.MenuItemCategoryMediaItemId,
                    MediaDisplayTypeId = _cacheManager.CALSAVOJson.CacheData.MediaItemPresentationTypes
                        .GetItemByMediaItemPresentationTypeId(micmi.MediaItemPresentationTypeId)?.MediaDisplayTypeId ??
                                         Guid.Empty,
                    MediaDisplayType = _cacheManager.CALSAVOJson.CacheData.MediaItemPresentationTypes
                        .GetItemByMediaItemPresentationTypeId(micmi.MediaItemPresentationTypeId)?.MediaDisplayType,
                })
                .ToList();
        }
    }
}
