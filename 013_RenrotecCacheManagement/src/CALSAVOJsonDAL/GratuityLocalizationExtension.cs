/*
 * Copies every cached GratuityLocalizations record into a
 * Renrotec.DAL.Localization.GratuityLocalization, keeping the language, name, gratuity and
 * localization ids without filtering, so an empty input gives an empty list.
 */
using System.Collections.Generic;
using System.Linq;
using MELVAVEL.DTOAdapter.CALSAVOModels;

namespace Renrotec.CacheManagement.CALSAVOJsonDAL
{
    public static class GratuityLocalizationExtension
    {
        public static List<Renrotec.DAL.Localization.GratuityLocalization> GetAllItems(this List<MELVAVEL.DTOAdapter.CALSAVOModels.GratuityLocalizations> gratuityLocalizations)
        {
            return gratuityLocalizations.Select(gl => new Renrotec.DAL.Localization.GratuityLocalization
            {
                AccountLanguageId = gl.AccountLanguageId,
                Name = gl.Name,
                GratuityId = gl.GratuityId,
                GratuityLocalizationId = gl.GratuityLocalizationId
            }).ToList();
        }
    }
}
