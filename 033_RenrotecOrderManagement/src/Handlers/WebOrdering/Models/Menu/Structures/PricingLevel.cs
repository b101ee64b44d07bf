/*
 * A price for one pricing level id at a given int layer.
 */
using System;

namespace Renrotec.OrderManagement.Handlers.WebOrdering.Models.Menu.Structures
{
    public class PricingLevel
    {
        public Guid PricingLevelId { get; set; }
        public int Layer { get; set; }
        public decimal Price { get; set; }
    }
}
