/*
 * Turns cached SiteMenuItemLocationRoutes records into SiteMenuItemLocationRoute objects, either
 * all of them or only those for one menu item. Both methods repeat the same field mapping, so a
 * field change has to be made in both places.
 */
using MELVAVEL.DTOAdapter;
using MELVAVEL.DTOAdapter.CALSAVOModels;
using Renrotec.DAL;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Renrotec.CacheManagement.CALSAVOJsonDAL
{
    public static class SiteMenuItemLocationRouteExtension
    {
        public static List<SiteMenuItemLocationRoute> GetAllItems(this List<SiteMenuItemLocationRoutes> siteMenuItemLocationRoutes)
        {
            // A null LocationId becomes Guid.Empty, so callers see no null there, and a missing
            // location looks the same as an empty id. PrintAtLocalPrinter is copied into the
            // lower-case printAtLocalPrinter property.
            return siteMenuItemLocationRoutes.Select(smitr => new SiteMenuItemLocationRoute() { 
                IsActive = smitr.IsActive,
                LocationId = smitr.LocationId ?? Guid.Empty,
                MenuItemId = smitr.MenuItemId,
                printAtLocalPrinter = smitr.PrintAtLocalPrinter,
                SiteId = smitr.SiteId,
                SiteMenuItemLocationRouteId = smitr.SiteMenuItemLocationRouteId
            }).ToList();
        }

        public static List<SiteMenuItemLocationRoute> GetItemsByMenuItemId(this List<SiteMenuItemLocationRoutes> siteMenuItemLocationRoutes, Guid menuItemId)
        {
            // Keeps every route for the menu item, which may be several, and returns an empty list
            // when none match.
            return siteMenuItemLocationRoutes.Where(m => m.MenuItemId == menuItemId)
                .Select(smitr => new SiteMenuItemLocationRoute()
                {
                    IsActive = smitr.IsActive,
                    LocationId = smitr.LocationId ?? Guid.Empty,
                    MenuItemId = smitr.MenuItemId,
                    printAtLocalPrinter = smitr.PrintAtLocalPrinter,
                    SiteId = smitr.SiteId,
                    SiteMenuItemLocationRouteId = smitr.SiteMenuItemLocationRouteId
                })
                .ToList();
        }
    }
}
