/*
 * Join row linking an area to a site, exposing both ends as objects alongside their keys.
 */
namespace Renrotec.Reporting.Domain.DTO.Entities
{
    using System;
    
    
	public class AreaSite
    {
		public System.Guid AreaSiteId { get; set; }
		public System.Guid AreaId { get; set; }
		public System.Guid SiteId { get; set; }
	
        public virtual Area Area { get; set; }
        public virtual Site Site { get; set; }
	}
}
