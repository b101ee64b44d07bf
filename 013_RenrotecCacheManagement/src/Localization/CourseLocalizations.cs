/*
 * Caches course localizations taken from the shared JSON cache source. InitializeCache stores them
 * ordered by Name in a list, and also puts them into config.Definitions as a dictionary keyed by
 * id. A failed load is logged and flagged instead of being rethrown.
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
    /// Caches the translated course texts, sorted by Name, and publishes them keyed by identifier.
    /// </summary>
    internal class CourseLocalizations : BaseCacheData, ICacheData
    {
        private List<CourseLocalization> _courseLocalizationList = new List<CourseLocalization>();
        private static readonly CacheManager _cacheManager = CacheManager.Instance;

        /// <summary>
        /// Default "parameterless" constructor
        /// </summary>
        public CourseLocalizations()
        {
        }

        /// <summary>
        /// Underlying CourseLocalization list
        /// </summary>
        internal List<CourseLocalization> CourseLocalizationList
        {
            get { return _courseLocalizationList; }
            set { _courseLocalizationList = value; }
        }

        public override void InitializeCache(OrderEntryConfiguration config)
        {
            // The base step runs first and outside the try block. An exception from it is not
            // logged here and leaves this cache untouched.
            base.InitializeCache(config);
            try
            {
                // When the fetch throws, the assignment never happens and the earlier list
                // remains.
                this._courseLocalizationList = _cacheManager.CALSAVOJson.CacheData.CourseLocalizations.GetAllItems().OrderBy(i => i.Name).ToList();

                config.Definitions.CourseLocalizations =
                    this._courseLocalizationList.ToDictionary(a => a.CourseLocalizationId);

                // Local clock time, recorded only when sorting and dictionary building both
                // succeed.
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
            // Two instances holding equal contents in different lists still get different hashes,
            // because List uses reference hashing.
            return CourseLocalizationList.GetHashCode();
        }

        #endregion

        #region Object Properties

        /// <summary>
        /// Returns true if this cache collection contains valid entries
        /// </summary>
        public override bool IsValidCache
        {
            get { return CourseLocalizationList != null; }
        }

        #endregion
    }
}
