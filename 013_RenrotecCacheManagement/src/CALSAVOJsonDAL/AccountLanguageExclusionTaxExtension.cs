/*
 * Converts downloaded account language records into localization account language objects, one new
 * object per record, in input order.
 */
namespace Renrotec.CacheManagement.CALSAVOJsonDAL
{
    using MELVAVEL.DTOAdapter.CALSAVOModels;
    using System.Collections.Generic;
    using System.Linq;
    using Renrotec.DAL.Localization;

    public static class AccountLanguageExclusionTaxExtension
    {
        /// <summary>Get all items</summary>
        /// <param name="accountLanguages"></param>
        /// <returns>List of AccountLanguage</returns>
        public static List<AccountLanguage> GetAllItems(this List<AccountLanguages> accountLanguages)
        {
            // Copies only the id, language and culture name; an empty list gives an empty list,
            // and a null list makes Select throw.
            return accountLanguages.Select(al => new AccountLanguage()
            {
                AccountLanguageId = al.AccountLanguageId,
                Language = al.Language,
                LanguageCultureName = al.LanguageCultureName,
            }).ToList();
        }


    }
}
