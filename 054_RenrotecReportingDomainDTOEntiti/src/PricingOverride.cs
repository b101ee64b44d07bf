/*
 * Holds a named price override that may carry a percent adjustment, a dollar amount adjustment and
 * a fixed price.
 */
using System;

namespace Renrotec.Reporting.Domain.DTO.Entities
{
    public partial class PricingOverride
    {
        public PricingOverride()
        {
        }
    
        public System.Guid PricingOverrideId { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        /// <summary>
        /// Each of the three can be null on its own; nothing here decides which one applies when
        /// several are set.
        /// </summary>
        public Nullable<double> PercentAdjustment { get; set; }
        public Nullable<double> DollarAmountAdjustment { get; set; }
        public Nullable<double> FixedPrice { get; set; }
        public Nullable<System.Guid> AccountId { get; set; }
    }

}
