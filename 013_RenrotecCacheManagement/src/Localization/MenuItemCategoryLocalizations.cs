/*
 * Produces the menu item category localization cache. It retrieves all records from the shared
 * JSON cache source, sorts them by Name into this object's list, and publishes an id-keyed
 * dictionary of them in config.Definitions. Failures inside InitializeCache are logged and flagged
 * rather than propagated.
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
    /// Caches the translated menu item category texts, sorted by Name, and publishes them keyed by identifier.
    /// </summary>
    internal class MenuItemCategoryLocalizations : BaseCacheData, ICacheData
    {
        private List<MenuItemCategoryLocalization> _menuItemCategoryLocalizationList = new List<MenuItemCategoryLocalization>();
        private static readonly CacheManager _cacheManager = CacheManager.Instance;

        /// <summary>
        /// Default "parameterless" constructor
        /// </summary>
        public MenuItemCategoryLocalizations()
        {
        }

        /// <summary>
        /// Underlying MenuItemCategoryLocalization list
        /// </summary>
        internal List<MenuItemCategoryLocalization> MenuItemCategoryLocalizationList
        {
            get { return _menuItemCategoryLocalizationList; }
            // A caller can swap the list here without touching config.Definitions or Timestamp.
            set { _menuItemCategoryLocalizationList = value; }
        }

        public override void InitializeCache(OrderEntryConfiguration config)
        {
            base.InitializeCache(config);
            try
            {
                // If GetAllItems or the sort throws, this assignment is skipped and the field
                // keeps its former list.
                this._menuItemCategoryLocalizationList = _cacheManager.CALSAVOJson.CacheData.MenuItemCategoryLocalizations.GetAllItems().OrderBy(i => i.Name).ToList();

                config.Definitions.MenuItemCategoryLocalizations =
                    this._menuItemCategoryLocalizationList.ToDictionary(a => a.MenuItemCategoryLocalizationId);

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
            // The hash follows the list reference, so it changes after each successful reload.
            return MenuItemCategoryLocalizationList.GetHashCode();
        }

        #endregion

        #region Object Properties

        /// <summary>
        /// Returns true if this cache collection contains valid entries
        /// </summary>
        public override bool IsValidCache
        {
            get { return MenuItemCategoryLocalizationList != null; }
        }

        #endregion
    }
}
