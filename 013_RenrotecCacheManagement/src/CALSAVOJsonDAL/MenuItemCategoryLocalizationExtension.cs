/*
 * Copies each cached MenuItemCategoryLocalizations row field by field into a
 * MenuItemCategoryLocalization object, with no filtering or cache lookups.
 */
using System.Collections.Generic;
using System.Linq;
using MELVAVEL.DTOAdapter.CALSAVOModels;
using Renrotec.DAL.Localization;

namespace Renrotec.CacheManagement.CALSAVOJsonDAL
{
    public static class MenuItemCategoryLocalizationExtension
    {
        /// <summary>
        /// Keeps source order and returns a new list, so callers may change it without touching the
        /// input; a null input throws from Select.
        /// </summary>
        public static List<MenuItemCategoryLocalization> GetAllItems(
            this List<MenuItemCategoryLocalizations> menuItemCategoryLocalizations)
        {
            return menuItemCategoryLocalizations
                .Select(micl => new MenuItemCategoryLocalization
                {
                    AccountLanguageId = micl.AccountLanguageId,
                    Description = micl.Description,
                    Name = micl.Name,
                    MenuItemCategoryId = micl.MenuItemCategoryId,
                    MenuItemCategoryLocalizationId = micl.MenuItemCategoryLocalizationId,
                })
                .ToList();
        }
    }
}
