/*
 * Holds the net sales rule: gross sales minus adjustments.
 */
namespace CyvoFen.Reporting.BI
{
    internal static class BusinessRules
    {
        public static decimal NetSales(decimal grossSales, decimal adjustments)
        {
            return grossSales - adjustments;
        }
    }
}
