/*
 * Join row applying one Tax to one MenuItem through two required Guid keys, each with a matching
 * navigation property.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
namespace Renrotec.DAL
{
    public class MenuItemTax
    {
        public MenuItemTax()
        {
        }
        public System.Guid MenuItemTaxId { get; set; }
        public System.Guid MenuItemId { get; set; }
        public System.Guid TaxId { get; set; }
        public virtual MenuItem MenuItem { get; set; }
        public virtual Tax Tax { get; set; }
    }
}
