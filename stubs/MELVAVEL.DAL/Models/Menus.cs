// Stand-in for the MELVAVEL cloud back office: menus, their categories and items, components,
// serving options, prices and promotions.
using System;
using System.Collections.Generic;
using System.Linq;
using MELVAVEL.DAL.Models.Media;
using MELVAVEL.DAL.Models.MenuItems;

namespace MELVAVEL.DAL.Models
{
    public class Menu
    {
        public Guid MenuId { get; set; }
        public Guid AccountId { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public int DisplayOrder { get; set; }
        public int? ExternalCode { get; set; }
        public ICollection<MenuMenuCategory> MenuMenuCategories { get; set; } = new List<MenuMenuCategory>();
        public ICollection<MenuMediaItem> MenuMediaItems { get; set; } = new List<MenuMediaItem>();
        public ICollection<PricingOverrideJunction> PricingOverrideJunctions { get; set; } = new List<PricingOverrideJunction>();
    }

    public class MenuMenuCategory
    {
        public Guid MenuMenuCategoryId { get; set; }
        public Guid MenuId { get; set; }
        public Guid MenuItemCategoryId { get; set; }
        public bool IsFeatured { get; set; }
        public MenuItemCategory MenuItemCategory { get; set; }
    }

    public class MenuItemCategory
    {
        public Guid MenuItemCategoryId { get; set; }
        public Guid AccountId { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public int? DisplayOrder { get; set; }
        public int? ExternalCode { get; set; }
        public Guid? MenuItemCategoryTagId { get; set; }
        public MenuItemCategoryTag MenuItemCategoryTag { get; set; }
        public ICollection<MenuItemCategoryItem> MenuItemCategoryItems { get; set; } = new List<MenuItemCategoryItem>();
        public ICollection<MenuItemCategoryMediaItem> MenuItemCategoryMediaItems { get; set; } = new List<MenuItemCategoryMediaItem>();

        /// <summary>The items of the category, in the order of its MenuItemCategoryItems.</summary>
        public ICollection<MenuItem> MenuItems
        {
            get { return MenuItemCategoryItems.OrderBy(i => i.DisplayOrder).Select(i => i.MenuItem).ToList(); }
        }
    }

    public class MenuItemCategoryItem
    {
        public Guid MenuItemCategoryItemId { get; set; }
        public Guid? MenuItemCategoryId { get; set; }
        public Guid? MenuItemId { get; set; }
        public int? DisplayOrder { get; set; }
        public MenuItem MenuItem { get; set; }
    }

    public class MenuItemCategoryTag
    {
        public Guid MenuItemCategoryTagId { get; set; }
        public string Name { get; set; }
    }

    public class MenuItemCategoryAdjustmentReasonInclusion
    {
        public Guid MenuItemCategoryId { get; set; }
        public Guid AdjustmentReasonId { get; set; }
        public MenuItemCategory MenuItemCategory { get; set; }
    }

