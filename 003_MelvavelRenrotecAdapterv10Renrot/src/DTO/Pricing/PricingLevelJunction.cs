/*
 * Links a pricing level to a menu and, through optional keys, to a menu item, component, serving
 * option or tax category; each key has a matching navigation property.
 */
namespace Melvavel.RenrotecAdapter_v_1_0.Renrotec.Integration.DTO.Pricing
{
    using System;

    using DTO.MenuItems;

    public class PricingLevelJunction
    {
        public Guid PricingLevelJunctionId { get; set; }
        /// <summary>
        /// The nullable keys let a row target only some menu objects, while MenuId and
        /// PricingLevelId are non-nullable, so every row carries them.
        /// </summary>
        public Guid? MenuItemComponentId { get; set; }
        public Guid? MenuItemComponentServingOptionId { get; set; }
        public Guid? MenuItemId { get; set; }
        public Guid MenuId { get; set; }
        public Guid PricingLevelId { get; set; }
        public Guid? TaxCategoryId { get; set; }
        public Guid? ComponentId { get; set; }
        /// <summary>
        /// These navigation properties are not virtual, unlike those in AdjustmentReason and
        /// PricingOverride.
        /// </summary>
        public Melvavel.RenrotecAdapter_v_1_0.Renrotec.Integration.DTO.MenuItems.Component Component { get; set; }
        public Melvavel.RenrotecAdapter_v_1_0.Renrotec.Integration.DTO.MenuItems.Menu Menu { get; set; }
        public TaxCategory TaxCategory { get; set; }
        public PricingLevel PricingLevel { get; set; }
        public Melvavel.RenrotecAdapter_v_1_0.Renrotec.Integration.DTO.MenuItems.MenuItemComponent MenuItemComponent { get; set; }
        public Melvavel.RenrotecAdapter_v_1_0.Renrotec.Integration.DTO.MenuItems.MenuItem MenuItem { get; set; }
        public Melvavel.RenrotecAdapter_v_1_0.Renrotec.Integration.DTO.MenuItems.MenuItemComponentServingOption MenuItemComponentServingOption { get; set; }

    }
}
