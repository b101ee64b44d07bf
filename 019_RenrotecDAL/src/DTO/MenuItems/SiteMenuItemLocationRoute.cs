/*
 * Routes a menu item at a site to a location, with active and print-at-local-printer flags. It
 * holds the ids plus the MenuItem and Location objects, and the alias below fixes which Location
 * type that property uses.
 */
using System;
using System.Runtime.Serialization;
using Renrotec.DAL.DTO.Configuration;

namespace Renrotec.DAL.DTO.MenuItems
{
    using Location = Renrotec.DAL.DTO.Configuration.Location;
    [DataContract]
    public class SiteMenuItemLocationRoute
    {
        [DataMember]
        public virtual Guid SiteMenuItemLocationRouteId { get; set; }

        [DataMember]
        public virtual Guid SiteId { get; set; }

        [DataMember]
        public virtual Guid MenuItemId { get; set; }

        [DataMember]
        public virtual Guid LocationId { get; set; }
        [DataMember]
        public virtual bool IsActive { get; set; }
        [DataMember]
        public virtual bool printAtLocalPrinter { get; set; }

        [DataMember]
        public virtual MenuItem MenuItem { get; set; }

        [DataMember]
        public virtual Location Location { get; set; }
    }
}
