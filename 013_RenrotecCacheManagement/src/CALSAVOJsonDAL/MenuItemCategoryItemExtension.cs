/*
 * Turns cached MenuItemCategoryItems rows into menu-item DTOs, either flat or with one linked
 * record attached. Each filtered query copies a row's ids and then looks up the related category
 * or menu item through the shared CacheManager instance, so the result depends on what CacheData
 * holds at call time. Every method keeps source order, builds a new list with ToList, and leaves
 * the input list unchanged.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MELVAVEL.DTOAdapter.CALSAVOModels;
using Renrotec.DAL;

namespace Renrotec.CacheManagement.CALSAVOJsonDAL
{
    public static class MenuItemCategoryItemExtension
    {
        /// <summary>
        /// CacheManager.Instance is read once when this class is first initialised, but the
        /// CALSAVOJson.CacheData chain after it is followed again for every mapped row.
        /// </summary>
        private static readonly CacheManager _cacheManager = CacheManager.Instance;

        /// <summary>
        /// Plain copy of the three ids per row; an empty list gives an empty list, and a null list
        /// throws from Select.
        /// </summary>
        public static List<MenuItemCategoryItem> GetAllItems(this List<MenuItemCategoryItems> menuItemCategoryItems)
        {
            return menuItemCategoryItems
                .Select(mici => new MenuItemCategoryItem
                {
                    MenuItemCategoryId = mici.MenuItemCategoryId,
                    MenuItemCategoryItemId = mici.MenuItemCategoryItemId,
                    MenuItemId = mici.MenuItemId,
                })
                .ToList();
        }

        public static List<MenuItemCategoryItem> GetItemByMenuItemId(
            this List<MenuItemCategoryItems> menuItemCategoryItems, Guid menuItemId)
        {
            // Lifted Guid? equality means rows whose MenuItemId is null never match, because the
            // argument is a non-null Guid.
            return menuItemCategoryItems
                .Where(mici => mici.MenuItemId == menuItemId)
                .Select(mici =>
                {
                    var result = new MenuItemCategoryItem
                    {
                        MenuItemCategoryId = mici.MenuItemCategoryId,
                        MenuItemCategoryItemId = mici.MenuItemCategoryItemId,
                        MenuItemId = mici.MenuItemId,
                    };

                    // A row without a category id is looked up with Guid.Empty in place of null,
                    // so the lookup always receives a plain Guid.
                    result.MenuItemCategory = _cacheManager.CALSAVOJson.CacheData.MenuItemCategories
                        .GetItemByMenuItemCategoryId(
                            mici.MenuItemCategoryId.HasValue ? mici.MenuItemCategoryId.GetValueOrDefault() : Guid.Empty);

                    return result;
                })
                .ToList();
        }

        public static List<Renrotec.DAL.DTO.MenuItems.MenuItemCategoryItem> GetItemsByMenuItemCategoryId(
            this List<MenuItemCategoryItems> menuItemCategoryItems, Guid menuItemCategoryId)
        {
            // Every kept row carries the requested category id, so the stored MenuItemCategoryId
            // equals the argument; the menu item is then fetched by the row's own MenuItemId.
            return menuItemCategoryItems
                .Where(mici => mici.MenuItemCategoryId == menuItemCategoryId)
                .Select(mici =>
                {
                    var result = new Renrotec.DAL.DTO.MenuItems.MenuItemCategoryItem
                    {
                        MenuItemCategoryId = mici.MenuItemCategoryId.HasValue
                            ? mici.MenuItemCategoryId.GetValueOrDefault()
                            : Guid.Empty,
                        MenuItemCategoryItemId = mici.MenuItemCategoryItemId,
                    };

                    result.MenuItem = _cacheManager.CALSAVOJson.CacheData.MenuItems
                        .GetItemByMenuItemId(mici.MenuItemId.HasValue ? mici.MenuItemId.GetValueOrDefault() : Guid.Empty);

                    return result;
                })
                .ToList();
        }
    }
}
