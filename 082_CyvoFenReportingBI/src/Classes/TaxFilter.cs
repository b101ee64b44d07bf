/*
 * Classifies taxable items with three predicates in which the exemption flag wins. An item with
 * IsTaxable and TaxExempt both true counts only as tax exempt, and an item with both flags false
 * counts only as not taxable.
 */
using CyvoFen.Reporting.BI.DTO.Interface;
using CyvoFen.Reporting.BI.DTO.Sales.Adjustments;
using CyvoFen.Reporting.BI.DTO.Sales.OrderItems;

namespace CyvoFen.Reporting.BI.Classes
{
    public class TaxFilter
    {
        public enum Taxability
        {
            Taxable,
            NotTaxable,
            TaxExempt
        }

        public bool Taxable(ITaxable taxableItem)
        {
            return taxableItem.IsTaxable && !taxableItem.TaxExempt;
        }

        public bool NotTaxable(ITaxable taxableItem)
        {
            return !taxableItem.IsTaxable && !taxableItem.TaxExempt;
        }

        public bool IsTaxExempt(ITaxable taxableItem)
        {
            return taxableItem.TaxExempt;
        }
    }
}
