/*
 * Loads every area localization from the shared JSON cache source and stores it in two forms. One
 * is a Name-ordered list held here; the other is a dictionary keyed by id, placed in
 * config.Definitions for lookups. Errors during the load set a flag instead of propagating.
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
    /// Caches the translated area texts, sorted by Name, and publishes them keyed by identifier.
    /// </summary>
    internal class AreaLocalizations : BaseCacheData, ICacheData
    {
        private List<AreaLocalization> _areaLocalizationList = new List<AreaLocalization>();
        /// <summary>
        /// A single static reference, shared by every instance of this type, to the manager that
        /// owns the JSON cache data.
        /// </summary>
        private static readonly CacheManager _cacheManager = CacheManager.Instance;

        /// <summary>
        /// Default "parameterless" constructor
        /// </summary>
        public AreaLocalizations()
        {
        }

        /// <summary>
        /// Underlying AreaLocalization list
        /// </summary>
        internal List<AreaLocalization> AreaLocalizationList
        {
            get { return _areaLocalizationList; }
            set { _areaLocalizationList = value; }
        }

        public override void InitializeCache(OrderEntryConfiguration config)
        {
            // Called outside the try block, so an exception from the base step reaches the caller
            // and the load below is skipped.
            base.InitializeCache(config);
            try
            {
                this._areaLocalizationList = _cacheManager.CALSAVOJson.CacheData.AreaLocalizations.GetAllItems().OrderBy(i => i.Name).ToList();

                config.Definitions.AreaLocalizations =
                    this._areaLocalizationList.ToDictionary(a => a.AreaLocalizationId);

                // Set only after both the list and the dictionary are in place, so a failed load
                // leaves the previous local time.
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
            return AreaLocalizationList.GetHashCode();
        }

        #endregion

        #region Object Properties

        /// <summary>
        /// Returns true if this cache collection contains valid entries
        /// </summary>
        public override bool IsValidCache
        {
            // Only a null list fails this check; an empty list counts as valid.
            get { return AreaLocalizationList != null; }
        }

        #endregion
    }
}
