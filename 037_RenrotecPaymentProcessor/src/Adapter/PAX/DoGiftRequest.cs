using Renrotec.PaymentProcessor.Adapter.PAX.Serialization;

namespace Renrotec.PaymentProcessor.Adapter.PAX
{
    /// <summary>
    /// Do gift request
    /// </summary>
    [PaxMessage("T06")]
    public class DoGiftRequest
    {
        /// <summary>
        /// Construct a do gift request
        /// </summary>
        public DoGiftRequest()
        {
            // Every nested section is created up front so callers can set amount, account, trace
            // and cashier fields directly without creating them first. These sections are null
            // only if a caller replaces them with null.
            AmountInformation = new RequestAmountInformation();
            AccountInformation = new RequestAccountInformation();
            TraceInformation = new RequestTraceInformation();
            CashierInformation = new RequestCashierInformation();
        }

        /// <summary>
        /// Transaction Type
        /// </summary>
        [PaxField(3, FixedDigits = 2)]
        public TransactionType TransType { get; set; }

        /// <summary>
        /// Amount Information
        /// </summary>
        [PaxField(4)]
        public RequestAmountInformation AmountInformation { get; set; }

        /// <summary>
        /// Account Information
        /// </summary>
        [PaxField(5)]
        public RequestAccountInformation AccountInformation { get; set; }

        /// <summary>
        /// Trace Information
        /// </summary>
        [PaxField(6)]
        public RequestTraceInformation TraceInformation { get; set; }

        /// <summary>
        /// Cashier Information
        /// </summary>
        [PaxField(7)]
        public RequestCashierInformation CashierInformation { get; set; }

        /// <summary>
        /// Additional Information
        /// </summary>
        [PaxField(8)]
        public string AdditionalInformation { get; set; }
    }
}
