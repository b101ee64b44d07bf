/*
 * A price override given as a fixed price, an optional dollar amount or an int percent, with an
 * adjustment flag.
 */
using System;

namespace Renrotec.OrderManagement.Handlers.WebOrdering.Models.Menu.Structures
{
    public class PricingOverride
    {
        public Guid PricingOverrideId { get; set; }
        public Guid? AdjustmentReasonId { get; set; }
        public string Description { get; set; }
        public decimal? DollarAmountAdjustment { get; set; }
        public float FixedPrice { get; set; }
        public bool IsAppliedAsAdjustment { get; set; }
        public bool IsSystemGenerated { get; set; }
        public string Name { get; set; }
        /// <summary>
        /// Whole percent as int, so a value such as 2.5 cannot be held.
        /// </summary>
        public int PercentAdjustment { get; set; }
    }
}
