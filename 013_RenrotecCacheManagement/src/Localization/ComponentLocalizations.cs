/*
 * Pulls all component localizations from the shared JSON cache source, sorts them by Name into the
 * list field, and writes a dictionary keyed by id into config.Definitions. InitializeCache is the
 * single entry point for loading, and it reports failure through a logged error and
 * ErrorsInitializingCache.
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
    /// Caches the translated component texts, sorted by Name, and publishes them keyed by identifier.
    /// </summary>
    internal class ComponentLocalizations : BaseCacheData, ICacheData
    {
        /// <summary>
        /// Replaced as a whole on each successful fetch rather than modified in place.
        /// </summary>
        private List<ComponentLocalization> _componentLocalizationList = new List<ComponentLocalization>();
        private static readonly CacheManager _cacheManager = CacheManager.Instance;

        /// <summary>
        /// Default "parameterless" constructor
        /// </summary>
        public ComponentLocalizations()
        {
        }

        /// <summary>
        /// Underlying ComponentLocalization list
        /// </summary>
        internal List<ComponentLocalization> ComponentLocalizationList
        {
            get { return _componentLocalizationList; }
            set { _componentLocalizationList = value; }
        }

        public override void InitializeCache(OrderEntryConfiguration config)
        {
            base.InitializeCache(config);
            try
            {
                // If any item lacks a usable Name, the sort throws and is caught below, leaving
                // the previous list in place.
                this._componentLocalizationList = _cacheManager.CALSAVOJson.CacheData.ComponentLocalizations.GetAllItems().OrderBy(i => i.Name).ToList();

                // The dictionary is a new object built from the sorted list, so later edits to the
                // list do not reach Definitions.
                config.Definitions.ComponentLocalizations =
                    this._componentLocalizationList.ToDictionary(a => a.ComponentLocalizationId);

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
            // This throws NullReferenceException if the list has been set to null through the
            // property setter.
            return ComponentLocalizationList.GetHashCode();
        }

        #endregion

        #region Object Properties

        /// <summary>
        /// Returns true if this cache collection contains valid entries
        /// </summary>
        public override bool IsValidCache
        {
            get { return ComponentLocalizationList != null; }
        }

        #endregion
    }
}
