/*
 * Describes a menu item: dates, display order, flags, prep details, sales category, type and
 * colour. It also holds collections of components, serving options, pricing levels and pricing
 * overrides, all four started empty by the constructor. SalesCategoryId may be null while
 * MenuItemTypeId is required. Each key sits beside its matching object property, with nothing
 * keeping the two in step.
 */
namespace Renrotec.Reporting.Domain.DTO.Entities
{
    using System;
    using System.Collections.Generic;
    
    
	public class MenuItem
    {
        public MenuItem()
        {
            this.MenuItemComponents = new List<MenuItemComponent>();
            this.MenuItemComponentServingOptions = new List<MenuItemComponentServingOption>();
            this.PricingLevelJunctions = new List<PricingLevelJunction>();
            this.PricingOverrideJunctions = new List<PricingOverrideJunction>();
        }
    
		public System.Guid MenuItemId { get; set; }
		public string Name { get; set; }
		public string Description { get; set; }
		/// <summary>
		/// StartDate and EndDate are nullable and unchecked, so an item may have neither bound,
		/// one, or both, in any order.
		/// </summary>
		public Nullable<System.DateTime> StartDate { get; set; }
		public Nullable<System.DateTime> EndDate { get; set; }
		public bool IsBYO { get; set; }
		public bool IsRefillable { get; set; }
		public int DisplayOrder { get; set; }
		public bool AgeVerificationRequired { get; set; }
		public Nullable<int> ExternalCode { get; set; }
		/// <summary>
		/// NumberOfPlacements is a plain int here, whereas ComponentCategory holds it as nullable.
		/// </summary>
		public int NumberOfPlacements { get; set; }
		public Nullable<System.Guid> SalesCategoryId { get; set; }
		public string PrepDescription { get; set; }
		public Nullable<int> PrepType { get; set; }
		public bool AllowSaveToFavorite { get; set; }
		public bool IsActive { get; set; }
		public System.Guid MenuItemTypeId { get; set; }
		public System.Guid AccountId { get; set; }
		public string BackgroundColor { get; set; }
		public bool IsTaxable { get; set; }
	
        public virtual ICollection<MenuItemComponent> MenuItemComponents { get; set; }
        public virtual ICollection<MenuItemComponentServingOption> MenuItemComponentServingOptions { get; set; }
        public virtual ICollection<PricingLevelJunction> PricingLevelJunctions { get; set; }
        public virtual MenuItemType MenuItemType { get; set; }
        public virtual SalesCategory SalesCategory { get; set; }
        public virtual ICollection<PricingOverrideJunction> PricingOverrideJunctions { get; set; }
    }
}
