/*
 * Names a tax category bound to one required tax rate, and lists the pricing levels it applies to;
 * the constructor starts PricingLevels empty.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using Renrotec.Integration.Attributes;

namespace Melvavel.RenrotecAdapter_v_1_0.Renrotec.Integration.DTO.Pricing
{
    public class TaxCategory
    {
        public TaxCategory()
        {
            PricingLevels = new List<PricingLevel>();
        }
		
        [Key]
        public Guid TaxCategoryId { get; set; }  //TaxCategory_Id
        public string Name { get; set; }
        public string Description { get; set; }
        public Guid TaxRateId { get; set; } // TaxRate_Id
        
        /// <summary>
        /// The join is tagged PricingLevelJunction, the same name as the pricing junction type used
        /// by menu items and components.
        /// </summary>
        [JoinTable("PricingLevelJunction")]
        public virtual ICollection<PricingLevel> PricingLevels { get; set; }
        
        public virtual TaxRate TaxRate { get; set; }
    }
}
