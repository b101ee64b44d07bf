/*
 * Caches tax localizations sorted by Name. InitializeCache takes every item from the shared
 * CacheManager's CALSAVOJson data, orders and stores them, and assigns a dictionary keyed by
 * TaxLocalizationId to config.Definitions. Errors are logged and set ErrorsInitializingCache
 * instead of propagating.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Renrotec.DAL.Configuration;
using Renrotec.DAL.Localization;
using Renrotec.CacheManagement.CALSAVOJsonDAL;

namespace Renrotec.CacheManagement.Localization
{
    internal class TaxLocalizations : BaseCacheData, ICacheData
    {
        private List<TaxLocalization> _taxLocalizationList = new List<TaxLocalization>();
        private static readonly CacheManager _cacheManager = CacheManager.Instance;

        /// <summary>
        /// Default "parameterless" constructor
        /// </summary>
        public TaxLocalizations()
        {
        }

        /// <summary>
        /// Underlying TaxLocalization list
        /// </summary>
        internal List<TaxLocalization> TaxLocalizationList
        {
            get { return _taxLocalizationList; }
            set { _taxLocalizationList = value; }
        }

        public override void InitializeCache(OrderEntryConfiguration config)
        {
            base.InitializeCache(config);
            try
            {
                // A stable sort with the default string comparer: equal names keep source order,
                // and a null Name comes first. If reading or sorting fails, the previous list
                // stays in place.
                this._taxLocalizationList = _cacheManager.CALSAVOJson.CacheData.TaxLocalizations.GetAllItems().OrderBy(i => i.Name).ToList();

                config.Definitions.TaxLocalizations =
                    this._taxLocalizationList.ToDictionary(a => a.TaxLocalizationId);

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
            return TaxLocalizationList.GetHashCode();
        }

        #endregion

        #region Object Properties

        /// <summary>
        /// Returns true if this cache collection contains valid entries
        /// </summary>
        public override bool IsValidCache
        {
            // True whenever the list reference is non-null, even if the list is empty. Failed
            // loads do not change this, because InitializeCache never sets the list to null.
            get { return TaxLocalizationList != null; }
        }

        #endregion
    }
}
