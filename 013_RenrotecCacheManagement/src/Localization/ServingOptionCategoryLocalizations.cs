/*
 * Caches serving option category localizations sorted by Description. InitializeCache pulls all
 * items from the CacheManager's CALSAVOJson data, orders them, keeps the list, and assigns an
 * id-keyed dictionary of them to config.Definitions. Exceptions are logged and set
 * ErrorsInitializingCache, and Timestamp is set only when every step succeeds.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Renrotec.DAL.Configuration;
using Renrotec.DAL.Localization;
using Renrotec.CacheManagement.CALSAVOJsonDAL;

namespace Renrotec.CacheManagement.Localization
{
    internal class ServingOptionCategoryLocalizations : BaseCacheData, ICacheData
    {
        private List<ServingOptionCategoryLocalization> _servingOptionCategoryLocalizationList = new List<ServingOptionCategoryLocalization>();
        private static readonly CacheManager _cacheManager = CacheManager.Instance;

        /// <summary>
        /// Default "parameterless" constructor
        /// </summary>
        public ServingOptionCategoryLocalizations()
        {
        }

        /// <summary>
        /// Underlying ServingOptionCategoryLocalization list
        /// </summary>
        internal List<ServingOptionCategoryLocalization> ServingOptionCategoryLocalizationList
        {
            get { return _servingOptionCategoryLocalizationList; }
            set { _servingOptionCategoryLocalizationList = value; }
        }

        public override void InitializeCache(OrderEntryConfiguration config)
        {
            base.InitializeCache(config);
            try
            {
                // OrderBy is a stable sort using the default string comparer. Entries with equal
                // Description keep their source order, and a null Description sorts first. The
                // order applies to the list, not to the dictionary built from it.
                this._servingOptionCategoryLocalizationList = _cacheManager.CALSAVOJson.CacheData.ServingOptionCategoryLocalizations.GetAllItems().OrderBy(i => i.Description).ToList();

                config.Definitions.ServingOptionCategoryLocalizations =
                    this._servingOptionCategoryLocalizationList.ToDictionary(a => a.ServingOptionCategoryLocalizationId);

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
            return ServingOptionCategoryLocalizationList.GetHashCode();
        }

        #endregion

        #region Object Properties

        /// <summary>
        /// Returns true if this cache collection contains valid entries
        /// </summary>
        public override bool IsValidCache
        {
            // This is only a null check: an empty list, including the initial one or one left by a
            // failed load, still counts as valid.
            get { return ServingOptionCategoryLocalizationList != null; }
        }

        #endregion
    }
}
