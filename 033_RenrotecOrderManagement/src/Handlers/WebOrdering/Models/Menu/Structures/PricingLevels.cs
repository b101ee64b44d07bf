/*
 * Wrapper holding the array of pricing levels under a singular property name.
 */
namespace Renrotec.OrderManagement.Handlers.WebOrdering.Models.Menu.Structures
{
    public class PricingLevels
    {
        public PricingLevel[] PricingLevel { get; set; }
    }
}
