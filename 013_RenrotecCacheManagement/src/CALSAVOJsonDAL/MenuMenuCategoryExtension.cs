/*
 * Maps cached menu-to-category link rows into two kinds of object. The plain DAL MenuMenuCategory
 * is returned in full or filtered by category id. The DTO MenuMenuCategory is filtered by menu id
 * and carries its MenuItemCategory, looked up in the shared CacheManager. The using alias pins the
 * short name to the DAL type, so the DTO variant is written out in full.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MELVAVEL.DTOAdapter.CALSAVOModels;
using Renrotec.DAL;
using Renrotec.DAL.DTO.MenuItems;
using MenuMenuCategory = Renrotec.DAL.MenuMenuCategory;

namespace Renrotec.CacheManagement.CALSAVOJsonDAL
{
	public static class MenuMenuCategoryExtension
	{
		/// <summary>
		/// Read only by GetItemsByMenuId, which reaches the current MenuItemCategories list through
		/// CacheData on each call.
		/// </summary>
		private static readonly CacheManager _cacheManager = CacheManager.Instance;

        public static List<MenuMenuCategory> GetAllItems(
            this List<MenuMenuCategories> menuMenuCategories)
        {
            return menuMenuCategories.Select(mmc => new MenuMenuCategory()
            {
                MenuId = mmc.MenuId,
                MenuItemCategoryId = mmc.MenuItemCategoryId,
                MenuMenuCategoryId = mmc.MenuMenuCategoryId
            }).ToList();
        }

        /// <summary>
        /// Returns every menu link for the category in input order. A category that no menu uses
        /// gives an empty list.
        /// </summary>
        public static List<MenuMenuCategory> GetItemsByMenuItemCategoryId(
            this List<MenuMenuCategories> menuMenuCategories, Guid menuItemCategoryId)
        {
            return menuMenuCategories.Where(mmc => mmc.MenuItemCategoryId == menuItemCategoryId)
                .Select(mmc => new MenuMenuCategory()
                {
                    MenuId = mmc.MenuId, MenuItemCategoryId = mmc.MenuItemCategoryId,
                    MenuMenuCategoryId = mmc.MenuMenuCategoryId
                }).ToList();
        }

        /// <summary>
        /// Filters by menu, then fetches the category per row through GetItemByMenuItemCategoryId2.
        /// One menu with three categories gives three DTOs, each resolved separately.
        /// </summary>
        public static List<Renrotec.DAL.DTO.MenuItems.MenuMenuCategory> GetItemsByMenuId(
            this List<MenuMenuCategories> menuMenuCategories, Guid menuId)
        {
            return menuMenuCategories.Where(mmc => mmc.MenuId == menuId)
                .Select(mmc => new Renrotec.DAL.DTO.MenuItems.MenuMenuCategory()
                {
                    MenuId = mmc.MenuId,
                    MenuItemCategoryId = mmc.MenuItemCategoryId,
                    MenuMenuCategoryId = mmc.MenuMenuCategoryId,
                    MenuItemCategory = _cacheManager.CALSAVOJson.CacheData.MenuItemCategories.GetItemByMenuItemCategoryId2(mmc.MenuItemCategoryId)
                }).ToList();
        }
    }
}
