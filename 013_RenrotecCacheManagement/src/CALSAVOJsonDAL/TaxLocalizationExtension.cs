/*
 * Maps each cached TaxLocalizations record to a TaxLocalization in input order, copying the
 * language id, name, tax id and its own id. An empty list yields an empty list.
 */
using MELVAVEL.DTOAdapter;
using MELVAVEL.DTOAdapter.CALSAVOModels;
using Renrotec.DAL.Localization;
using System.Collections.Generic;
using System.Linq;

namespace Renrotec.CacheManagement.CALSAVOJsonDAL
{
    public static class TaxLocalizationExtension
    {
        public static List<TaxLocalization> GetAllItems(this List<TaxLocalizations> taxLocalizations)
        {
            return taxLocalizations.Select(tl => new TaxLocalization()
            {
                AccountLanguageId = tl.AccountLanguageId,
                Name = tl.Name,
                TaxId = tl.TaxId,
                TaxLocalizationId = tl.TaxLocalizationId
            }).ToList();
        }
    }
}
