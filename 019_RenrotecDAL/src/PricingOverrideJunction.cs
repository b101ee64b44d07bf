/*
 * Join entity, mapped to the PricingOverrideJunction table, that links a PricingOverride to a
 * menu, menu item, component, menu item component or serving option. Every link, PricingOverrideId
 * included, is a nullable Guid, so a row can carry any subset of them, unlike
 * PricingLevelJunction, where the level and the menu are required.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Renrotec.DAL
{
    [Table("PricingOverrideJunction")]
    public partial class PricingOverrideJunction
    {
        public System.Guid PricingOverrideJunctionId { get; set; }

        public System.Nullable<System.Guid> MenuId { get; set; }

        public System.Nullable<System.Guid> MenuItemId { get; set; }

        public System.Nullable<System.Guid> PricingOverrideId { get; set; }

        public System.Nullable<System.Guid> MenuItemComponentId { get; set; }

        public System.Nullable<System.Guid> MenuItemServingOptionId { get; set; }

        public System.Nullable<System.Guid> ComponentId { get; set; }

        public virtual Component Component { get; set; }

        public virtual MenuItemComponent MenuItemComponent { get; set; }

        public virtual MenuItemComponentServingOption MenuItemComponentServingOption { get; set; }

        public virtual MenuItem MenuItem { get; set; }

        public virtual Menu Menu { get; set; }

        public virtual PricingOverride PricingOverride { get; set; }
    }
}
