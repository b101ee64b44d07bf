/*
 * Data record for a menu component. It holds the component's identity, category, media, text,
 * display and kitchen ordering and an active flag. It also holds arrays of serving options and
 * rules, plus pricing levels and overrides. It has no logic, so every value comes from whoever
 * fills it.
 */
using System;

namespace Renrotec.OrderManagement.Handlers.WebOrdering.Models.Menu.Structures
{
    public class Component
    {
        public ComponentCategory ComponentCategory { get; set; }
        public Guid ComponentId { get; set; }
        public ComponentCategoryMediaItems ComponentMediaItems { get; set; }
        public string Description { get; set; }
        public int DisplayOrder { get; set; }
        public bool IsActive { get; set; }
        public int KitchenDisplayOrder { get; set; }
        public MenuItemComponentServingOption[] MenuItemComponentServingOptions { get; set; }
        public string Name { get; set; }
        public Rule[] Rules { get; set; }
        public PricingLevels PricingLevels { get; set; }
        public PricingOverrides PricingOverrides { get; set; }
    }
}
