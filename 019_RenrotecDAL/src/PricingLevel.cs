/*
 * Entity for a pricing level row with a short Layer, a double Price and required ntext name and
 * description, referenced by PricingLevelJunction rows.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Renrotec.DAL
{

    public partial class PricingLevel
    {
        public System.Guid PricingLevelId { get; set; }
        public short Layer { get; set; }
        [Column(TypeName = "ntext")]
        [Required]
        public string Name { get; set; }
        [Column(TypeName = "ntext")]
        [Required]
        public string Description { get; set; }
        public double Price { get; set; }
        public PricingLevel()
        {
            // Starts empty so junction rows can be added to a new level.
            this.PricingLevelJunctions = new HashSet<PricingLevelJunction>();
        }

        public virtual ICollection<PricingLevelJunction> PricingLevelJunctions { get; set; }
    }
}
