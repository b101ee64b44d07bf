/*
 * Builds the cache of convenience center category localizations. It fetches them from the shared
 * JSON cache source, orders them by Name into a list, and hands config.Definitions a dictionary
 * keyed by id. Loading happens only in InitializeCache, which swallows and logs exceptions and
 * records them in ErrorsInitializingCache.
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
    /// Caches the translated convenience center category texts, sorted by Name, and publishes them keyed by identifier.
    /// </summary>
    internal class ConvenienceCenterCategoryLocalizations : BaseCacheData, ICacheData
    {
        private List<ConvenienceCenterCategoryLocalization> _convenienceCenterCategoryLocalizationList = new List<ConvenienceCenterCategoryLocalization>();
        /// <summary>
        /// Read once when the type is initialized, so every instance reads from the same manager.
        /// </summary>
        private static readonly CacheManager _cacheManager = CacheManager.Instance;

        /// <summary>
        /// Default "parameterless" constructor
        /// </summary>
        public ConvenienceCenterCategoryLocalizations()
        {
        }

        /// <summary>
        /// Underlying ConvenienceCenterCategoryLocalization list
        /// </summary>
        internal List<ConvenienceCenterCategoryLocalization> ConvenienceCenterCategoryLocalizationList
        {
            get { return _convenienceCenterCategoryLocalizationList; }
            set { _convenienceCenterCategoryLocalizationList = value; }
        }

        public override void InitializeCache(OrderEntryConfiguration config)
        {
            base.InitializeCache(config);
            try
            {
                // ToList materializes the sorted sequence into a new list. Two entries with the
                // same Name keep the order in which GetAllItems returned them.
                this._convenienceCenterCategoryLocalizationList = _cacheManager.CALSAVOJson.CacheData.ConvenienceCenterCategoryLocalizations.GetAllItems().OrderBy(i => i.Name).ToList();

                // Duplicate or null ids make ToDictionary throw, which lands in the catch below.
                // By then the list is updated but Definitions is not, so the two can disagree
                // until the next successful load.
                config.Definitions.ConvenienceCenterCategoryLocalizations =
                    this._convenienceCenterCategoryLocalizationList.ToDictionary(a => a.ConvenienceCenterCategoryLocalizationId);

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
            return ConvenienceCenterCategoryLocalizationList.GetHashCode();
        }

        #endregion

        #region Object Properties

        /// <summary>
        /// Returns true if this cache collection contains valid entries
        /// </summary>
        public override bool IsValidCache
        {
            // Because the backing field starts as an empty list, this stays true unless null is
            // assigned through the setter.
            get { return ConvenienceCenterCategoryLocalizationList != null; }
        }

        #endregion
    }
}
