/*
 * Keeps receipt account setting localizations in memory. InitializeCache reads every item from the
 * shared CacheManager's CALSAVOJson data, stores them as a list, and publishes them to the passed
 * configuration as a dictionary keyed by id. Errors are logged and flagged rather than thrown, and
 * Timestamp changes only after a full success.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Renrotec.DAL.Configuration;
using Renrotec.DAL.Localization;
using Renrotec.CacheManagement.CALSAVOJsonDAL;

namespace Renrotec.CacheManagement.Localization
{
    internal class ReceiptAccountSettingLocalizations : BaseCacheData, ICacheData
    {
        /// <summary>
        /// Starts as an empty list, not null, so IsValidCache is true even before InitializeCache
        /// runs.
        /// </summary>
        private List<ReceiptAccountSettingLocalization> _receiptAccountSettingLocalizationList = new List<ReceiptAccountSettingLocalization>();
        private static readonly CacheManager _cacheManager = CacheManager.Instance;

        /// <summary>
        /// Default "parameterless" constructor
        /// </summary>
        public ReceiptAccountSettingLocalizations()
        {
        }

        /// <summary>
        /// Underlying ReceiptAccountSettingLocalization list
        /// </summary>
        internal List<ReceiptAccountSettingLocalization> ReceiptAccountSettingLocalizationList
        {
            get { return _receiptAccountSettingLocalizationList; }
            set { _receiptAccountSettingLocalizationList = value; }
        }

        public override void InitializeCache(OrderEntryConfiguration config)
        {
            base.InitializeCache(config);
            try
            {
                // The list field is replaced before the dictionary is built. If ToDictionary then
                // fails, the list holds the new items, config keeps its old dictionary, and
                // Timestamp stays unchanged.
                this._receiptAccountSettingLocalizationList = _cacheManager.CALSAVOJson.CacheData.ReceiptAccountSettingLocalizations.GetAllItems().ToList();

                config.Definitions.ReceiptAccountSettingLocalizations =
                    this._receiptAccountSettingLocalizationList.ToDictionary(a => a.ReceiptAccountSettingLocalizationId);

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
            return ReceiptAccountSettingLocalizationList.GetHashCode();
        }

        #endregion

        #region Object Properties

        /// <summary>
        /// Returns true if this cache collection contains valid entries
        /// </summary>
        public override bool IsValidCache
        {
            get { return ReceiptAccountSettingLocalizationList != null; }
        }

        #endregion
    }
}
