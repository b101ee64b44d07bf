/*
 * Loads the menus from the CALSAVO JSON cache into MenuList and into config.Menu.Menus, keyed by
 * MenuId. On success it marks the cache ready and stamps the time.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Renrotec.CacheManagement.CALSAVOJsonDAL;
using Renrotec.DAL.Configuration;
using Renrotec.DAL.DTO.MenuItems;

namespace Renrotec.CacheManagement
{
    /// <summary>
    /// Cache object for menus
    /// </summary>
    internal class MenuCache : BaseCacheData, ICacheData
    {
        private static readonly CacheManager _cacheManager = CacheManager.Instance;

        #region Constructors

        public MenuCache()
        {
        }
        #endregion

        #region Properties

        internal List<Menu> MenuList
        {
            get { return menus; }
        }
        #endregion

        #region Public methods

        public override void InitializeCache(OrderEntryConfiguration config)
        {
            base.InitializeCache(config);
            try
            {
                Log.Debug("InitializeCache for Menu: STARTS");
                menus = _cacheManager.CALSAVOJson.CacheData.Menus.GetAllItems2();
                config.Menu.Menus = menus.ToDictionary(m => m.MenuId);

                status = CacheStatus.Ready;
                Timestamp = DateTime.Now;
                Log.Debug("InitializeCache for Menu: ENDS");
            }
            catch (Exception ex)
            {
                // An inner SQL CE error naming an invalid ReceiptPrefix column is treated as
                // success without logging. Status becomes Ready, but menus and config.Menu.Menus
                // keep their previous values.
                var calsavoInner = (ex.InnerException as System.Data.SqlServerCe.SqlCeException);
                if (calsavoInner != null && calsavoInner.Message.Contains("The column name is not valid") && calsavoInner.Message.Contains("ReceiptPrefix"))
                {
                    status = CacheStatus.Ready;
                    Timestamp = DateTime.Now;
                }
                else
                {
                    // Any other failure, including a duplicate MenuId from ToDictionary, is logged
                    // and flagged, and menus may by then already hold the new list.
                    Log.Error(ex);
                    ErrorsInitializingCache = true;
                }
            }
        }
        #endregion
        #region Member Variables

        /// <summary>
        /// Starts empty so that MenuList is non-null before InitializeCache runs.
        /// </summary>
        private List<Menu> menus = new List<Menu>();
        #endregion
    }
}
