/*
 * Wrapper holding the array of pricing overrides under a singular property name.
 */
namespace Renrotec.OrderManagement.Handlers.WebOrdering.Models.Menu.Structures
{
    public class PricingOverrides
    {
        public PricingOverride[] PricingOverride { get; set; }
    }
}
