/*
 * Links a site and a menu item to a location. It carries flags for whether the route is active and
 * whether to print at the local printer, and each Guid key has a matching navigation property.
 */
namespace Renrotec.DAL
{
    using System;
    using System.ComponentModel.DataAnnotations;
    
public class SiteMenuItemLocationRoute
{

    public SiteMenuItemLocationRoute()
    {

    }


    public System.Guid SiteMenuItemLocationRouteId { get; set; }

    public System.Guid SiteId { get; set; }

    public System.Guid MenuItemId { get; set; }

    public System.Guid LocationId { get; set; }

    public bool IsActive { get; set; }

    public bool printAtLocalPrinter { get; set; }



    public virtual Location Location { get; set; }

    public virtual MenuItem MenuItem { get; set; }

    public virtual Site Site { get; set; }

}

}