    public class MenuItem
    {
        public Guid MenuItemId { get; set; }
        public Guid AccountId { get; set; }
        public string Name { get; set; }
        public string ButtonLabel { get; set; }
        public string Description { get; set; }
        public DateTime? StartDate { get; set; }
        public DateTime? EndDate { get; set; }
        public bool IsBYO { get; set; }
        public bool IsRefillable { get; set; }
        public int DisplayOrder { get; set; }
        public bool AgeVerificationRequired { get; set; }
        public int? ExternalCode { get; set; }
        public int NumberOfPlacements { get; set; }
        public string PrepDescription { get; set; }
        public int? PrepType { get; set; }
        public bool AllowSaveToFavorite { get; set; }
        public bool IsActive { get; set; }
        public string BackgroundColor { get; set; }
        public bool IsTaxable { get; set; }
        public bool IsPrepared { get; set; }
        public bool AllowTakeAway { get; set; }
        public bool UseAutoWalkthrough { get; set; }
        public decimal? RefillPrice { get; set; }
        public bool IsFeatured { get; set; }
        public bool PrintOnCheck { get; set; }
        public int? RedemptionCount { get; set; }
        public bool AllowForWebOrdering { get; set; }
        public bool RequiresStaffToOrder { get; set; }
        public bool EnableSeatNumber { get; set; }
        public bool RestrictedPermissionRequired { get; set; }
        public string Barcode { get; set; }
        public bool IsAccommodation { get; set; }
        public Guid? ConvenienceCenterCategoryId { get; set; }
        public Guid? MenuItemTypeId { get; set; }
        public MenuItemType MenuItemType { get; set; }
        public MenuItemType SubMenuItemType { get; set; }
        public ICollection<Combo> Combo { get; set; } = new List<Combo>();
        public ICollection<MenuItemCategory> Category { get; set; } = new List<MenuItemCategory>();
        public ICollection<PrepCategory> PrepCategories { get; set; } = new List<PrepCategory>();
        public ICollection<MenuItemPrepCategory> MenuItemPrepCategories { get; set; } = new List<MenuItemPrepCategory>();
        public ICollection<MenuItemMediaItem> MenuItemMediaItems { get; set; } = new List<MenuItemMediaItem>();
        public ICollection<MenuItemComponent> MenuItemComponents { get; set; } = new List<MenuItemComponent>();
        public ICollection<MenuItemComponentServingOption> MenuItemComponentServingOptions { get; set; } = new List<MenuItemComponentServingOption>();
        public ICollection<MenuItemComponentCategoryRule> MenuItemComponentCategoryRules { get; set; } = new List<MenuItemComponentCategoryRule>();
        public ICollection<PricingLevelJunction> PricingLevelJunctions { get; set; } = new List<PricingLevelJunction>();
        public ICollection<PricingOverrideJunction> PricingOverrideJunctions { get; set; } = new List<PricingOverrideJunction>();
        public ICollection<MenuItemRelatedMenuItem> RelatedMenuItems { get; set; } = new List<MenuItemRelatedMenuItem>();
        public ICollection<ConvenienceCenterCategoryMenuItem> ConvenienceCenterCategoryMenuItems { get; set; } = new List<ConvenienceCenterCategoryMenuItem>();
    }

    public class MenuItemType
    {
        public Guid MenuItemTypeId { get; set; }
        public string Name { get; set; }
        public int? ExternalCode { get; set; }
    }

    public enum AssociatedRelatedMenuItemType : short
    {
        Relation = 1,
        Trigger = 2
    }

    public class AssociatedRelatedMenuItem
    {
        public short Type { get; set; }
    }

    public class RelatedMenuItemCriteria
    {
        public bool IsActive { get; set; }
        public bool IsSet { get; set; }
    }

    public class MenuItemRelatedMenuItem
    {
        public Guid AssociatedMenuItemId { get; set; }
        public Guid RelatedMenuItemId { get; set; }
        public bool IsActive { get; set; }
        public MenuItem AssociatedMenuItem { get; set; }
        public MenuItem RelatedMenuItem { get; set; }
        public AssociatedRelatedMenuItem Associated_RelatedMenuItem { get; set; }
        public RelatedMenuItemCriteria Criteria { get; set; }
    }

    public class MenuItemSchedulePriceChange
    {
        public Guid MenuItemId { get; set; }
        public Guid? SiteId { get; set; }
        public double PriceChange { get; set; }
        public DateTimeOffset EffectiveDate { get; set; }
        public DateTimeOffset ExpirationDate { get; set; }
    }

    public class PrepCategory
    {
        public Guid PrepCategoryId { get; set; }
        public string Name { get; set; }
        public Guid CourseId { get; set; }
        public Course Course { get; set; }
    }

    public class MenuItemPrepCategory
    {
        public Guid MenuItemId { get; set; }
        public PrepCategory PrepCategory { get; set; }
    }

    public class Course
    {
        public Guid CourseId { get; set; }
        public string Name { get; set; }
    }

    public class SalesCategory
    {
        public Guid SalesCategoryId { get; set; }
        public string Name { get; set; }
    }

    public class Component
    {
        public Guid ComponentId { get; set; }
        public Guid AccountId { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public int DisplayOrder { get; set; }
        public int? ExternalCode { get; set; }
        public bool IsActive { get; set; }
        public ComponentCategory ComponentCategory { get; set; }
        public ICollection<ComponentMediaItem> ComponentMediaItems { get; set; } = new List<ComponentMediaItem>();
        public ICollection<MenuItemComponentServingOption> MenuItemComponentServingOptions { get; set; } = new List<MenuItemComponentServingOption>();
        public ICollection<MenuItemComponentCategoryRule> MenuItemComponentCategoryRules { get; set; } = new List<MenuItemComponentCategoryRule>();
        public ICollection<PricingLevelJunction> PricingLevelJunctions { get; set; } = new List<PricingLevelJunction>();
        public ICollection<PricingOverrideJunction> PricingOverrideJunctions { get; set; } = new List<PricingOverrideJunction>();
    }

