/*
 * Caches promo item localizations taken from the shared JSON cache source. It keeps them sorted by
 * Name in a list and places them in config.Definitions as a dictionary indexed by id.
 * InitializeCache performs the load and converts errors into a log entry and the
 * ErrorsInitializingCache flag.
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
    /// Caches the translated promo item texts, sorted by Name, and publishes them keyed by identifier.
    /// </summary>
    internal class PromoItemLocalizations : BaseCacheData, ICacheData
    {
        private List<PromoItemLocalization> _promoItemLocalizationList = new List<PromoItemLocalization>();
        /// <summary>
        /// The static manager reference gives every instance the same source of cached JSON data.
        /// </summary>
        private static readonly CacheManager _cacheManager = CacheManager.Instance;

        /// <summary>
        /// Default "parameterless" constructor
        /// </summary>
        public PromoItemLocalizations()
        {
        }

        /// <summary>
        /// Underlying PromoItemLocalization list
        /// </summary>
        internal List<PromoItemLocalization> PromoItemLocalizationList
        {
            get { return _promoItemLocalizationList; }
            set { _promoItemLocalizationList = value; }
        }

        public override void InitializeCache(OrderEntryConfiguration config)
        {
            // Runs before the try block, so its exceptions reach the caller unlogged and skip the
            // load.
            base.InitializeCache(config);
            try
            {
                this._promoItemLocalizationList = _cacheManager.CALSAVOJson.CacheData.PromoItemLocalizations.GetAllItems().OrderBy(i => i.Name).ToList();

                config.Definitions.PromoItemLocalizations =
                    this._promoItemLocalizationList.ToDictionary(a => a.PromoItemLocalizationId);

                // Only reached when the fetch, sort and dictionary build all succeed, so the
                // timestamp dates the last complete refresh.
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
            return PromoItemLocalizationList.GetHashCode();
        }

        #endregion

        #region Object Properties

        /// <summary>
        /// Returns true if this cache collection contains valid entries
        /// </summary>
        public override bool IsValidCache
        {
            // Only a null list makes the cache invalid; an empty result from the source still
            // counts as valid.
            get { return PromoItemLocalizationList != null; }
        }

        #endregion
    }
}
