/*
 * Entity for a pricing override, mapped to the PricingOverride table, linked to menus and items
 * through PricingOverrideJunction rows.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Renrotec.DAL
{
    [Table("PricingOverride")]
    public partial class PricingOverride
    {
        public PricingOverride()
        {
            // An empty set keeps the junction collection non-null on a new override.
            this.PricingOverrideJunctions = new HashSet<PricingOverrideJunction>();
        }

        public System.Guid PricingOverrideId { get; set; }

        [Required]
        [StringLength(50)]
        public string Name { get; set; }

        [StringLength(250)]
        public string Description { get; set; }

        /// <summary>
        /// Each adjustment is a nullable double, so a row may hold any mix of percent, dollar and
        /// fixed values, including none of them.
        /// </summary>
        public System.Nullable<double> PercentAdjustment { get; set; }

        public System.Nullable<double> DollarAmountAdjustment { get; set; }

        public System.Nullable<double> FixedPrice { get; set; }

        public virtual ICollection<PricingOverrideJunction> PricingOverrideJunctions { get; set; }
    }
}
