/*
 * Reads all adjustment reason localizations from the shared JSON cache source, keeps them as a
 * list ordered by Name, and publishes the same items to config.Definitions as a dictionary keyed
 * by id. InitializeCache fills both. A failure during the load is logged and flagged rather than
 * thrown.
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
    /// Caches the translated adjustment reason texts, sorted by Name, and publishes them keyed by identifier.
    /// </summary>
    internal class AdjustmentReasonLocalizations : BaseCacheData, ICacheData
    {
        /// <summary>
        /// Starts as an empty list, so IsValidCache is already true before InitializeCache has run.
        /// </summary>
        private List<AdjustmentReasonLocalization> _adjustmentReasonLocalizationList = new List<AdjustmentReasonLocalization>();
        private static readonly CacheManager _cacheManager = CacheManager.Instance;

        /// <summary>
        /// Default "parameterless" constructor
        /// </summary>
        public AdjustmentReasonLocalizations()
        {
        }

        /// <summary>
        /// Underlying AdjustmentReasonLocalization list
        /// </summary>
        internal List<AdjustmentReasonLocalization> AdjustmentReasonLocalizationList
        {
            get { return _adjustmentReasonLocalizationList; }
            set { _adjustmentReasonLocalizationList = value; }
        }

        public override void InitializeCache(OrderEntryConfiguration config)
        {
            base.InitializeCache(config);
            try
            {
                // OrderBy is a stable sort, so entries with equal names keep their source order.
                // If GetAllItems throws, this field keeps its previous list.
                this._adjustmentReasonLocalizationList = _cacheManager.CALSAVOJson.CacheData.AdjustmentReasonLocalizations.GetAllItems().OrderBy(i => i.Name).ToList();

                // A duplicate id makes ToDictionary throw. The list has already been replaced by
                // then, but Definitions and Timestamp keep their old values.
                config.Definitions.AdjustmentReasonLocalizations =
                    this._adjustmentReasonLocalizationList.ToDictionary(a => a.AdjustmentReasonLocalizationId);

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
            // List does not override GetHashCode, so this hash is based on the list reference. It
            // changes whenever a reload assigns a new list.
            return AdjustmentReasonLocalizationList.GetHashCode();
        }

        #endregion

        #region Object Properties

        /// <summary>
        /// Returns true if this cache collection contains valid entries
        /// </summary>
        public override bool IsValidCache
        {
            get { return AdjustmentReasonLocalizationList != null; }
        }

        #endregion
    }
}
