/*
 * Keeps the menu localizations from the shared JSON cache source in a list sorted by Name. It also
 * publishes them in config.Definitions as a dictionary keyed by id. Both are refreshed by
 * InitializeCache, which logs exceptions and sets ErrorsInitializingCache instead of throwing.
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
    /// Caches the translated menu texts, sorted by Name, and publishes them keyed by identifier.
    /// </summary>
    internal class MenuLocalizations : BaseCacheData, ICacheData
    {
        /// <summary>
        /// Begins empty, which IsValidCache treats as valid.
        /// </summary>
        private List<MenuLocalization> _menuLocalizationList = new List<MenuLocalization>();
        private static readonly CacheManager _cacheManager = CacheManager.Instance;

        /// <summary>
        /// Default "parameterless" constructor
        /// </summary>
        public MenuLocalizations()
        {
        }

        /// <summary>
        /// Underlying MenuLocalization list
        /// </summary>
        internal List<MenuLocalization> MenuLocalizationList
        {
            get { return _menuLocalizationList; }
            set { _menuLocalizationList = value; }
        }

        public override void InitializeCache(OrderEntryConfiguration config)
        {
            base.InitializeCache(config);
            try
            {
                // With the default comparer a null Name is placed first. For example, names
                // "Lunch", null and "Brunch" sort to null, "Brunch", "Lunch".
                this._menuLocalizationList = _cacheManager.CALSAVOJson.CacheData.MenuLocalizations.GetAllItems().OrderBy(i => i.Name).ToList();

                config.Definitions.MenuLocalizations =
                    this._menuLocalizationList.ToDictionary(a => a.MenuLocalizationId);

                Timestamp = DateTime.Now;
            }
            catch (Exception ex)
            {
                Log.Error(ex);
                // The flag is set here; this method contains no path that resets it.
                this.ErrorsInitializingCache = true;
            }
        }

        #region Overrides

        public override int GetHashCode()
        {
            return MenuLocalizationList.GetHashCode();
        }

        #endregion

        #region Object Properties

        /// <summary>
        /// Returns true if this cache collection contains valid entries
        /// </summary>
        public override bool IsValidCache
        {
            get { return MenuLocalizationList != null; }
        }

        #endregion
    }
}
