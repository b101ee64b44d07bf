/*
 * Ties a serving option to an item component, holding both the option object and its Guid.
 */
using System;

namespace Renrotec.OrderManagement.Handlers.WebOrdering.Models.Menu.Structures
{
    public class MenuItemComponentServingOption
    {
        public bool IsDefault { get; set; }
        public ServingOption ServingOption { get; set; }
        public PricingOverride[] PricingOverrides { get; set; }
        public Guid ServingOptionId { get; set; }
    }
}
