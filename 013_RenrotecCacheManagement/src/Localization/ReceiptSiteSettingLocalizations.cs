/*
 * Mirrors receipt site setting localizations into the configuration. InitializeCache copies every
 * item from the CacheManager's CALSAVOJson data into a list, then exposes them as a dictionary
 * keyed by ReceiptSiteSettingLocalizationId. A failure anywhere in the try block is logged and
 * recorded in ErrorsInitializingCache, leaving Timestamp as it was.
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
    /// ICacheData members not declared here, such as IsCacheEmpty, Tag and ForceReloadCache, are
    /// supplied through BaseCacheData.
    /// </summary>
    internal class ReceiptSiteSettingLocalizations : BaseCacheData, ICacheData
    {
        private List<ReceiptSiteSettingLocalization> _receiptSiteSettingLocalizationList = new List<ReceiptSiteSettingLocalization>();
        private static readonly CacheManager _cacheManager = CacheManager.Instance;

        /// <summary>
        /// Default "parameterless" constructor
        /// </summary>
        public ReceiptSiteSettingLocalizations()
        {
        }

        /// <summary>
        /// Underlying ReceiptSiteSettingLocalization list
        /// </summary>
        internal List<ReceiptSiteSettingLocalization> ReceiptSiteSettingLocalizationList
        {
            get { return _receiptSiteSettingLocalizationList; }
            // The setter accepts null; after that, IsValidCache turns false and GetHashCode throws
            // NullReferenceException.
            set { _receiptSiteSettingLocalizationList = value; }
        }

        public override void InitializeCache(OrderEntryConfiguration config)
        {
            // Base initialization runs before the try block, so an exception from it is not caught
            // here.
            base.InitializeCache(config);
            try
            {
                this._receiptSiteSettingLocalizationList = _cacheManager.CALSAVOJson.CacheData.ReceiptSiteSettingLocalizations.GetAllItems().ToList();

                config.Definitions.ReceiptSiteSettingLocalizations =
                    this._receiptSiteSettingLocalizationList.ToDictionary(a => a.ReceiptSiteSettingLocalizationId);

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
            return ReceiptSiteSettingLocalizationList.GetHashCode();
        }

        #endregion

        #region Object Properties

        /// <summary>
        /// Returns true if this cache collection contains valid entries
        /// </summary>
        public override bool IsValidCache
        {
            get { return ReceiptSiteSettingLocalizationList != null; }
        }

        #endregion
    }
}