    public class ComponentCategory
    {
        public Guid ComponentCategoryId { get; set; }
        public Guid AccountId { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public int DisplayOrder { get; set; }
        public bool? IsSplittable { get; set; }
        public int? NumberOfPlacements { get; set; }
        public ComponentCategoryTag ComponentCategoryTag { get; set; }
        public ICollection<ComponentCategoryMediaItem> ComponentCategoryMediaItems { get; set; } = new List<ComponentCategoryMediaItem>();
    }

    public class ComponentCategoryTag
    {
        public Guid ComponentCategoryTagId { get; set; }
        public string Name { get; set; }
    }

    public class MenuItemComponent
    {
        public Guid MenuItemComponentId { get; set; }
        public Guid MenuItemId { get; set; }
        public Guid ComponentId { get; set; }
        public Guid? SiteId { get; set; }
        public bool IsActive { get; set; }
        public bool IsDefault { get; set; }
        public Component Component { get; set; }
    }

    public class MenuItemComponentServingOption
    {
        public Guid MenuItemComponentServingOptionId { get; set; }
        public Guid? MenuItemId { get; set; }
        public Guid? ComponentId { get; set; }
        public Guid ServingOptionId { get; set; }
        public Guid? SiteId { get; set; }
        public bool IsActive { get; set; }
        public bool IsDefault { get; set; }
        public ServingOption ServingOption { get; set; }
        public MenuItem MenuItem { get; set; }
        public Component Component { get; set; }
        public PricingLevelJunction PricingLevelJunction { get; set; }
        public ICollection<PricingOverrideJunction> PricingOverrideJunctions { get; set; } = new List<PricingOverrideJunction>();
    }

    public class MenuItemComponentCategoryRule
    {
        public Guid ComponentCategoryId { get; set; }
        public Rule Rule { get; set; }
        public MenuItem MenuItem { get; set; }
        public ComponentCategory ComponentCategory { get; set; }
    }

    public class Rule
    {
        public Guid RuleId { get; set; }
        public string Name { get; set; }
    }

    public class ServingOption
    {
        public Guid ServingOptionId { get; set; }
        public string Name { get; set; }
        public double? ChangeMenuItemTotalPriceByPct { get; set; }
        public ServingOptionCategory ServingOptionCategory { get; set; }
    }

    public class ServingOptionCategory
    {
        public Guid ServingOptionCategoryId { get; set; }
        public string Name { get; set; }
        public ServingOptionCategoryTag ServingOptionCategoryTag { get; set; }
    }

    public class ServingOptionCategoryTag
    {
        public Guid ServingOptionCategoryTagId { get; set; }
        public string Name { get; set; }
    }

    public class PricingLevel
    {
        public Guid PricingLevelId { get; set; }
        public short Layer { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public double Price { get; set; }
    }

    public class PricingLevelJunction
    {
        public Guid PricingLevelJunctionId { get; set; }
        public Guid MenuId { get; set; }
        public Guid? MenuItemId { get; set; }
        public Guid? ComponentId { get; set; }
        public Guid? MenuItemComponentId { get; set; }
        public Guid? MenuItemComponentServingOptionId { get; set; }
        public Guid PricingLevelId { get; set; }
        public PricingLevel PricingLevel { get; set; }
    }

    public class PricingOverride
    {
        public Guid PricingOverrideId { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public double? PercentAdjustment { get; set; }
        public double? DollarAmountAdjustment { get; set; }
        public double? FixedPrice { get; set; }
        public bool IsActive { get; set; }
    }

    public class PricingOverrideJunction
    {
        public Guid PricingOverrideJunctionId { get; set; }
        public Guid? SiteId { get; set; }
        public Guid? MenuId { get; set; }
        public Guid? MenuItemId { get; set; }
        public Guid? MenuItemComponentId { get; set; }
        public Guid? MenuItemServingOptionId { get; set; }
        public Guid? ComponentId { get; set; }
        public Guid? PricingOverrideId { get; set; }
        public bool IsActive { get; set; }
        public PricingOverride PricingOverride { get; set; }
        public MenuItemComponentServingOption MenuItemComponentServingOption { get; set; }
    }

