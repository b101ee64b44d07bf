/*
 * Declares a gratuity accumulator that takes check gratuity lists through AddGratuities and
 * exposes get-only decimal totals.
 */
using System.Collections.Generic;
using CyvoFen.Reporting.BI.DTO.Sales.Checks;

namespace CyvoFen.Reporting.BI.Classes
{
    public interface IGratuityProcessor
    {
        void AddGratuities(List<CheckGratuity> checkGratuities);

        decimal Gratuities { get; }
        decimal SalesTax { get; }
        decimal TaxExempt { get; }
    }
}
