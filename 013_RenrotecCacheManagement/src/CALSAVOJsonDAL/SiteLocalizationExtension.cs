/*
 * Maps each cached SiteLocalizations record to a SiteLocalization in input order, copying the
 * language id, name, address parts and id.
 */
using MELVAVEL.DTOAdapter;
using MELVAVEL.DTOAdapter.CALSAVOModels;
using Renrotec.DAL.Localization;
using System.Collections.Generic;
using System.Linq;

namespace Renrotec.CacheManagement.CALSAVOJsonDAL
{
    public static class SiteLocalizationExtension
    {
        public static List<SiteLocalization> GetAllItems(this List<SiteLocalizations> siteLocalizations)
        {
            // The source fields Adress1 and Adress2 feed Address1 and Address2. An empty input
            // yields an empty list.
            return siteLocalizations.Select(sl => new SiteLocalization()
            {
                AccountLanguageId = sl.AccountLanguageId,
                Name = sl.Name,
                Address1 = sl.Adress1,
                Address2 = sl.Adress2,
                City = sl.City,
                CountryCode = sl.CountryCode,
                SiteLocalizationId = sl.SiteLocalizationId,
                State = sl.State,
                Zip = sl.Zip
            }).ToList();
        }
    }
}
