/*
 * Serializable contracts for menu items in full and collapsed form. MenuItems wraps a list of
 * MenuItem. Each MenuItem carries display, pricing, tax, weight, combo and scheduling data plus
 * lists of related ids, components and serving options. CollapsedMenuItem keeps the id and
 * external code plus serving options, pricing overrides and components, and these three are left
 * out of the output when null. CollapsedOrderedMenuItem adds a display order, and
 * CollapsedMenuItemContainer wraps one. MenuItemCategories wraps a category list the same way
 * MenuItems does.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Melvavel.RenrotecAdapter_v_1_0.Renrotec.Integration.DTO.MenuCache.Composite
{
   [DataContract]
    [Serializable]
    public class MenuItems : ICompositeEntity<MenuItem>
    {
        public MenuItems()
        {
            MenuItem = new List<MenuItem>();
        }

        /// <summary>
        /// Replaces the list with the caller's reference. No copy is made, and null is stored as
        /// null.
        /// </summary>
        public void SetList(System.Collections.Generic.List<MenuItem> list)
        {
            this.MenuItem = list;
        }

        [DataMember]
        public System.Collections.Generic.List<MenuItem> MenuItem { get; set; }
    }


   [DataContract]
    [Serializable]
    public class MenuItem
    {
        /// <summary>
        /// Only three lists are created here. Components, RelatedMenuItems, AdjustmentExclusions
        /// and the other list members start null. DataContractSerializer does not call this
        /// constructor, so even these three are null after reading data that lacks them.
        /// </summary>
        public MenuItem()
        {
            ComboQualifierIds = new List<Guid>();
            DefaultComboQualifierMenuItemIds = new List<DefaultComboQualifierMenuItemTuple>();

            MenuItemSchedulePriceChanges = new List<MenuItemSchedulePriceChangeTuple>();
        }


       [DataMember]
       public string Barcode { get; set; }
       [DataMember]
       public int Type { get; set; }
       [DataMember]
       public System.Guid MenuItemId { get; set; }
       [DataMember]
       public string Name { get; set; }
       [DataMember]
       public string ButtonLabel { get; set; }
       [DataMember]
       public string Description { get; set; }
       [DataMember]
       public int? ExternalCode { get; set; }
        /// <summary>
        /// StartDate and EndDate are nullable, so a menu item's date range can be open at either
        /// end. DayPart's dates, by contrast, are plain DateTime values.
        /// </summary>
        [DataMember]
       public System.DateTime? StartDate { get; set; }
       [DataMember]
       public System.DateTime? EndDate { get; set; }
       [DataMember]
       public bool IsBYO { get; set; }
       [DataMember]
       public bool IsRefillable { get; set; }
       /// <summary>
       /// A non-nullable decimal, so it reads 0 rather than absent when no refill price was given.
       /// </summary>
       [DataMember]
       public decimal RefillPrice { get; set; }
       [DataMember]
       public bool IsFeatured { get; set; }
       [DataMember]
       public int DisplayOrder { get; set; }
       [DataMember]
       public bool AgeVerificationRequired { get; set; }
       [DataMember]
       public int NumberOfPlacements { get; set; }
       [DataMember]
       public bool AllowSaveToFavorite { get; set; }
       [DataMember]
       public bool AllowTakeAway { get; set; }
       [DataMember]
       public bool IsActive { get; set; }
       [DataMember]
       public Guid? MenuItemTypeId { get; set; }
       [DataMember]
       public string BackgroundColor { get; set; }
       [DataMember]
       public bool UseAutoWalkthrough { get; set; }
       [DataMember]
       public bool IsTaxable { get; set; }
       [DataMember]
       public bool IsPrepared { get; set; }
       [DataMember]
       public System.Guid CourseId { get; set; }
       [DataMember]
       public bool IsSoldByWeight { get; set; }
       /// <summary>
       /// Nullable, so the tare weight can be absent. Nothing in this class ties it to
       /// IsSoldByWeight.
       /// </summary>
       [DataMember]
       public decimal? TareWeight { get; set; }
       [DataMember]
       public bool HideItemCustomizationOnAdd { get; set; }
       [DataMember]
       public bool RequiresStaffToOrder { get; set; }
       [DataMember]
       public bool RestrictedPermissionRequired { get; set; }
       [DataMember]
       public bool GuestModificationCheckboxView { get; set; }
       /// <summary>
       /// Declared as a decimal, so fractional cover counts can be stored.
       /// </summary>
       [DataMember]
       public decimal CoverCount { get; set; }

        [DataMember]
       public MenuItemMediaItems MenuItemMediaItems { get; set; }
        [DataMember]
        public CollapsedPricingLevels PricingLevels { get; set; }
        [DataMember]
        public List<CollapsedComponent> Components { get; set; }
        [DataMember]
        public List<MenuItemComponentServingOption> MenuItemComponentServingOptions { get; set; }
        [DataMember]
        public List<Guid> RelatedMenuItems { get; set; }
        [DataMember]
        public List<Guid> AdjustmentExclusions { get; set; }
        [DataMember]
        public List<Guid> MenuItemAdjustmentTypeIds { get; set; }
        [DataMember]
        public List<Pricing.PricingOverrideJunction> PricingOverrideJunctions { get; set; }
        [DataMember]
        public List<Guid> TriggerPromoIds { get; set; }
        [DataMember]
        public bool EnableSeatNumber { get; set; }
        [DataMember]
        public List<Guid> ComboQualifierIds { get; set; }
        [DataMember]
        public bool ApplyAsMenuItemDiscounts { get; set; }
        [DataMember]
        public bool IsWalkThroughComboEnabled { get; set; }
        /// <summary>
        /// Each tuple pairs a qualifier id with a menu item id.
        /// </summary>
        [DataMember]
        public List<DefaultComboQualifierMenuItemTuple> DefaultComboQualifierMenuItemIds { get; set; }
        /// <summary>
        /// Each entry holds a price change as a double, with effective and expiration times as
        /// DateTimeOffset so each time keeps its UTC offset.
        /// </summary>
        [DataMember]
        public List<MenuItemSchedulePriceChangeTuple> MenuItemSchedulePriceChanges { get; set; }

        /// <summary>
        /// Has no DataMember attribute, so data contract serialization neither writes nor reads it.
        /// Only LinkToDataJson goes over the wire.
        /// </summary>
        public string LinkToData { get; set; }
        [DataMember]
        public CollapsedLinkToData LinkToDataJson { get; set; }
    }

    [DataContract]
    [Serializable]
    public class MenuItemSchedulePriceChangeTuple
    {
        [DataMember]
        public Guid MenuItemId { get; set; }
        [DataMember]
        public double PriceChange { get; set; }
        [DataMember]
        public DateTimeOffset EffectiveDate { get; set; }
        [DataMember]
        public DateTimeOffset ExpirationDate { get; set; }
    }

    [DataContract]
    [Serializable]
    public class DefaultComboQualifierMenuItemTuple
    {
        [DataMember]
        public Guid QualifierId { get; set; }
        [DataMember]
        public Guid MenuItemId { get; set; }
    }

    [DataContract]
    [Serializable]
    public class CollapsedMenuItem
    {
        [DataMember]
        public System.Guid MenuItemId { get; set; }
        [DataMember]
        public int? ExternalCode { get; set; }
        /// <summary>
        /// EmitDefaultValue = false leaves this member out of the output when it is null, and
        /// IsRequired = false lets input omit it, leaving it null. The same holds for the two
        /// members below.
        /// </summary>
        [DataMember(EmitDefaultValue = false, IsRequired = false)]
        public List<CollapsedServingOption> MenuItemComponentServingOptions { get; set; }
        [DataMember(EmitDefaultValue = false, IsRequired = false)]
        public CollapsedPricingOverrides PricingOverrides { get; set; }
        [DataMember(EmitDefaultValue = false, IsRequired = false)]
        public List<CollapsedComponent> Components { get; set; }
    }

    /// <summary>
    /// Inherits MenuItemId, ExternalCode and the three optional members. DisplayOrder has no
    /// EmitDefaultValue setting, so it is always written, 0 included.
    /// </summary>
    [DataContract]
    [Serializable]
    public class CollapsedOrderedMenuItem : CollapsedMenuItem
    {
        [DataMember]
        public int DisplayOrder { get; set; }

    }

    [DataContract]
    [Serializable]
    public class CollapsedMenuItemContainer
    {
        [DataMember]
        public CollapsedOrderedMenuItem MenuItem { get; set; }
    }

    [DataContract]
    [Serializable]
    public class CollapsedLinkToData
    {
        /// <summary>
        /// LinkToType is a plain int, while MenuItemCategoryId is nullable, so a link can carry no
        /// category.
        /// </summary>
        [DataMember]
        public int LinkToType { get; set; }
        [DataMember]
        public Guid? MenuItemCategoryId { get; set; }
    }


   [DataContract]
    [Serializable]
    public class MenuItemCategories : ICompositeEntity<MenuItemCategory>
    {
        /// <summary>
        /// Same shape as MenuItems: the list starts empty for new instances, and SetList swaps in
        /// the caller's reference without copying.
        /// </summary>
        public MenuItemCategories()
        {
            MenuItemCategory = new List<MenuItemCategory>();
        }

        public void SetList(System.Collections.Generic.List<MenuItemCategory> list)
        {
            this.MenuItemCategory = list;
        }

        [DataMember]
        public System.Collections.Generic.List<MenuItemCategory> MenuItemCategory { get; set; }
    }
}
