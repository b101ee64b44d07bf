/*
 * A serving option with its category, display settings, its own pricing levels and overrides, and
 * a percent change to the item total.
 */
using System;

namespace Renrotec.OrderManagement.Handlers.WebOrdering.Models.Menu.Structures
{
    public class ServingOption
    {
        public bool IsDefault { get; set; }
        public Guid ServingOptionId { get; set; }
        public PricingOverride[] PricingOverrides { get; set; }
        public PricingLevel[] PricingLevels { get; set; }
        /// <summary>
        /// Float percent, so a value such as 12.5 fits.
        /// </summary>
        public float ChangeMenuItemTotalPriceByPct { get; set; }
        public string Description { get; set; }
        public int DisplayOrder { get; set; }
        public bool IsActive { get; set; }
        public string Name { get; set; }
        public ServingOptionCategory ServingOptionCategory { get; set; }
    }
}
