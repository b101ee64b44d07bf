/*
 * Links a component at a site to a location, with an active flag. It holds the three ids plus the
 * Component and Location objects they refer to, and only DataMember properties take part in
 * data-contract serialization.
 */
using System;
using System.Runtime.Serialization;
using Renrotec.DAL.DTO.Configuration;

namespace Renrotec.DAL.DTO.MenuItems
{
    [DataContract]
    public class ComponentSiteLocationRoute
    {
        [DataMember]
        public virtual Guid ComponentSiteLocationRouteId { get; set; }

        [DataMember]
        public virtual Guid SiteId { get; set; }

        [DataMember]
        public virtual Guid ComponentId { get; set; }

        [DataMember]
        public virtual Guid LocationId { get; set; }
        [DataMember]
        public virtual bool IsActive { get; set; }

        [DataMember]
        public virtual Component Component { get; set; }

        [DataMember]
        public virtual Location Location { get; set; }
    }
}
