/*
 * Groups four adjustment settings as plain strings: comps, discounts, tax exempt and voids.
 */
namespace Renrotec.OrderManagement.Handlers.WebOrdering.Models
{
    public class WebOrderingAdjustments
    {
        public string Comps { get; set; }
        public string Discounts { get; set; }
        public string TaxExempt { get; set; }
        public string Voids { get; set; }
    }
}
