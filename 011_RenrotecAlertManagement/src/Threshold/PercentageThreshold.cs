/*
 * Turns a check subtotal and an adjustment total into a ratio stored in AmountToCompare, once
 * callers have set the inputs and called CalculatePercentageCheckTotal.
 */
using Renrotec.AlertManagement.Interfaces;

namespace Renrotec.AlertManagement.Threshold
{
    public class PercentageThreshold : IPercentageThreshold
    {
        public decimal AdjustmentTotal { get; set; }
        public decimal AmountToCompare { get; set; }
        public decimal CheckSubTotal { get; set; }
        public bool IsPercentage { get; set; }

        /// <summary>
        /// Calculates the percentage check total..
        /// </summary>
        public void CalculatePercentageCheckTotal()
        {
            decimal checkTotal = CheckSubTotal - AdjustmentTotal;

            // A zero remaining total gives 1 and avoids dividing by zero. With subtotal 100 and
            // adjustment 20, IsPercentage gives 1.25/100 = 0.0125, and otherwise the result is
            // 0.8.
            decimal amountToCompare = checkTotal == decimal.Zero ? decimal.One :
                IsPercentage ? (CheckSubTotal / checkTotal) / 100 : checkTotal / CheckSubTotal;

            AmountToCompare = amountToCompare;
        }
    }
}
