/*
 * Holds a named rate record with a numeric Rate, a cycle start and end, and the categories and tax
 * tables that point to it. The constructor starts both collections empty.
 */
namespace Renrotec.DAL
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel.DataAnnotations;
    
public class TaxRate
{

    public TaxRate()
    {

        this.TaxCategories = new HashSet<TaxCategory>();

        this.TaxTables = new HashSet<TaxTable>();

    }


    public System.Guid TaxRateId { get; set; }

    [System.ComponentModel.DataAnnotations.Schema.Column(TypeName = "ntext")]
    [Required]
    public string Name { get; set; }

    public double CycleStart { get; set; }

    /// <summary>
    /// Held as required text while CycleStart is a double, so the two ends cannot be compared
    /// without converting one of them.
    /// </summary>
    [System.ComponentModel.DataAnnotations.Schema.Column(TypeName = "ntext")]
    [Required]
    public string CycleEnd { get; set; }

    public double Rate { get; set; }



    public virtual ICollection<TaxCategory> TaxCategories { get; set; }

    public virtual ICollection<TaxTable> TaxTables { get; set; }

}

}
