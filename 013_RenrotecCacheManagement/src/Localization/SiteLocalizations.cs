/*
 * Loads site localizations from the CacheManager's CALSAVOJson data, in source order, into a list
 * and then into config.Definitions as a dictionary keyed by SiteLocalizationId. Exceptions during
 * the load are logged and flagged through ErrorsInitializingCache rather than rethrown.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Renrotec.DAL.Configuration;
using Renrotec.DAL.Localization;
using Renrotec.CacheManagement.CALSAVOJsonDAL;

namespace Renrotec.CacheManagement.Localization
{
    internal class SiteLocalizations : BaseCacheData, ICacheData
    {
        private List<SiteLocalization> _siteLocalizationList = new List<SiteLocalization>();
        /// <summary>
        /// Static and read-only, so CacheManager.Instance is captured once for the type, at type
        /// initialization.
        /// </summary>
        private static readonly CacheManager _cacheManager = CacheManager.Instance;

        /// <summary>
        /// Default "parameterless" constructor
        /// </summary>
        public SiteLocalizations()
        {
        }

        /// <summary>
        /// Underlying SiteLocalization list
        /// </summary>
        internal List<SiteLocalization> SiteLocalizationList
        {
            get { return _siteLocalizationList; }
            set { _siteLocalizationList = value; }
        }

        public override void InitializeCache(OrderEntryConfiguration config)
        {
            // Called before the try block, so exceptions from the base initialization reach the
            // caller instead of setting ErrorsInitializingCache.
            base.InitializeCache(config);
            try
            {
                this._siteLocalizationList = _cacheManager.CALSAVOJson.CacheData.SiteLocalizations.GetAllItems().ToList();

                config.Definitions.SiteLocalizations =
                    this._siteLocalizationList.ToDictionary(a => a.SiteLocalizationId);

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
            // A reference-based hash of the current list object; replacing the list through the
            // setter or InitializeCache changes it.
            return SiteLocalizationList.GetHashCode();
        }

        #endregion

        #region Object Properties

        /// <summary>
        /// Returns true if this cache collection contains valid entries
        /// </summary>
        public override bool IsValidCache
        {
            get { return SiteLocalizationList != null; }
        }

        #endregion
    }
}
