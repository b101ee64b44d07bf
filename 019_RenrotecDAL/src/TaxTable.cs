/*
 * Holds one row of a rate's table: a sale-amount range from AmtOfSaleStart to AmtOfSaleEnd stored
 * as doubles, the tax stored as required text, and the owning TaxRate.
 */
namespace Renrotec.DAL
{
    using System;
    using System.ComponentModel.DataAnnotations;
    
public class TaxTable
{

    public TaxTable()
    {
    }


    public System.Guid TaxTableId { get; set; }

    public double AmtOfSaleStart { get; set; }

    public double AmtOfSaleEnd { get; set; }

    [System.ComponentModel.DataAnnotations.Schema.Column(TypeName = "ntext")]
    [Required]
    public string Tax { get; set; }

    public System.Guid TaxRateId { get; set; }



    public virtual TaxRate TaxRate { get; set; }

}

}
