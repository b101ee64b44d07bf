/*
 * Fills a Name-sorted list of component category localizations from the JSON cache source, then
 * exposes the same records through config.Definitions as a dictionary keyed by their id.
 * Exceptions are caught and logged, and ErrorsInitializingCache marks the failure so the caller
 * can inspect it.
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
    /// Caches the translated component category texts, sorted by Name, and publishes them keyed by identifier.
    /// </summary>
    internal class ComponentCategoryLocalizations : BaseCacheData, ICacheData
    {
        private List<ComponentCategoryLocalization> _componentCategoryLocalizationList = new List<ComponentCategoryLocalization>();
        private static readonly CacheManager _cacheManager = CacheManager.Instance;

        /// <summary>
        /// Default "parameterless" constructor
        /// </summary>
        public ComponentCategoryLocalizations()
        {
        }

        /// <summary>
        /// Underlying ComponentCategoryLocalization list
        /// </summary>
        internal List<ComponentCategoryLocalization> ComponentCategoryLocalizationList
        {
            get { return _componentCategoryLocalizationList; }
            // Assigning here replaces only the list. config.Definitions keeps the dictionary built
            // by the last InitializeCache.
            set { _componentCategoryLocalizationList = value; }
        }

        public override void InitializeCache(OrderEntryConfiguration config)
        {
            base.InitializeCache(config);
            try
            {
                // With the default string comparer a null Name sorts ahead of every other name.
                // For example, the names "Sides", null and "Bread" come out as null, "Bread",
                // "Sides".
                this._componentCategoryLocalizationList = _cacheManager.CALSAVOJson.CacheData.ComponentCategoryLocalizations.GetAllItems().OrderBy(i => i.Name).ToList();

                config.Definitions.ComponentCategoryLocalizations =
                    this._componentCategoryLocalizationList.ToDictionary(a => a.ComponentCategoryLocalizationId);

                Timestamp = DateTime.Now;
            }
            catch (Exception ex)
            {
                Log.Error(ex);
                // Nothing in this method sets the flag back to false after a later successful
                // load.
                this.ErrorsInitializingCache = true;
            }
        }

        #region Overrides

        public override int GetHashCode()
        {
            return ComponentCategoryLocalizationList.GetHashCode();
        }

        #endregion

        #region Object Properties

        /// <summary>
        /// Returns true if this cache collection contains valid entries
        /// </summary>
        public override bool IsValidCache
        {
            get { return ComponentCategoryLocalizationList != null; }
        }

        #endregion
    }
}
