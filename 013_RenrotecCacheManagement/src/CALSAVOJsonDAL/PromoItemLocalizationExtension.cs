/*
 * Copies cached promo item localization records into DAL localization objects, one per record,
 * without filtering or cache lookups.
 */
using System.Collections.Generic;
using System.Linq;
using Renrotec.DAL;
using MELVAVEL.DTOAdapter.CALSAVOModels;

namespace Renrotec.CacheManagement.CALSAVOJsonDAL
{
    /// <summary>
    /// PromoItemLocalizations DAL model extended with helper methods
    /// </summary>
    public static class PromoItemLocalizationExtension
    {
        /// <summary>
        /// Map promoItemLocalizations to Renrotec.DAL.PromoItemLocalizations
        /// </summary>
        /// <param name="promoItemLocalizations"></param>
        /// <returns></returns>
        public static List<DAL.Localization.PromoItemLocalization> GetAllItems(this List<PromoItemLocalizations> promoItemLocalizations)
        {
            // The seven fields are assigned name for name, so order and count match the input, and
            // an empty list returns an empty list.
            return promoItemLocalizations.Select(pil => new DAL.Localization.PromoItemLocalization() { AccountLanguageId = pil.AccountLanguageId, Description = pil.Description, Name = pil.Name, ExternalUrl = pil.ExternalUrl, GeneralPromoText = pil.GeneralPromoText, PromoItemId = pil.PromoItemId, PromoItemLocalizationId = pil.PromoItemLocalizationId }).ToList();
        }
    }
}
