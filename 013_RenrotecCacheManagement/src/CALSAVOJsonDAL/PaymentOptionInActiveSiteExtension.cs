/*
 * Copies cached PaymentOptionInActiveSites records into PaymentOptionInActiveSite DTOs with their
 * three id fields, either for the whole list or for the first record that matches a payment option
 * id.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MELVAVEL.DTOAdapter.CALSAVOModels;
using Renrotec.DAL;

namespace Renrotec.CacheManagement.CALSAVOJsonDAL
{
    /// <summary>
    /// Payment Option In Active Site Results Data
    /// </summary>
    public static class PaymentOptionInActiveSiteExtension
    {
        private static readonly CacheManager _cacheManager = CacheManager.Instance;

        #region Convert all items into PaymentOptionInActiveSite

        /// <summary>
        /// Keeps source order, and an empty list gives an empty result.
        /// </summary>
        public static List<PaymentOptionInActiveSite> GetAllItems(this List<PaymentOptionInActiveSites> paymentOptionsInActiveSite)
        {
            return paymentOptionsInActiveSite.Select(po => new PaymentOptionInActiveSite()
            {
                PaymentOptionInActiveSiteId = po.PaymentOptionInActiveSiteId,
                PaymentOptionId = po.PaymentOptionId,
                SiteId = po.SiteId
            }).ToList();
        }

        public static PaymentOptionInActiveSite GetItemByPaymentOptionId(this List<PaymentOptionInActiveSites> paymentOptionsInActiveSite, Guid paymentOptionId)
        {
            // Several site records can share one PaymentOptionId, but only the first in list order
            // is returned, so with records for site S1 then site S2 the caller gets S1; when
            // nothing matches the result is null.
            return paymentOptionsInActiveSite.Where(po => po.PaymentOptionId == paymentOptionId)
                          .Select(po => new PaymentOptionInActiveSite()
                          {
                              PaymentOptionInActiveSiteId = po.PaymentOptionInActiveSiteId,
                              PaymentOptionId = po.PaymentOptionId,
                              SiteId = po.SiteId
                          })
                          .FirstOrDefault();
        }
        #endregion
    }
}
