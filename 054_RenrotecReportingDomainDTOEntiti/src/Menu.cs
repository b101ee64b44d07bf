/*
 * Describes a menu and its related rows: area and day-part placements, media items, category
 * links, pricing levels and pricing overrides. The constructor creates all five collections empty,
 * so they can be added to straight away. Nothing here checks that the rows in them carry this
 * menu's MenuId.
 */
namespace Renrotec.Reporting.Domain.DTO.Entities
{
    using System;
    using System.Collections.Generic;
    
    
	public class Menu
    {
        public Menu()
        {
            this.AreaDayPartMenus = new List<AreaDayPartMenu>();
            this.MenuMediaItems = new List<MenuMediaItem>();
            this.MenuMenuCategories = new List<MenuMenuCategory>();
            this.PricingLevelJunctions = new List<PricingLevelJunction>();
            this.PricingOverrideJunctions = new List<PricingOverrideJunction>();
        }
    
		public System.Guid MenuId { get; set; }
		public string Name { get; set; }
		public string Description { get; set; }
		public System.Guid AccountId { get; set; }
	
        public virtual ICollection<AreaDayPartMenu> AreaDayPartMenus { get; set; }
        public virtual ICollection<MenuMediaItem> MenuMediaItems { get; set; }
        public virtual ICollection<MenuMenuCategory> MenuMenuCategories { get; set; }
        public virtual ICollection<PricingLevelJunction> PricingLevelJunctions { get; set; }
        public virtual ICollection<PricingOverrideJunction> PricingOverrideJunctions { get; set; }
    }
}
