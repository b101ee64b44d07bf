/*
 * Divides a decimal total into splitCount parts, each rounded to cents, and puts the rounding
 * remainder on the last part so the parts add back to the total.
 */
using System.Collections.Generic;

namespace CyvoFen.OrderEntry.CalculationEngine
{
    public static class CalculationExtensions
    {
        /// <summary>
        ///     Splits a decimal value into several parts.
        /// </summary>
        public static List<decimal> GetSplitAmounts(this decimal total, int splitCount)
        {
            var splitTotals = new List<decimal>();
            var splitAmount = decimal.Round(total/splitCount, 2);
            var splitAmountTotal = splitAmount*splitCount;
            // Example: 10.00 split 3 ways rounds to 3.33 each, 9.99 in all, so diff is 0.01 and
            // the last part becomes 3.34. A splitCount of zero throws on the division.
            var diff = total - splitAmountTotal;
            for (var i = 0; i < splitCount; i++)
            {
                var thisSplitAmount = splitAmount;
                if (splitCount == (i + 1))
                {
                    if (diff != decimal.Zero)
                    {
                        thisSplitAmount += diff;
                    }
                }
                splitTotals.Add(thisSplitAmount);
            }
            return splitTotals;
        }
    }
}
