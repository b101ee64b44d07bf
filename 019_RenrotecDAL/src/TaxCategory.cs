/*
 * Holds a tax category with a required text name and description. It is linked to one TaxRate
 * through TaxRateId and to the pricing-level junction rows that reference it.
 */
namespace Renrotec.DAL
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel.DataAnnotations;
    
public class TaxCategory
{

    public TaxCategory()
    {

        this.PricingLevelJunctions = new HashSet<PricingLevelJunction>();

    }


    public System.Guid TaxCategoryId { get; set; }

    [System.ComponentModel.DataAnnotations.Schema.Column(TypeName = "ntext")]
    [Required]
    public string Name { get; set; }

    [System.ComponentModel.DataAnnotations.Schema.Column(TypeName = "ntext")]
    [Required]
    public string Description { get; set; }

    /// <summary>
    /// Not nullable, so every category must point at a rate.
    /// </summary>
    public System.Guid TaxRateId { get; set; }



    public virtual ICollection<PricingLevelJunction> PricingLevelJunctions { get; set; }

    public virtual TaxRate TaxRate { get; set; }

}

}
