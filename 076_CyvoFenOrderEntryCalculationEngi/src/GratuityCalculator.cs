/*
 * Scales a check's GrossSaleAmount by the ratio amount / Total, rounded to cents; a zero Total
 * returns zero instead of dividing.
 */
using System;
using CyvoFen.Core.DTO.Data;
using CyvoFen.OrderEntry.CalculationEngine;

namespace CyvoFen.OrderEntry.CalculationEngine
{
    public class GratuityCalculator
    {
        public static Decimal CalculateGratuityBaseAmount(Check check, Decimal amount)
        {
            if (check.Total == 0m)
                return 0m;
            return Decimal.Round(check.GrossSaleAmount * (amount / check.Total), 2);
        }
    }
}
