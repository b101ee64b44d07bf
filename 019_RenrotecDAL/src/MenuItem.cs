/*
 * Describes a sellable menu item. It holds display text, an optional date window, display order
 * and placement counts, a required sales category and an optional item type. It also covers
 * selling by weight with a tare weight, a barcode, a cover count, and flags for tax, preparation,
 * printing, web ordering and age checks. Thirteen child collections connect it to combos,
 * categories, components with their rules and serving options, media, prep categories, taxes,
 * pricing levels, qualifiers, location routes and adjustment reasons. The constructor creates
 * every one of them empty.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
namespace Renrotec.DAL
{
    public class MenuItem
    {
        public MenuItem()
        {
            // Sets compare by reference unless the element type overrides Equals, so two separate
            // link objects for the same component both stay in MenuItemComponents.
            this.Combos = new HashSet<Combo>();
            this.MenuItemCategoryItems = new HashSet<MenuItemCategoryItem>();
            this.MenuItemComponentCategoryRules = new HashSet<MenuItemComponentCategoryRule>();
            this.MenuItemComponents = new HashSet<MenuItemComponent>();
            this.MenuItemComponentServingOptions = new HashSet<MenuItemComponentServingOption>();
            this.MenuItemMediaItems = new HashSet<MenuItemMediaItem>();
            this.MenuItemPrepCategories = new HashSet<MenuItemPrepCategory>();
            this.MenuItemTaxes = new HashSet<MenuItemTax>();
            this.PricingLevelJunctions = new HashSet<PricingLevelJunction>();
            this.QualifierMenuItemExclusions = new HashSet<QualifierMenuItemExclusion>();
            this.QualifierMenuItems = new HashSet<QualifierMenuItem>();
            this.SiteMenuItemLocationRoutes = new HashSet<SiteMenuItemLocationRoute>();
            this.AdjustmentReasons = new HashSet<AdjustmentReason>();
        }
        public System.Guid MenuItemId { get; set; }
        [Column(TypeName = "ntext")]
        [Required]
        public string Name { get; set; }
        [Column(TypeName = "ntext")]
        public string ButtonLabel { get; set; }
        [Column(TypeName = "ntext")]
        public string Description { get; set; }
        /// <summary>
        /// Both dates are nullable, and this class sets no relation between StartDate and EndDate.
        /// </summary>
        public Nullable<DateTime> StartDate { get; set; }
        public Nullable<DateTime> EndDate { get; set; }
        public bool IsBYO { get; set; }
        public bool IsRefillable { get; set; }
        public int DisplayOrder { get; set; }
        public bool AgeVerificationRequired { get; set; }
        public Nullable<int> ExternalCode { get; set; }
        public int NumberOfPlacements { get; set; }
        /// <summary>
        /// Non-nullable foreign key, so every item needs a sales category; SalesCategory is its
        /// navigation, while MenuItemTypeId below is optional.
        /// </summary>
        public System.Guid SalesCategoryId { get; set; }
        [Column(TypeName = "ntext")]
        public string PrepDescription { get; set; }
        public Nullable<int> PrepType { get; set; }
        public bool AllowSaveToFavorite { get; set; }
        public bool IsActive { get; set; }
        public Nullable<System.Guid> MenuItemTypeId { get; set; }
        /// <summary>
        /// Limited to 50 characters; StringLength checks only the length, not whether the text is a
        /// valid colour value.
        /// </summary>
        [StringLength(50)]
        public string BackgroundColor { get; set; }
        public bool IsTaxable { get; set; }
        public bool IsPrepared { get; set; }
        public bool PrintOnCheck { get; set; }
        /// <summary>
        /// RedemptionCount and NumberOfPlacements are plain ints with no range attribute, so
        /// negative values pass validation.
        /// </summary>
        public int RedemptionCount { get; set; }
        public bool AllowForWebOrdering { get; set; }
        /// <summary>
        /// Mapped to a numeric column; CoverCount below is also a decimal but has no Column
        /// attribute, so it gets the default decimal mapping.
        /// </summary>
        [Column(TypeName = "numeric")]
        public decimal TareWeight { get; set; }
        public bool IsSoldByWeight { get; set; }
        /// <summary>
        /// Barcode and ExternalTaxCodes have no length or type attributes, so they map with default
        /// string settings and accept null.
        /// </summary>
        public string Barcode { get; set; }
        public decimal CoverCount { get; set; }
        public bool IsSystemGenerated { get; set; }
        public string ExternalTaxCodes { get; set; }
        public virtual ICollection<Combo> Combos { get; set; }
        public virtual ICollection<MenuItemCategoryItem> MenuItemCategoryItems { get; set; }
        public virtual ICollection<MenuItemComponentCategoryRule> MenuItemComponentCategoryRules { get; set; }
        public virtual ICollection<MenuItemComponent> MenuItemComponents { get; set; }
        public virtual ICollection<MenuItemComponentServingOption> MenuItemComponentServingOptions { get; set; }
        public virtual ICollection<MenuItemMediaItem> MenuItemMediaItems { get; set; }
        public virtual ICollection<MenuItemPrepCategory> MenuItemPrepCategories { get; set; }
        public virtual MenuItemType MenuItemType { get; set; }
        public virtual SalesCategory SalesCategory { get; set; }
        public virtual ICollection<MenuItemTax> MenuItemTaxes { get; set; }
        public virtual ICollection<PricingLevelJunction> PricingLevelJunctions { get; set; }
        public virtual ICollection<QualifierMenuItemExclusion> QualifierMenuItemExclusions { get; set; }
        public virtual ICollection<QualifierMenuItem> QualifierMenuItems { get; set; }
        public virtual ICollection<SiteMenuItemLocationRoute> SiteMenuItemLocationRoutes { get; set; }
        public virtual ICollection<AdjustmentReason> AdjustmentReasons { get; set; }
    }
}
