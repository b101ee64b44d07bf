/*
 * Loads gratuity localizations from the shared JSON cache source into a Name-ordered list.
 * InitializeCache also writes them into config.Definitions as a dictionary indexed by id. Errors
 * are logged and recorded in ErrorsInitializingCache, and the caller continues.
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
    /// Caches the translated gratuity texts, sorted by Name, and publishes them keyed by identifier.
    /// </summary>
    internal class GratuityLocalizations : BaseCacheData, ICacheData
    {
        /// <summary>
        /// Initialized to an empty list so the getter and IsValidCache work before any load.
        /// </summary>
        private List<GratuityLocalization> _gratuityLocalizationList = new List<GratuityLocalization>();
        private static readonly CacheManager _cacheManager = CacheManager.Instance;

        /// <summary>
        /// Default "parameterless" constructor
        /// </summary>
        public GratuityLocalizations()
        {
        }

        /// <summary>
        /// Underlying GratuityLocalization list
        /// </summary>
        internal List<GratuityLocalization> GratuityLocalizationList
        {
            get { return _gratuityLocalizationList; }
            set { _gratuityLocalizationList = value; }
        }

        public override void InitializeCache(OrderEntryConfiguration config)
        {
            base.InitializeCache(config);
            try
            {
                // Sorting uses Name only, so ties stay in source order and a null Name sorts
                // first.
                this._gratuityLocalizationList = _cacheManager.CALSAVOJson.CacheData.GratuityLocalizations.GetAllItems().OrderBy(i => i.Name).ToList();

                // A repeated id throws here after the list has already been swapped, so the list
                // and Definitions can fall out of step.
                config.Definitions.GratuityLocalizations =
                    this._gratuityLocalizationList.ToDictionary(a => a.GratuityLocalizationId);

                Timestamp = DateTime.Now;
            }
            catch (Exception ex)
            {
                Log.Error(ex);
                // The flag lets a caller tell a failed load apart from a successful one. This
                // method never clears it.
                this.ErrorsInitializingCache = true;
            }
        }

        #region Overrides

        public override int GetHashCode()
        {
            return GratuityLocalizationList.GetHashCode();
        }

        #endregion

        #region Object Properties

        /// <summary>
        /// Returns true if this cache collection contains valid entries
        /// </summary>
        public override bool IsValidCache
        {
            // The check tests the list for null only; whether it holds any items does not matter.
            get { return GratuityLocalizationList != null; }
        }

        #endregion
    }
}
