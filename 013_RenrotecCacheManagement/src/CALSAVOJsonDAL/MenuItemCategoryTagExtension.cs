/*
 * Maps cached MenuItemCategoryTags rows to tag objects that carry only the tag id and name, either
 * for all rows or for one row picked by id; no cache lookups are made.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MELVAVEL.DTOAdapter.CALSAVOModels;
using Renrotec.DAL;

namespace Renrotec.CacheManagement.CALSAVOJsonDAL
{
    public static class MenuItemCategoryTagExtension
    {
        public static List<MenuItemCategoryTag> GetAllItems(
            this List<MenuItemCategoryTags> menuItemCategoryTags)
        {
            return menuItemCategoryTags
                .Select(mict => new MenuItemCategoryTag
                {
                    MenuItemCategoryTagId = mict.MenuItemCategoryTagId,
                    TagName = mict.TagName,
                })
                .ToList();
        }

        public static Renrotec.DAL.DTO.MenuItems.MenuItemCategoryTag GetItemByMenuItemCategoryTagId(
            this List<MenuItemCategoryTags> menuItemCategoryTags, Guid menuItemCategoryTagId)
        {
            // Returns the first row in list order whose id matches, so any duplicates after it are
            // ignored. With no match, FirstOrDefault gives the DTO type's default value, which
            // callers must check for.
            return menuItemCategoryTags
                .Where(mict => mict.MenuItemCategoryTagId == menuItemCategoryTagId)
                .Select(mict => new Renrotec.DAL.DTO.MenuItems.MenuItemCategoryTag
                {
                    MenuItemCategoryTagId = mict.MenuItemCategoryTagId,
                    TagName = mict.TagName,
                })
                .FirstOrDefault();
        }
    }
}
