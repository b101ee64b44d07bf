/*
 * A sellable menu item with flags for sale and display, its components and serving options, and
 * prices held in pricing levels with overrides. Related ids come in mixed types: Guid arrays for
 * exclusions and related items, string arrays for combo qualifiers and promo triggers, so
 * comparing them across lists needs conversion.
 */
using System;

namespace Renrotec.OrderManagement.Handlers.WebOrdering.Models.Menu.Structures
{
    public class MenuItem
    {
        public Guid[] AdjustmentExclusions { get; set; }
        public bool AgeVerificationRequired { get; set; }
        public bool AllowSaveToFavorite { get; set; }
        public bool AllowTakeAway { get; set; }
        public string BackgroundColor { get; set; }
        public string Barcode { get; set; }
        public string[] ComboQualifierIds { get; set; }
        public Component[] Components { get; set; }
        public Guid CourseId { get; set; }
        public string Description { get; set; }
        public int DisplayOrder { get; set; }
        public bool EnableSeatNumber { get; set; }
        public bool HideItemCustomizationOnAdd { get; set; }
        public bool IsActive { get; set; }
        public bool IsBYO { get; set; }
        public bool IsFeatured { get; set; }
        public bool IsPrepared { get; set; }
        public bool IsRefillable { get; set; }
        public bool IsSoldByWeight { get; set; }
        public bool IsTaxable { get; set; }
        public MenuItemComponentServingOption[] MenuItemComponentServingOptions { get; set; }
        public Guid MenuItemId { get; set; }
        public MenuItemMediaItems MenuItemMediaItems { get; set; }
        public Guid MenuItemTypeId { get; set; }
        public string Name { get; set; }
        public int NumberOfPlacements { get; set; }
        public PricingLevels PricingLevels { get; set; }
        /// <summary>
        /// Non-nullable decimal, so an unset refill price is 0.
        /// </summary>
        public decimal RefillPrice { get; set; }
        public Guid[] RelatedMenuItems { get; set; }
        public bool RequiresStaffToOrder { get; set; }
        /// <summary>
        /// Nullable float, so null means no tare weight while 0 is an explicit zero.
        /// </summary>
        public float? TareWeight { get; set; }
        public string[] TriggerPromoIds { get; set; }
        /// <summary>
        /// Raw int type code, kept apart from the MenuItemTypeId Guid.
        /// </summary>
        public int Type { get; set; }
        public bool UseAutoWalkthrough { get; set; }
        /// <summary>
        /// Overrides also appear per serving option through MenuItemComponentServingOptions.
        /// </summary>
        public PricingOverrides PricingOverrides { get; set; }
    }
}