    public class TaxCategory
    {
        public Guid TaxCategoryId { get; set; }
    }

    public class TaxRate
    {
        public Guid TaxRateId { get; set; }
    }

    public class Combo
    {
        public Guid ComboId { get; set; }
        public Guid MenuItemId { get; set; }
        public bool ApplyAsMenuItemDiscounts { get; set; }
        public bool IsWalkThroughComboEnabled { get; set; }
        public MenuItem MenuItem { get; set; }
        public ICollection<ComboQualifier> ComboQualifiers { get; set; } = new List<ComboQualifier>();
    }

    public class ComboQualifier
    {
        public Guid QualifierId { get; set; }
        public int DisplayOrder { get; set; }
        public bool? IsForQualificationOnly { get; set; }
        public Combo Combo { get; set; }
        public Qualifier Qualifier { get; set; }
    }

    public class Qualifier
    {
        public Guid QualifierId { get; set; }
        public string Name { get; set; }
        public ICollection<ComboQualifier> ComboQualifiers { get; set; } = new List<ComboQualifier>();
        public ICollection<QualifierMenuItem> QualifierMenuItems { get; set; } = new List<QualifierMenuItem>();
        public ICollection<QualifierMenuItemCategory> QualifierMenuItemCategories { get; set; } = new List<QualifierMenuItemCategory>();
        public ICollection<QualifierMenuItemCategory> QualifierMenuItemCategoryExclusions { get; set; } = new List<QualifierMenuItemCategory>();
        public ICollection<QualifierMenuItem> QualifierMenuItemExclusions { get; set; } = new List<QualifierMenuItem>();
        public ICollection<QualifierArea> QualifierAreas { get; set; } = new List<QualifierArea>();
    }

    public class QualifierMenuItem
    {
        public Guid QualifierId { get; set; }
        public Guid MenuItemId { get; set; }
        public bool? IsDefault { get; set; }
    }

    public class QualifierMenuItemCategory
    {
        public MenuItemCategory MenuItemCategory { get; set; }
    }

    public class QualifierArea
    {
        public Guid AreaId { get; set; }
    }

    public class ConvenienceCenterCategory
    {
        public Guid ConvenienceCenterCategoryId { get; set; }
        public Guid AccountId { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public int DisplayOrder { get; set; }
        public bool IsActive { get; set; }
        public ICollection<ConvenienceCenterCategoryMenuItem> ConvenienceCenterCategoryMenuItems { get; set; } = new List<ConvenienceCenterCategoryMenuItem>();
    }

    public class ConvenienceCenterCategoryMenuItem
    {
        public Guid ConvenienceCenterCategoryId { get; set; }
        public Guid MenuItemId { get; set; }
        public MenuItem MenuItem { get; set; }
        public ConvenienceCenterCategory ConvenienceCenterCategory { get; set; }
    }

    public class Program
    {
        public Guid ProgramId { get; set; }
        public Guid AccountId { get; set; }
        public Guid? SiteId { get; set; }
        public Guid? AdjustmentReasonId { get; set; }
        public string Name { get; set; }
    }

    public class AdjustmentReason
    {
        public Guid AdjustmentReasonId { get; set; }
        public string Name { get; set; }
    }

    public class AdjustmentType
    {
        public Guid AdjustmentTypeId { get; set; }
    }

    public enum PromoDisplayEventTypeEnum
    {
        MenuItemTrigger = 3
    }

    public class PromoItem
    {
        public Guid PromoItemId { get; set; }
        public Guid AccountId { get; set; }
        public string Name { get; set; }
        public DateTime? StartDate { get; set; }
        public DateTime? EndDate { get; set; }
        public DateTime StartTime { get; set; }
        public DateTime EndTime { get; set; }
        public Guid? MediaId { get; set; }
        public Guid? MenuItemId { get; set; }
        public Guid? MenuItemCategoryId { get; set; }
        public PromoType PromoType { get; set; }
        public PromoDisplayEventType PromoDisplayEventType { get; set; }
        public ICollection<PromoMediaItem> PromoMediaItems { get; set; } = new List<PromoMediaItem>();
    }

