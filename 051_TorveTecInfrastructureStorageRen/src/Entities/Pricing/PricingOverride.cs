/*
 * Holds an override as three optional values: a percent adjustment, a dollar adjustment and a
 * fixed price. Any of them may be null.
 */
using System;

namespace TorveTec.Infrastructure.Storage.Renrotec.Entities.Pricing
{
    public class PricingOverride : Entity
    {
        public PricingOverride()
        {
        }

        public Guid PricingOverrideId { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public double? PercentAdjustment { get; set; }
        public double? DollarAmountAdjustment { get; set; }
        public double? FixedPrice { get; set; }
    }
}
