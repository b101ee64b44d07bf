/*
 * Fetches all menu item localizations from the shared JSON cache source, keeps them sorted by Name
 * in a list, and sets config.Definitions to a dictionary of those items keyed by id.
 * InitializeCache does the loading and turns any exception into a log entry and the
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
    /// Caches the translated menu item texts, sorted by Name, and publishes them keyed by identifier.
    /// </summary>
    internal class MenuItemLocalizations : BaseCacheData, ICacheData
    {
        private List<MenuItemLocalization> _menuItemLocalizationList = new List<MenuItemLocalization>();
        /// <summary>
        /// A static field, so every instance of this type reads from the same manager.
        /// </summary>
        private static readonly CacheManager _cacheManager = CacheManager.Instance;

        /// <summary>
        /// Default "parameterless" constructor
        /// </summary>
        public MenuItemLocalizations()
        {
        }

        /// <summary>
        /// Underlying MenuItemLocalization list
        /// </summary>
        internal List<MenuItemLocalization> MenuItemLocalizationList
        {
            get { return _menuItemLocalizationList; }
            set { _menuItemLocalizationList = value; }
        }

        public override void InitializeCache(OrderEntryConfiguration config)
        {
            // Exceptions from the base call are not caught here, because it sits outside the try
            // block.
            base.InitializeCache(config);
            try
            {
                // A stable sort: two items named "Soup" stay in the order GetAllItems produced
                // them.
                this._menuItemLocalizationList = _cacheManager.CALSAVOJson.CacheData.MenuItemLocalizations.GetAllItems().OrderBy(i => i.Name).ToList();

                config.Definitions.MenuItemLocalizations =
                    this._menuItemLocalizationList.ToDictionary(a => a.MenuItemLocalizationId);

                // Stays unchanged when any step above throws, so the timestamp marks the last
                // complete load.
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
            return MenuItemLocalizationList.GetHashCode();
        }

        #endregion

        #region Object Properties

        /// <summary>
        /// Returns true if this cache collection contains valid entries
        /// </summary>
        public override bool IsValidCache
        {
            get { return MenuItemLocalizationList != null; }
        }

        #endregion
    }
}
