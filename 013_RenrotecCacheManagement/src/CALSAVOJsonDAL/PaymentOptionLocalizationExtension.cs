/*
 * Copies each cached PaymentOptionLocalizations record into a PaymentOptionLocalization DTO from
 * Renrotec.DAL.Localization, keeping all five fields and the list order.
 */
using System.Collections.Generic;
using System.Linq;
using MELVAVEL.DTOAdapter.CALSAVOModels;
using Renrotec.DAL.Localization;

namespace Renrotec.CacheManagement.CALSAVOJsonDAL
{
    /// <summary>
    /// Payment Option Localization Results Data
    /// </summary>
    public static class PaymentOptionLocalizationExtension
    {
        #region Convert all items into PaymentOptionLocalization

        public static List<PaymentOptionLocalization> GetAllItems(this List<PaymentOptionLocalizations> paymentOptionLocalizations)
        {
            // Nothing here filters by AccountLanguageId, so every language's entry for every
            // payment option is returned and callers pick the language they need.
            return paymentOptionLocalizations.Select(pol => new PaymentOptionLocalization()
            {
                AccountLanguageId = pol.AccountLanguageId,
                Description = pol.Description,
                Name = pol.Name,
                PaymentOptionId = pol.PaymentOptionId,
                PaymentOptionLocalizationId = pol.PaymentOptionLocalizationId
            }).ToList();
        }
        #endregion
    }
}
