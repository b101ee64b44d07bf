/*
 * Works out the values that a percentage threshold and a dollar threshold are checked against,
 * starting from an adjustment total and a check subtotal. Callers set the inputs, then call
 * GetThreshold, which writes the ToCompare values and the formatted amount strings back onto this
 * object. The percentage branch hands its work to PercentageThreshold. Neither branch compares
 * anything with the thresholds themselves.
 */
namespace Renrotec.AlertManagement.Threshold
{
    public class AlertThreshold
    {
        public decimal AdjustmentTotal { get; set; }
        public string PercentageThresholdAdjustedAmount { get; set; }
        public string DollarThresholdAdjustedAmount { get; set; }
        public decimal AmountToCompare { get; set; }
        public decimal CheckSubTotal { get; set; }
        public bool IsPercentage { get; set; }
        public bool IsRefund { get; set; }
        public decimal? PercentageThreshold { get; set; }
        public decimal? DollarThreshold { get; set; }
        public decimal PercentageThresholdToCompare { get; set; }
        public decimal DollarThresholdToCompare { get; set; }


        /// <summary>
        /// Gets the threshold..
        /// </summary>
        public void GetThreshold()
        {
            // A null or zero PercentageThreshold skips this branch, so the percentage outputs keep
            // their earlier values, 0 and null by default.
            if (PercentageThreshold.HasValue && (PercentageThreshold.GetValueOrDefault() != decimal.Zero))
            {
                var percentThreshold = new PercentageThreshold
                {
                    AdjustmentTotal = AdjustmentTotal,
                    CheckSubTotal = CheckSubTotal,
                    IsPercentage = IsPercentage
                };

                percentThreshold.CalculatePercentageCheckTotal();
                PercentageThresholdToCompare = percentThreshold.AmountToCompare;
                // With subtotal 100, adjustment 20 and IsPercentage false, the ratio 0.8 is scaled
                // to 80 and formatted as "80.00" with no percent sign.
                PercentageThresholdAdjustedAmount = FormatAmount(PercentageThresholdToCompare * 100, IsPercentage);
            }

            if (DollarThreshold.HasValue && (DollarThreshold.GetValueOrDefault() != decimal.Zero))
            {
                if (IsRefund)
                {
                    // For refunds the total is negated before comparison, so an adjustment total
                    // of -15 is compared as 15.
                    DollarThresholdToCompare = AdjustmentTotal * decimal.MinusOne;
                }
                else
                {
                    DollarThresholdToCompare = AdjustmentTotal;
                }

                // The display string uses the total before negation, so a refund of -15 shows as
                // "-15.00" while 15 is compared.
                DollarThresholdAdjustedAmount = FormatAmount(AdjustmentTotal);
            }
        }

        private string FormatAmount(decimal amount, bool isPercentage = false)
        {
            // Rounds to two decimals using the current culture's separator, and adds "%" only when
            // isPercentage is true.
            return string.Format("{0:0.00}{1}", amount, (isPercentage ? "%" : string.Empty));
        }
    }
}
