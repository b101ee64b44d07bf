/*
 * Groups menu definitions into wrapper objects; System.Collections.Generic is needed only for the
 * KeyValuePair arrays.
 */
using System.Collections.Generic;

namespace Renrotec.OrderManagement.Handlers.WebOrdering.Models.Menu.Structures
{
    /// <summary>
    /// Smaller set of menu data than RenrotecDataDefinitions, with order and payment types as name
    /// and number pairs.
    /// </summary>
    public class DataDefinitions
    {
        public Areas Areas { get; set; }
        public ComponentCategories ComponentCategories { get; set; }
        public Components Components { get; set; }
        public Locations Locations { get; set; }
        public MenuItemCategories MenuItemCategories { get; set; }
        public MenuItems MenuItems { get; set; }
        public Menus Menus { get; set; }

        /// <summary>
        /// Each pair maps a type name to its int code; being an array, not a dictionary, a lookup
        /// by name is a linear scan and duplicate names are not prevented.
        /// </summary>
        public KeyValuePair<string, int>[] OrderTypes { get; set; }

        /// <summary>
        /// Full PaymentOption objects, unlike PaymentTypes below, which keeps only name and number.
        /// </summary>
        public PaymentOption[] PaymentOptions { get; set; }

        public KeyValuePair<string, int>[] PaymentTypes { get; set; }

        public PricingLevels PricingLevels { get; set; }
        public PricingOverrides PricingOverrides { get; set; }
        public Rules Rules { get; set; }
        public ServingOptionCategories ServingOptionCategories { get; set; }
        public ServingOptions ServingOptions { get; set; }
    }
}
