using Renrotec.CacheManagement.CALSAVOJsonDAL;
using Renrotec.DAL;
using Renrotec.DAL.Configuration;
using Renrotec.DAL.DTO.Configuration;
using Renrotec.DAL.EntityFramework;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Renrotec.CacheManagement
{
    using System.Data;

    using Renrotec.Common.Utils;

    using Location = Renrotec.DAL.DTO.Configuration.Location;
    using MenuItem = Renrotec.DAL.MenuItem;

    /// <summary>
    /// Holds the menu item routes and per-area overrides, and answers which active locations an
    /// item ordered from an area should go to.
    /// </summary>
    internal class PrintRoutes : BaseCacheData, ICacheData
    {
        #region Members - attributes & composition



        private static readonly CacheManager _cacheManager = CacheManager.Instance;

        /// <summary>
        /// The menu item location routes
        /// </summary>
        private List<SiteMenuItemLocationRoute> _menuItemLocationRoutes = new List<SiteMenuItemLocationRoute>();

        /// <summary>
        /// The area override routes
        /// </summary>
        private List<AreaLocationRouteOverride> _areaLocationRouteOverrides = new List<AreaLocationRouteOverride>();

        // ReSharper disable once InconsistentNaming
        private const int LocationOutputTypePrinter = 0;

        // ReSharper disable once InconsistentNaming
        private const int LocationOutputTypeVideo = 1;
        #endregion Members - attributes & composition



        #region Methods - public, internal

        /// <summary>
        /// Returns one entry per route configured for the item, in route order; an item with no
        /// routes gives an empty list, and two routes ending at the same location add it twice.
        /// </summary>
        public List<Location> GetMenuItemRoutes(Guid menuItemId, Guid fromAreaId)
        {
            // this is the master list of all locations. We'll filter it by the MenuItemLocationRoutes table.
            List<Location> allSiteLocationsList = _cacheManager.Locations;
            // Now, filter the above by those items in menuItemLocationRoutes table that are for the given menuItemId
            // This will be our master list of all unique LocationIds that we have configs for
            IEnumerable<Guid> itemMenuLocations =
                this._menuItemLocationRoutes.Where(m => m.MenuItemId == menuItemId).Select(m => m.LocationId);

            //filter our list the areaLocationRouteOverride table LocationOverride list
            IEnumerable<AreaLocationRouteOverride> locationOverrideList = this._areaLocationRouteOverrides.Where(a => a.AreaId == fromAreaId);

            // Every location that passes the active check is added, with or without a printer, so
            // the list holds all targets, not only printerless ones.
            List<Location> printerlessLocationList = new List<Location>();

            foreach (Guid locationId in itemMenuLocations)
            {
                // Check for overrides
                AreaLocationRouteOverride areaOverride = locationOverrideList.FirstOrDefault(d => d.IntendedRouteLocationId == locationId);

                Location targetLocation = null;
                if (areaOverride == null)
                {
                    // no override
                    targetLocation = allSiteLocationsList.FirstOrDefault(l => l.LocationId == locationId);
                }
                else
                {
                    // directed to an override target
                    BaseCacheData.Log.DebugFormat("MenuItemId {0} Area rerouted", menuItemId);
                    // A null override target means the item is deliberately not sent to this
                    // location.
                    if (areaOverride.OverrideRouteLocationId == null)
                    {
                        BaseCacheData.Log.Debug("Rerouted to not print");
                        // This is the will not print override. we should not print because of this.
                    }
                    else
                    {
                        // get the new location
                        targetLocation = allSiteLocationsList.FirstOrDefault(l => l.LocationId == areaOverride.OverrideRouteLocationId.Value);
                        // _cacheManager.Locations holds only active locations per the log text, so
                        // a miss here is logged as an inactive target and the item is dropped.
                        if (targetLocation == null)
                        {
                            BaseCacheData.Log.Debug("Rerouted to inactive location. Will not print");
                        }
                        else
                        {
                            BaseCacheData.Log.DebugFormat("Rerouted to location Id {0}", areaOverride.OverrideRouteLocationId.Value);
                        }
                    }
                }

                // at this point location is null if the item was rerouted to a location that does not print
                // Location could be active or not active,
                if (targetLocation != null && targetLocation.IsActive)
                {
                    // OutputType 0 is a printer and 1 is video; any other non-null value falls
                    // through to the video branch.
                    var ot = targetLocation.OutputType;
                    if (ot == null)
                    {
                        // should not be null
                        BaseCacheData.Log.Error(new NullReferenceException("location.OutputType was null"));
                        // A location with no output type is still routed to, after an error is
                        // logged, so the item is not lost.
                        printerlessLocationList.Add(targetLocation);
                    }
                    else
                    {
                        //printing to a printer.. the location may or may not have a printer
                        if (ot == LocationOutputTypePrinter)  //Printer
                        {
                            // it's printing to a printer, but is there an attached printer to this location?
                            if (targetLocation.LocationPrinters != null && targetLocation.LocationPrinters.Any()
                                && targetLocation.LocationPrinters.First() != null)
                            {
                                // has a printer
                                printerlessLocationList.Add(targetLocation);
                            }
                            else
                            {
                                BaseCacheData.Log.Warn(new NullReferenceException("LocationPrinters or Printer was null"));
                                //  we will still print to the location even if it does not have 
                                //a printer attched, because staff should be able to print to STORE as a default..
                                printerlessLocationList.Add(targetLocation);
                            }
                        }
                        else
                        {
                            // print to video
                            printerlessLocationList.Add(targetLocation);
                        }
                    }
                }

            }//look at the next location Id for this MenuItem
            return printerlessLocationList;
        }

        #endregion Methods - public, internal



        #region Methods - BaseCacheData Overrides

        public override void InitializeCache(OrderEntryConfiguration config)
        {
            base.InitializeCache(config);

            try
            {
                BaseCacheData.Log.Debug("InitializeCache for PrintRoutes");

                BaseCacheData.Log.Debug("Get menu item location routes");
                // Both lists are replaced wholesale, so a reload never mixes old and new routes;
                // if the second load throws, the routes are new but the overrides stay old.
                this._menuItemLocationRoutes = _cacheManager.CALSAVOJson.CacheData.SiteMenuItemLocationRoutes.GetAllItems();

                BaseCacheData.Log.Debug("Get area overrides");
                this._areaLocationRouteOverrides = _cacheManager.CALSAVOJson.CacheData.AreaLocationRouteOverrides.GetAllItems();

                this.status = CacheStatus.Ready;
                this.Timestamp = DateTime.Now;

                BaseCacheData.Log.Debug("InitializeCache for PrintRoutes: ENDS");
            }
            catch (Exception ex)
            {
                BaseCacheData.Log.Error(ex);
                ErrorsInitializingCache = true;
            }
        }
        #endregion Methods - BaseCacheData Overrides

    }
}
