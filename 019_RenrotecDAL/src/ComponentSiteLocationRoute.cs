using System;

namespace Renrotec.DAL
{
    /// <summary>
    /// Routes a component to a location within a site. IsActive controls whether the route is in
    /// effect, and the navigation properties are virtual.
    /// </summary>
    public class ComponentSiteLocationRoute
    {
        public Guid ComponentSiteLocationRouteId { get; set; }
        public Guid SiteId { get; set; }
        public Guid ComponentId { get; set; }
        public Guid LocationId { get; set; }
        public bool IsActive { get; set; }

        public virtual Location Location { get; set; }
        public virtual Component Component { get; set; }
        public virtual Site Site { get; set; }
    }
}
