/*
 * Holds a named tax with a rate, display options, and collections of the menu items, menus and
 * gratuities that reference it. The constructor seeds those collections as empty sets.
 */
namespace Renrotec.DAL
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel.DataAnnotations;
    
public class Tax
{

    public Tax()
    {

        this.MenuItemTaxes = new HashSet<MenuItemTax>();

        this.MenuTaxes = new HashSet<MenuTax>();

        this.Gratuities = new HashSet<Gratuity>();

    }


    public System.Guid TaxId { get; set; }

    [Required]
    [StringLength(100)]
    public string Name { get; set; }

    /// <summary>
    /// Mapped to a numeric column with no precision set here. The value is held in memory as a
    /// decimal.
    /// </summary>
    [System.ComponentModel.DataAnnotations.Schema.Column(TypeName = "numeric")]
    public decimal TaxRate { get; set; }

    public bool DisplaySeparately { get; set; }

    [StringLength(100)]
    public string DisplayName { get; set; }

    public Nullable<int> DisplayOrder { get; set; }



    public virtual ICollection<MenuItemTax> MenuItemTaxes { get; set; }

    public virtual ICollection<MenuTax> MenuTaxes { get; set; }

    public virtual ICollection<Gratuity> Gratuities { get; set; }

}

}
