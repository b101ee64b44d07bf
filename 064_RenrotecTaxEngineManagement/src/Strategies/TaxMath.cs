/*
 * Computes tax amounts rounded to two decimal places, per item and over a quantity.
 */
using System;

namespace Renrotec.TaxEngine.Management.Strategies
{
    internal static class TaxMath
    {
        internal static decimal GetExtendedTaxAmount(decimal singleItemTaxablePrice, decimal quantity, decimal taxRate)
        {
            // Per-item tax is rounded before multiplying: 0.125 becomes 0.12, times 3 gives 0.36.
            return Math.Round((GetTaxAmount(singleItemTaxablePrice, taxRate) * quantity), 2);
        }

        internal static decimal GetTaxAmount(decimal taxablePrice, decimal taxRate)
        {
            return Math.Round((taxablePrice * taxRate), 2);
        }
    }
}
