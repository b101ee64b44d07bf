/*
 * Converts cached ComponentSiteLocationRoutes JSON models into Renrotec.DAL
 * ComponentSiteLocationRoute objects, one per input element, copying the component, site,
 * location, route id and active flag.
 */
using System.Collections.Generic;
using System.Linq;
using MELVAVEL.DTOAdapter.CALSAVOModels;
using Renrotec.DAL;

namespace Renrotec.CacheManagement.CALSAVOJsonDAL
{
    public static class ComponentSiteLocationRouteExtension
    {

        public static List<ComponentSiteLocationRoute> GetAllItems(this List<ComponentSiteLocationRoutes> componentSiteLocationRoutes)
        {
            // Input order and any duplicate rows are kept, and an empty input list gives an empty
            // result.
            return componentSiteLocationRoutes.Select(cslr => new ComponentSiteLocationRoute() { ComponentId = cslr.ComponentId, ComponentSiteLocationRouteId = cslr.ComponentSiteLocationRouteId, IsActive = cslr.IsActive, LocationId = cslr.LocationId, SiteId = cslr.SiteId }).ToList();
        }
    }
}
