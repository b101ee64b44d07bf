/*
 * Loads receipt label localizations from the CALSAVOJson data of the process-wide CacheManager,
 * both into a list and into config.Definitions as an id-keyed dictionary. InitializeCache runs the
 * base initialization first. On any later exception it logs the error and sets
 * ErrorsInitializingCache instead of propagating it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Renrotec.DAL.Configuration;
using Renrotec.DAL.Localization;
using Renrotec.CacheManagement.CALSAVOJsonDAL;

namespace Renrotec.CacheManagement.Localization
{
    internal class ReceiptLabelLocalizations : BaseCacheData, ICacheData
    {
        private List<ReceiptLabelLocalization> _receiptLabelLocalizationList = new List<ReceiptLabelLocalization>();
        /// <summary>
        /// Read once when the type is initialized, so every instance shares the same CacheManager.
        /// </summary>
        private static readonly CacheManager _cacheManager = CacheManager.Instance;

        /// <summary>
        /// Default "parameterless" constructor
        /// </summary>
        public ReceiptLabelLocalizations()
        {
        }

        /// <summary>
        /// Underlying ReceiptLabelLocalization list
        /// </summary>
        internal List<ReceiptLabelLocalization> ReceiptLabelLocalizationList
        {
            get { return _receiptLabelLocalizationList; }
            set { _receiptLabelLocalizationList = value; }
        }

        public override void InitializeCache(OrderEntryConfiguration config)
        {
            base.InitializeCache(config);
            try
            {
                this._receiptLabelLocalizationList = _cacheManager.CALSAVOJson.CacheData.ReceiptLabelLocalizations.GetAllItems().ToList();

                // ToDictionary throws ArgumentException on a repeated ReceiptLabelLocalizationId.
                // For example, two items with id 5 send control to the catch block, so the
                // dictionary is never assigned.
                config.Definitions.ReceiptLabelLocalizations =
                    this._receiptLabelLocalizationList.ToDictionary(a => a.ReceiptLabelLocalizationId);

                Timestamp = DateTime.Now;
            }
            catch (Exception ex)
            {
                Log.Error(ex);
                this.ErrorsInitializingCache = true;
            }
        }

        #region Overrides

        /// <summary>
        /// List&lt;T&gt; does not override GetHashCode, so this hash is reference-based: it changes
        /// when the list is replaced, not when items are added.
        /// </summary>
        public override int GetHashCode()
        {
            return ReceiptLabelLocalizationList.GetHashCode();
        }

        #endregion

        #region Object Properties

        /// <summary>
        /// Returns true if this cache collection contains valid entries
        /// </summary>
        public override bool IsValidCache
        {
            get { return ReceiptLabelLocalizationList != null; }
        }

        #endregion
    }
}
