/*
 * Join row placing a component on a menu item with a ComponentCount, default and active flags, and
 * an optional SiteId; only Component is exposed.
 */
namespace Renrotec.Reporting.Domain.DTO.Entities
{
    using System;
    
    
	public class MenuItemComponent
    {
		public System.Guid MenuItemComponentId { get; set; }
		public bool IsDefault { get; set; }
		public System.Guid MenuItemId { get; set; }
		public System.Guid ComponentId { get; set; }
		public int ComponentCount { get; set; }
		public Nullable<System.Guid> SiteId { get; set; }
		public bool IsActive { get; set; }

        public virtual Component Component { get; set; }
    }
}
