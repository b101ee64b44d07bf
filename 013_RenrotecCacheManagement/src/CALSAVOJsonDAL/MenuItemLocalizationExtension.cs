/*
 * Copies each cached MenuItemLocalizations row field by field into a MenuItemLocalization object,
 * with no filtering or cache lookups.
 */
using System.Collections.Generic;
using System.Linq;
using MELVAVEL.DTOAdapter.CALSAVOModels;
using Renrotec.DAL.Localization;

namespace Renrotec.CacheManagement.CALSAVOJsonDAL
{
    public static class MenuItemLocalizationExtension
    {
        /// <summary>
        /// Output keeps source order and is a new list; a null input throws ArgumentNullException
        /// from Select.
        /// </summary>
        public static List<MenuItemLocalization> GetAllItems(
            this List<MenuItemLocalizations> menuItemLocalizations)
        {
            return menuItemLocalizations
                .Select(mil => new MenuItemLocalization
                {
                    AccountLanguageId = mil.AccountLanguageId,
                    Description = mil.Description,
                    Name = mil.Name,
                    MenuItemId = mil.MenuItemId,
                    MenuItemLocalizationId = mil.MenuItemLocalizationId,
                })
                .ToList();
        }
    }
}
