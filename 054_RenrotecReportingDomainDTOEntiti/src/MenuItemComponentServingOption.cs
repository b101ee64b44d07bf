/*
 * Links a serving option to an optional component, menu item and site, since all three keys are
 * nullable. It carries its own pricing level and override collections, both started empty by the
 * constructor.
 */
namespace Renrotec.Reporting.Domain.DTO.Entities
{
    using System;
    using System.Collections.Generic;
    
    
	public class MenuItemComponentServingOption
    {
        public MenuItemComponentServingOption()
        {
            this.PricingLevelJunctions = new List<PricingLevelJunction>();
            this.PricingOverrideJunctions = new List<PricingOverrideJunction>();
        }
    
		public System.Guid MenuItemComponentServingOptionId { get; set; }
		/// <summary>
		/// IsDefault and IsActive are separate flags, and nothing here stops two rows for the same
		/// item from both being default.
		/// </summary>
		public bool IsDefault { get; set; }
		public System.Guid ServingOptionId { get; set; }
		public Nullable<System.Guid> ComponentId { get; set; }
		public Nullable<System.Guid> MenuItemId { get; set; }
		public Nullable<System.Guid> SiteId { get; set; }
		public bool IsActive { get; set; }
	
        public virtual ICollection<PricingLevelJunction> PricingLevelJunctions { get; set; }
        public virtual ICollection<PricingOverrideJunction> PricingOverrideJunctions { get; set; }
        public virtual ServingOption ServingOption { get; set; }
    }
}
