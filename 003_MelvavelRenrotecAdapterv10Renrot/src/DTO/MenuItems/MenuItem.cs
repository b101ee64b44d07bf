/*
 * Models a sellable menu item: labels, an optional date window, flags for ordering, tax,
 * preparation and staff rules, a cover count, a required sales category and an optional item type.
 * It links to components, serving options, pricing level junctions, category rules, related items,
 * categories, media and prep categories. The constructor creates seven of these collections empty;
 * RelatedMenuItems and MenuItemMediaItem are left null until assigned.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using Renrotec.Integration.Attributes;

using Melvavel.RenrotecAdapter_v_1_0.Renrotec.Integration.DTO.Pricing;

namespace Melvavel.RenrotecAdapter_v_1_0.Renrotec.Integration.DTO.MenuItems
{
    public class MenuItem
    {
        [Key]
        public Guid MenuItemId { get; set; }  //MenuItem_Id
        public string Name { get; set; }
        public string ButtonLabel { get; set; }
        public string Description { get; set; }
        /// <summary>
        /// Both nullable, so either end of the date window can be left open.
        /// </summary>
        public DateTime? StartDate { get; set; }
        public DateTime? EndDate { get; set; }
        public bool IsBYO { get; set; }
        public bool IsRefillable { get; set; }
        public int DisplayOrder { get; set; }
        public bool AgeVerificationRequired { get; set; }
        public int? ExternalCode { get; set; }
        public int NumberOfPlacements { get; set; }

        /// <summary>
        /// Not nullable, unlike MenuItemTypeId, so every item carries a sales category id, which is
        /// Guid.Empty if never set.
        /// </summary>
        public Guid SalesCategoryId { get; set; }
        public string PrepDescription { get; set; }
        public int? PrepType { get; set; }
        public bool AllowSaveToFavorite { get; set; }
        public bool IsActive { get; set; }
        public bool RequiresStaffToOrder { get; set; }
        public bool EnableSeatNumber { get; set; }
        public bool RestrictedPermissionRequired { get; set; }
        /// <summary>
        /// Decimal, so fractional counts such as 0.5 are kept exactly.
        /// </summary>
        public decimal CoverCount { get; set; }
        public Guid? MenuItemTypeId { get; set; }
        public bool GuestModificationCheckboxView { get; set; }
        public string BackgroundColor { get; set; }
        public bool IsTaxable { get; set; }
        public bool IsPrepared { get; set; }

        public SalesCategory SalesCategory { get; set; }
        public MenuItemType MenuItemType { get; set; }
        public ICollection<MenuItemComponentServingOption> MenuItemComponentServingOptions { get; set; }
        public ICollection<MenuItemComponent> MenuItemComponents { get; set; }
        public ICollection<PricingLevelJunction> PricingLevelJunctions { get; set; }
        public ICollection<MenuItemComponentCategoryRule> MenuItemComponentCategoryRules { get; set; }
        public ICollection<MenuItemRelatedMenuItem> RelatedMenuItems { get; set; }
        /// <summary>
        /// Each join name here matches the opposite collection: MenuItemCategoryItems on
        /// MenuItemCategory.MenuItems, MenuItemMediaItems on MediaItem.MenuItems,
        /// MenuItemPrepCategories on PrepCategory.MenuItems.
        /// </summary>
        [JoinTable("MenuItemCategoryItems")]
        public ICollection<MenuItemCategory> MenuCategories { get; set; }
        [JoinTable("MenuItemMediaItems")]
        public ICollection<MediaItem> MediaItems { get; set; }
        [JoinTable("MenuItemPrepCategories")]
        public ICollection<PrepCategory> PrepCategories { get; set; }

        public MenuItem()
        {
            MenuItemComponentServingOptions = new List<MenuItemComponentServingOption>();
            MenuItemComponents = new List<MenuItemComponent>();
            PricingLevelJunctions = new List<PricingLevelJunction>();
            MenuCategories = new List<MenuItemCategory>();
            MediaItems = new List<MediaItem>();
            PrepCategories = new List<PrepCategory>();
            MenuItemComponentCategoryRules = new List<MenuItemComponentCategoryRule>();
        }
        /// <summary>
        /// Declared after the constructor and not set there, so it is null on a new item.
        /// </summary>
        public List<MenuItemMediaItem> MenuItemMediaItem { get; set; }
    }
}