    public class PromoType
    {
        public int EnumValue { get; set; }
    }

    public class PromoDisplayEventType
    {
        public int EnumValue { get; set; }
    }

    public class PromoMenuItemTrigger
    {
        public Guid PromoItemId { get; set; }
        public Guid MenuItemId { get; set; }
    }

    public class MediaItem
    {
        public Guid MediaItemId { get; set; }
        public Guid MediaId { get; set; }
        public string Name { get; set; }
        public MediaType MediaType { get; set; }
    }

    public class MediaType
    {
        public Guid MediaTypeId { get; set; }
    }

    public class MediaDisplayType
    {
        public string Name { get; set; }
    }

    public class MenuMediaItem
    {
        public int DisplayOrder { get; set; }
        public MediaItem MediaItem { get; set; }
        public MediaItemPresentationType MediaItemPresentationType { get; set; }
    }

    public class MenuItemCategoryMediaItem
    {
        public int DisplayOrder { get; set; }
        public MediaItem MediaItem { get; set; }
        public MediaItemPresentationType MediaItemPresentationType { get; set; }
    }

    public class MenuItemMediaItem
    {
        public int DisplayOrder { get; set; }
        public MediaItem MediaItem { get; set; }
        public MediaItemPresentationType MediaItemPresentationType { get; set; }
    }

    public class ComponentMediaItem
    {
        public int DisplayOrder { get; set; }
        public MediaItem MediaItem { get; set; }
        public MediaItemPresentationType MediaItemPresentationType { get; set; }
    }

    public class ComponentCategoryMediaItem
    {
        public int DisplayOrder { get; set; }
        public MediaItem MediaItem { get; set; }
        public MediaItemPresentationType MediaItemPresentationType { get; set; }
    }

    public class PromoMediaItem
    {
        public MediaItem MediaItem { get; set; }
        public MediaItemPresentationType MediaItemPresentationType { get; set; }
    }
}

namespace MELVAVEL.DAL.Models.MenuItems
{
    /// <summary>A site's own values for an account's menu item; a null keeps the item's value.</summary>
    public class MenuItemOverride
    {
        public Guid MenuItemId { get; set; }
        public Guid SiteId { get; set; }
        public MELVAVEL.DAL.Models.MenuItem MenuItem { get; set; }
        public string Name { get; set; }
        public string ButtonLabel { get; set; }
        public string Description { get; set; }
        public DateTime? StartDate { get; set; }
        public DateTime? EndDate { get; set; }
        public bool? IsBYO { get; set; }
        public bool? IsRefillable { get; set; }
        public int? DisplayOrder { get; set; }
        public bool? AgeVerificationRequired { get; set; }
        public int? ExternalCode { get; set; }
        public int? NumberOfPlacements { get; set; }
        public string PrepDescription { get; set; }
        public int? PrepType { get; set; }
        public bool? AllowSaveToFavorite { get; set; }
        public bool? IsActive { get; set; }
        public string BackgroundColor { get; set; }
        public bool? IsTaxable { get; set; }
        public bool? IsPrepared { get; set; }
        public bool? AllowTakeAway { get; set; }
        public bool? UseAutoWalkthrough { get; set; }
        public decimal? RefillPrice { get; set; }
        public bool? IsFeatured { get; set; }
        public bool? PrintOnCheck { get; set; }
        public Guid? ConvenienceCenterCategoryId { get; set; }
        public int? RedemptionCount { get; set; }
        public bool? AllowForWebOrdering { get; set; }
        public bool? RequiresStaffToOrder { get; set; }
        public bool? EnableSeatNumber { get; set; }
        public bool? RestrictedPermissionRequired { get; set; }
        public string Barcode { get; set; }
    }

    public class AdjustmentMenuItemExclusion
    {
        public Guid MenuItemId { get; set; }
        public Guid AdjustmentReasonId { get; set; }
        public MELVAVEL.DAL.Models.MenuItem MenuItem { get; set; }
    }
}

namespace MELVAVEL.DAL.Models.Media
{
    public class MediaItemPresentationType
    {
        public MELVAVEL.DAL.Models.MediaDisplayType MediaDisplayType { get; set; }
    }

    public class MediaShowItem
    {
        public Guid MediaShowItemId { get; set; }
        public string Name { get; set; }
    }
}
