/*
 * Copies the adjustment reasons held in the CALSAVO JSON cache into a list and into
 * config.Definitions.AdjustmentReasons, keyed by AdjustmentReasonId. It stamps the time when this
 * succeeds and sets ErrorsInitializingCache on any failure.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Subjects;
using Renrotec.CacheManagement.CALSAVOJsonDAL;
using Renrotec.DAL.Configuration;
using Renrotec.DAL.DTO;

namespace Renrotec.CacheManagement
{
    /// <summary>
    /// Cache object for adjustment reasons
    /// </summary>
    internal class AdjustmentReasons : BaseCacheData, ICacheData
    {
        #region Member Variables

        private List<AdjustmentReason> _adjustmentReasonList = new List<AdjustmentReason>();
        private static readonly CacheManager _cacheManager = CacheManager.Instance;
        #endregion

        #region Constructors

        public AdjustmentReasons()
        {
        }
        #endregion

        #region Properties

        internal List<AdjustmentReason> AdjustmentReasonList
        {
            get { return _adjustmentReasonList; }
            set { _adjustmentReasonList = value; }
        }
        #endregion

        #region Public methods

        public override void InitializeCache(OrderEntryConfiguration config)
        {
            base.InitializeCache(config);
            try
            {
                // Reads from the CALSAVO JSON cache, so that cache must be initialized before this one
                // or the list will be empty or the call will throw.
                _adjustmentReasonList = _cacheManager.CALSAVOJson.CacheData.AdjustmentReasons.GetAllItems2();
                // A duplicate AdjustmentReasonId makes ToDictionary throw. The list field then
                // already holds the new items, while the config dictionary and Timestamp keep
                // their old values.
                config.Definitions.AdjustmentReasons = _adjustmentReasonList.ToDictionary(a => a.AdjustmentReasonId);
                Timestamp = DateTime.Now;
            }
            catch (Exception ex)
            {
                Log.Error(ex);
                ErrorsInitializingCache = true;
            }
        }

        public override int GetHashCode()
        {
            // The hash follows the list instance, not its contents, so it changes whenever
            // InitializeCache or the setter assigns a new list.
            return AdjustmentReasonList.GetHashCode();
        }

        public override bool IsValidCache
        {
            // An empty list still counts as valid; only a null assigned through the setter makes
            // this false.
            get { return AdjustmentReasonList != null; }
        }
        #endregion
    }
}
