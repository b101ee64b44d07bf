namespace Renrotec.WebServices.Data
{
    /// <summary>
    /// Interim data contracts for gift card transactions (used by services / BSC)
    /// </summary>
    public class GiftCardTransactionRequest
    {
        /// <summary>
        /// Gift card account info
        /// </summary>
        public DataCardInformation AccountIdentifier { get; set; }

        /// <summary>
        /// Check number
        /// </summary>
        public int CheckNumber { get; set; }

        /// <summary>
        /// The amount of gift card transaction
        /// </summary>
        public decimal Amount { get; set; }

        /// <summary>
        /// The tip for gift card transaction
        /// </summary>
        public decimal Tip { get; set; }

        /// <summary>
        /// The total given by transaction amount and tip
        /// </summary>
        public decimal Total
        {
            // Computed on every read and never stored; for example Amount 20.00 and Tip 3.50 give
            // a Total of 23.50.
            get { return Amount + Tip; }
        }
    }
}
