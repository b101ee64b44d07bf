/*
 * Converts cached receipt label localization records into DAL localization objects, one per
 * record, keeping input order and making no cache lookups.
 */
using System.Collections.Generic;
using System.Linq;
using Renrotec.DAL;
using MELVAVEL.DTOAdapter.CALSAVOModels;

namespace Renrotec.CacheManagement.CALSAVOJsonDAL
{
    /// <summary>
    /// ReceiptLabelLocalizations DAL model extended with helper methods
    /// </summary>
    public static class ReceiptLabelLocalizationExtension
    {
        /// <summary>
        /// Map receiptLabelLocalizations to Renrotec.DAL.ReceiptLabelLocalizations
        /// </summary>
        /// <param name="receiptLabelLocalizations"></param>
        /// <returns></returns>
        public static List<DAL.Localization.ReceiptLabelLocalization> GetAllItems(this List<ReceiptLabelLocalizations> receiptLabelLocalizations)
        {
            // Language id, app id, localization text and record id are assigned name for name, and
            // an empty input returns an empty list.
            return receiptLabelLocalizations.Select(rll => new DAL.Localization.ReceiptLabelLocalization() { AccountLanguageId = rll.AccountLanguageId, AppId = rll.AppId, Localization = rll.Localization, ReceiptLabelLocalizationId = rll.ReceiptLabelLocalizationId }).ToList();
        }
    }
}
