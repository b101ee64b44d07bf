/*
 * Retrieves the payment option localizations from the shared JSON cache source and orders them by
 * Name in a local list. It then publishes a dictionary of them keyed by id through
 * config.Definitions. InitializeCache drives this, and it logs and flags failures rather than
 * rethrowing them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Renrotec.DAL.Configuration;
using Renrotec.DAL.Localization;
using Renrotec.CacheManagement.CALSAVOJsonDAL;

namespace Renrotec.CacheManagement.Localization
{
    /// <summary>
    /// Caches the translated payment option texts, sorted by Name, and publishes them keyed by identifier.
    /// </summary>
    internal class PaymentOptionLocalizations : BaseCacheData, ICacheData
    {
        private List<PaymentOptionLocalization> _paymentOptionLocalizationList = new List<PaymentOptionLocalization>();
        private static readonly CacheManager _cacheManager = CacheManager.Instance;

        /// <summary>
        /// Default "parameterless" constructor
        /// </summary>
        public PaymentOptionLocalizations()
        {
        }

        /// <summary>
        /// Underlying PaymentOptionLocalization list
        /// </summary>
        internal List<PaymentOptionLocalization> PaymentOptionLocalizationList
        {
            get { return _paymentOptionLocalizationList; }
            // Replaces the list only; the dictionary already in config.Definitions stays as it
            // was.
            set { _paymentOptionLocalizationList = value; }
        }

        public override void InitializeCache(OrderEntryConfiguration config)
        {
            base.InitializeCache(config);
            try
            {
                // ToList creates a fresh list each time, so earlier references to the old list are
                // unaffected by the reload.
                this._paymentOptionLocalizationList = _cacheManager.CALSAVOJson.CacheData.PaymentOptionLocalizations.GetAllItems().OrderBy(i => i.Name).ToList();

                // Two records sharing an id make this throw after the list is already updated, and
                // the catch leaves Definitions and Timestamp stale.
                config.Definitions.PaymentOptionLocalizations =
                    this._paymentOptionLocalizationList.ToDictionary(a => a.PaymentOptionLocalizationId);

                Timestamp = DateTime.Now;
            }
            catch (Exception ex)
            {
                Log.Error(ex);
                this.ErrorsInitializingCache = true;
            }
        }

        #region Overrides

        public override int GetHashCode()
        {
            // This throws NullReferenceException if the setter has stored null.
            return PaymentOptionLocalizationList.GetHashCode();
        }

        #endregion

        #region Object Properties

        /// <summary>
        /// Returns true if this cache collection contains valid entries
        /// </summary>
        public override bool IsValidCache
        {
            get { return PaymentOptionLocalizationList != null; }
        }

        #endregion
    }
}
