/*
 * Describes a component category with display and kitchen order, an optional tag, and split and
 * placement settings. Its collections of media items and menu-item rules both start empty in the
 * constructor.
 */
namespace Renrotec.Reporting.Domain.DTO.Entities
{
    using System;
    using System.Collections.Generic;
    
    
	public class ComponentCategory
    {
        public ComponentCategory()
        {
            this.ComponentCategoryMediaItems = new List<ComponentCategoryMediaItem>();
            this.MenuItemComponentCategoryRules = new List<MenuItemComponentCategoryRule>();
        }
    
		public System.Guid ComponentCategoryId { get; set; }
		public string Name { get; set; }
		public string Description { get; set; }
		public int DisplayOrder { get; set; }
		public Nullable<System.Guid> ComponentCategoryTagId { get; set; }
		/// <summary>
		/// IsSplittable and NumberOfPlacements are nullable, so null is a third state beside
		/// true/false or any count; nothing here picks a default.
		/// </summary>
		public Nullable<bool> IsSplittable { get; set; }
		public Nullable<int> NumberOfPlacements { get; set; }
		public System.Guid AccountId { get; set; }
		public string BackgroundColor { get; set; }
		public int KitchenDisplayOrder { get; set; }
	
        public virtual ICollection<ComponentCategoryMediaItem> ComponentCategoryMediaItems { get; set; }
        public virtual ICollection<MenuItemComponentCategoryRule> MenuItemComponentCategoryRules { get; set; }
        public virtual ComponentCategoryTag ComponentCategoryTag { get; set; }
    }
}
