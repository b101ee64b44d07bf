/*
 * Describes a menu component: its category, optional active date range, display and kitchen order,
 * and prep details. It also holds four related collections for media, serving options, pricing
 * levels and pricing overrides. The constructor creates all four empty. Nothing here checks that
 * StartDateTime precedes EndDateTime or weighs IsActive against that range.
 */
namespace Renrotec.Reporting.Domain.DTO.Entities
{
    using System;
    using System.Collections.Generic;
    
    
	public class Component
    {
        /// <summary>
        /// Empty lists let a new component take related rows at once; setters may still swap in
        /// other collections.
        /// </summary>
        public Component()
        {
            this.ComponentMediaItems = new List<ComponentMediaItem>();
            this.MenuItemComponentServingOptions = new List<MenuItemComponentServingOption>();
            this.PricingLevelJunctions = new List<PricingLevelJunction>();
            this.PricingOverrideJunctions = new List<PricingOverrideJunction>();
        }
    
		public System.Guid ComponentId { get; set; }
		public string Name { get; set; }
		public string Description { get; set; }
		public Nullable<System.DateTime> StartDateTime { get; set; }
		public Nullable<System.DateTime> EndDateTime { get; set; }
		public int DisplayOrder { get; set; }
		public System.Guid ComponentCategoryId { get; set; }
		public Nullable<int> ExternalCode { get; set; }
		public string PrepDescription { get; set; }
		public Nullable<int> PrepType { get; set; }
		public bool IsActive { get; set; }
		public System.Guid AccountId { get; set; }
		public int KitchenDisplayOrder { get; set; }
	
        public virtual ComponentCategory ComponentCategory { get; set; }
        public virtual ICollection<ComponentMediaItem> ComponentMediaItems { get; set; }
        public virtual ICollection<MenuItemComponentServingOption> MenuItemComponentServingOptions { get; set; }
        public virtual ICollection<PricingLevelJunction> PricingLevelJunctions { get; set; }
        public virtual ICollection<PricingOverrideJunction> PricingOverrideJunctions { get; set; }
    }
}
