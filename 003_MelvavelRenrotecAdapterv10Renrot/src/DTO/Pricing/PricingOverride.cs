/*
 * Plain data for a pricing override: a Key-marked id, optional adjustments, an active flag and its
 * junction rows.
 */
namespace Melvavel.RenrotecAdapter_v_1_0.Renrotec.Integration.DTO.Pricing
{
    using System.Collections.Generic;
    using System;
    using System.ComponentModel.DataAnnotations;

    public class PricingOverride
    {
        public PricingOverride() { }

        [Key]
        public Guid PricingOverrideId { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        /// <summary>
        /// All three adjustments are nullable and the class applies none of them, so any mix can be
        /// stored.
        /// </summary>
        public double? PercentAdjustment { get; set; }
        public double? DollarAmountAdjustment { get; set; }
        public double? FixedPrice { get; set; }
        public bool IsActive { get; set; }

         public virtual ICollection<PricingOverrideJunction> PricingOverrideJunctions { get; set; }

    }
}
