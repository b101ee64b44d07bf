/*
 * Maps each cached ServingOptionLocalizations record to a ServingOptionLocalization, one to one
 * and in input order, copying the language id, name, description and both ids.
 */
using MELVAVEL.DTOAdapter;
using MELVAVEL.DTOAdapter.CALSAVOModels;
using Renrotec.DAL.Localization;
using System.Collections.Generic;
using System.Linq;

namespace Renrotec.CacheManagement.CALSAVOJsonDAL
{
    public static class ServingOptionLocalizationExtension
    {
        public static List<ServingOptionLocalization> GetAllItems(this List<ServingOptionLocalizations> servingOptionLocalizations)
        {
            // The source's ServingOptionId goes into the target's ServingoptionId property. An
            // empty input list gives an empty list.
            return servingOptionLocalizations.Select(sol => new ServingOptionLocalization()
            {
                AccountLanguageId = sol.AccountLanguageId,
                Description = sol.Description,
                Name = sol.Name,
                ServingoptionId = sol.ServingOptionId,
                ServingOptionLocalizationId = sol.ServingOptionLocalizationId
            }).ToList();
        }
    }
}
