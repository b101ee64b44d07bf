/*
 * Attaches a pricing override to a menu, menu item, component, menu item component or serving
 * option. Every id is nullable.
 */
using System;

namespace TorveTec.Infrastructure.Storage.Renrotec.Entities.Pricing
{
    public class PricingOverrideJunction : Entity
    {
        public Guid PricingOverrideJunctionId { get; set; }
        public Guid? MenuId { get; set; }
        public Guid? MenuItemId { get; set; }
        public Guid? PricingOverrideId { get; set; }
        public Guid? MenuItemComponentId { get; set; }
        public Guid? MenuItemServingOptionId { get; set; }
        public Guid? ComponentId { get; set; }

        /// <summary>
        /// Virtual navigation to the override identified by PricingOverrideId.
        /// </summary>
        public virtual PricingOverride PricingOverride { get; set; }
    }
}
