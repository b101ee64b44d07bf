/*
 * Copies every cached menu localization row, field for field, into a new DAL MenuLocalization,
 * keeping the input order. Each copy keeps the account language id, so several rows for one menu
 * stay separate. An empty input gives an empty list, and no cache lookup is made.
 */
using System.Collections.Generic;
using System.Linq;
using MELVAVEL.DTOAdapter.CALSAVOModels;
using Renrotec.DAL;
using Renrotec.DAL.Localization;

namespace Renrotec.CacheManagement.CALSAVOJsonDAL
{
	public static class MenuLocalizationExtension
	{
        public static List<MenuLocalization> GetAllItems(this List<MenuLocalizations> menuLocalizations)
        {
            return menuLocalizations.Select(ml =>
                new MenuLocalization()
                {
                    AccountLanguageId = ml.AccountLanguageId,
                    Description = ml.Description,
                    Name = ml.Name,
                    MenuId = ml.MenuId,
                    MenuLocalizationId = ml.MenuLocalizationId
                }).ToList();
        }




    }
}
