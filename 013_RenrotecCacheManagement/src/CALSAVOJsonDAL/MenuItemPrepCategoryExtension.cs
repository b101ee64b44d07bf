/*
 * Maps cached menu-item prep-category rows into DAL objects. GetAllItems copies every row as it
 * is. GetItemsByMenuItemId2 returns a menu item's rows as a list, and GetItemByMenuItemId returns
 * its single row, both with the referenced prep category attached from the shared cache.
 * GetItemsByMenuItemId builds a trimmed DTO that carries only the id and the prep time. The
 * methods that attach a prep category depend on the CacheManager singleton's PrepCategories list
 * being loaded.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MELVAVEL.DTOAdapter.CALSAVOModels;
using Renrotec.DAL;

namespace Renrotec.CacheManagement.CALSAVOJsonDAL
{
	public static class MenuItemPrepCategoryExtension
	{
		private static readonly CacheManager _cacheManager = CacheManager.Instance;

        public static List<MenuItemPrepCategory> GetAllItems(this List<MenuItemPrepCategories> menuItemPrepCategories)
        {
            return menuItemPrepCategories.Select(mipc => new MenuItemPrepCategory()
            {
                MenuItemPrepCategoryId = mipc.MenuItemPrepCategoryId,
                PrepTimeInSeconds = mipc.PrepTimeInSeconds,
                MenuItemId = mipc.MenuItemId,
                PrepCategoryId = mipc.PrepCategoryId
            }).ToList();
        }

        /// <summary>
        /// Returns every row for the menu item, each with its PrepCategory resolved through the
        /// cache at call time. A menu item with no rows gives an empty list.
        /// </summary>
        public static List<MenuItemPrepCategory> GetItemsByMenuItemId2(this List<MenuItemPrepCategories> menuItemPrepCategories, Guid menuItemId)
        {
            return menuItemPrepCategories.Where(mipc => mipc.MenuItemId == menuItemId)
                .Select(mipc => new MenuItemPrepCategory()
                {
                    MenuItemPrepCategoryId = mipc.MenuItemPrepCategoryId,
                    PrepTimeInSeconds = mipc.PrepTimeInSeconds,
                    MenuItemId = mipc.MenuItemId,
                    PrepCategoryId = mipc.PrepCategoryId,
					PrepCategory = _cacheManager.CALSAVOJson.CacheData.PrepCategories.GetItemByPrepCategoryId(mipc.PrepCategoryId)
                }).ToList();
        }

        /// <summary>
        /// SingleOrDefault returns null when no row matches. It throws InvalidOperationException
        /// when two or more rows share the menu item id, so callers must hold at most one prep
        /// category per item.
        /// </summary>
        public static MenuItemPrepCategory GetItemByMenuItemId(this List<MenuItemPrepCategories> menuItemPrepCategories, Guid menuItemId)
        {
            return menuItemPrepCategories.Where(mipc => mipc.MenuItemId == menuItemId).Select(mipc => new MenuItemPrepCategory()
            {
                MenuItemPrepCategoryId = mipc.MenuItemPrepCategoryId,
                PrepTimeInSeconds = mipc.PrepTimeInSeconds,
                MenuItemId = mipc.MenuItemId,
                PrepCategoryId = mipc.PrepCategoryId,
				PrepCategory = _cacheManager.CALSAVOJson.CacheData.PrepCategories.GetItemByPrepCategoryId(mipc.PrepCategoryId)
            }).SingleOrDefault();
        }


        /// <summary>
        /// Takes the first matching row in list order without checking for others. It fills only
        /// MenuItemPrepCategoryId and PrepTimeInSeconds, leaving the other DTO fields at their
        /// defaults, and returns null when nothing matches.
        /// </summary>
        public static Renrotec.DAL.DTO.MenuItems.MenuItemPrepCategory GetItemsByMenuItemId(
            this List<MenuItemPrepCategories> menuItemPrepCategories, Guid menuItemId)
        {
            return menuItemPrepCategories.Where(mipc => mipc.MenuItemId == menuItemId)
                .Select(mipc => new Renrotec.DAL.DTO.MenuItems.MenuItemPrepCategory()
                {
                    MenuItemPrepCategoryId = mipc.MenuItemPrepCategoryId,
                    PrepTimeInSeconds = mipc.PrepTimeInSeconds,
                }).FirstOrDefault();
        }




    }
}
