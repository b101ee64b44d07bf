/*
 * Loads the web ordering payment options into config.Definitions.WebOrderingPaymentOptions, keyed
 * by PaymentOptionId and keeping only the id and IsDefault. It marks the cache ready on success.
 */
using Renrotec.DAL;
using Renrotec.DAL.Configuration;
using System;
using System.Linq;

namespace Renrotec.CacheManagement
{
    /// <summary>
    /// Reads from the local configuration database, not the CALSAVO cache.
    /// </summary>
    internal class WebOrderingPaymentOptionCache : BaseCacheData, ICacheData
    {
        public override void InitializeCache(OrderEntryConfiguration config)
        {
            base.InitializeCache(config);
            try
            {
                // Each call uses a new unit of work. On any failure, including a duplicate
                // PaymentOptionId, the old definitions stay and ErrorsInitializingCache is set.
                var paymentOptions = new SqlConfigurationUnitOfWork().GetAll<WebOrderingPaymentOption>().ToList();
                config.Definitions.WebOrderingPaymentOptions = paymentOptions.Select(po => new DAL.DTO.Payments.WebOrderingPaymentOption { PaymentOptionId = po.PaymentOptionId, IsDefault = po.IsDefault }).ToDictionary(p => p.PaymentOptionId);
                Timestamp = DateTime.Now;
                status = CacheStatus.Ready;
            }
            catch (Exception ex)
            {
                Log.Error(ex);
                ErrorsInitializingCache = true;
            }
        }
    }
}
