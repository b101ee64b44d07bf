/*
 * Converts cached receipt account setting localization records into DAL localization objects, one
 * per record, keeping input order and making no cache lookups.
 */
using System.Collections.Generic;
using System.Linq;
using Renrotec.DAL;
using MELVAVEL.DTOAdapter.CALSAVOModels;

namespace Renrotec.CacheManagement.CALSAVOJsonDAL
{
    /// <summary>
    /// ReceiptAccountSettingLocalizations DAL model extended with helper methods
    /// </summary>
    public static class ReceiptAccountSettingLocalizationExtension
    {
        /// <summary>
        /// Map receiptAccountSettingLocalizations to Renrotec.DAL.ReceiptAccountSettingLocalizations
        /// </summary>
        /// <param name="receiptAccountSettingLocalizations"></param>
        /// <returns></returns>
        public static List<DAL.Localization.ReceiptAccountSettingLocalization> GetAllItems(this List<ReceiptAccountSettingLocalizations> receiptAccountSettingLocalizations)
        {
            // Only the language id, marketing message and localization id are assigned, and an
            // empty input gives an empty list.
            return receiptAccountSettingLocalizations.Select(rasl => new DAL.Localization.ReceiptAccountSettingLocalization() { AccountLanguageId = rasl.AccountLanguageId, MarketingMessage = rasl.MarketingMessage, ReceiptAccountSettingLocalizationId = rasl.ReceiptAccountSettingLocalizationId }).ToList();
        }
    }
}
