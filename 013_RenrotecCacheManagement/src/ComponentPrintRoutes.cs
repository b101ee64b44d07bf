/*
 * Keeps the routes from components to locations, read from the CALSAVO/Json cache data, and
 * answers which locations a menu item component goes to. InitializeCache replaces the route list
 * and marks the cache Ready. GetMenuItemComponentRoutes then joins the routes for one component
 * against the Locations held by CacheManager.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Renrotec.DAL;
using Renrotec.DAL.Configuration;
using Renrotec.DAL.DTO.Configuration;
using Renrotec.CacheManagement.CALSAVOJsonDAL;
using NodaTime;

namespace Renrotec.CacheManagement
{
    class ComponentPrintRoutes : BaseCacheData, ICacheData
    {
        /// <summary>
        /// These values are compared against Location.OutputType, and only the printer value
        /// triggers the printer check below.
        /// </summary>
        private const int LocationOutputTypePrinter = 0;
        private const int LocationOutputTypeVideo = 1;
        /// <summary>
        /// Replaced, not cleared, on each initialization. It starts empty, so lookups before any
        /// initialization return no locations.
        /// </summary>
        private List<ComponentSiteLocationRoute> _componentSiteLocationRoute = new List<ComponentSiteLocationRoute>();
        private static readonly CacheManager _cacheManager = CacheManager.Instance;


        public List<Renrotec.DAL.DTO.Configuration.Location> GetMenuItemComponentRoutes(Guid menuItemComponentId)
        {
            var locations = _cacheManager.Locations;


            // A deferred query that the loop enumerates once. It yields one LocationId per route,
            // so two routes to the same location give that location twice. For example, routes to
            // A (active) and B (inactive) return only A.
            var routes = from m in _componentSiteLocationRoute
                         where m.ComponentId == menuItemComponentId
                         select m.LocationId;

            var componentLocation = new List<Renrotec.DAL.DTO.Configuration.Location>();
            foreach (Guid locationId in routes)
            {
                Renrotec.DAL.DTO.Configuration.Location location = null;
                // A route whose LocationId has no matching location is skipped, and an inactive
                // location is left out as well.
                location = locations.FirstOrDefault(l => l.LocationId == locationId);
                if (location is not null)
                {
                    if (location.IsActive)
                    {
                        // A null OutputType, or a printer location whose first printer is missing
                        // or disabled, is logged but the location is still added. Only a missing
                        // or inactive location is excluded.
                        if(location.OutputType == null)
                        {
                            Log.Error(new NullReferenceException("location.OutputType was null"));
                            componentLocation.Add(location);
                        }
                        else if (location.OutputType == LocationOutputTypePrinter)
                        {
                            if (location.LocationPrinters != null && location.LocationPrinters.Any() && location.LocationPrinters.First() != null && !location.LocationPrinters.First().Disabled)
                            {
                                componentLocation.Add(location);
                            }
                            else
                            {
                                Log.Error(new NullReferenceException("LocationPrinters or Printer was null"));
                                componentLocation.Add(location);
                            }

                        }
                        else
                        {
                            componentLocation.Add(location);
                        }

                    }

                }




            }

            return componentLocation;

        }

        public override void InitializeCache(Renrotec.DAL.Configuration.OrderEntryConfiguration config)
        {
            base.InitializeCache(config);

            try
            {
                Log.Debug("InitializeCache for ComponentPrintRoutes");

                #region ComponentSiteLocationRoute

                Log.Debug("Get menu item component location routes");

                var componentSiteLocationRouteRepository = UnityConfiguration.Resolve<IComponentSiteLocationRouteRepository>();
                // Routes come from the CALSAVO/Json cache data; the resolved repository is not used
                // here.
                _componentSiteLocationRoute = ComponentSiteLocationRouteExtension.GetAllItems(_cacheManager.CALSAVOJson.CacheData.ComponentSiteLocationRoutes);

                #endregion ComponentSiteLocationRoute
                // Ready is set only after the route list is assigned. On an exception the previous
                // list stays in place and ErrorsInitializingCache is set.
                status = CacheStatus.Ready;
                Timestamp = DateTime.Now;
                Log.Debug("InitializeCache for ComponentPrintRoutes: ENDS");
            }
            catch (Exception ex)
            {
                Log.Error(ex);
                ErrorsInitializingCache = true;
            }
        }
    }
}
