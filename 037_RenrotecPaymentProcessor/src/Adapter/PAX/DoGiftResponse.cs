using Renrotec.PaymentProcessor.Adapter.PAX.Serialization;

namespace Renrotec.PaymentProcessor.Adapter.PAX
{
    /// <summary>
    /// Do gift response
    /// </summary>
    [PaxMessage("T07")]
    public class DoGiftResponse
    {
        /// <summary>
        /// Status
        /// </summary>
        [PaxField(0)]
        public string Status { get; set; }

        /// <summary>
        /// Command
        /// </summary>
        [PaxField(1)]
        public string Command { get; set; }

        /// <summary>
        /// Version
        /// </summary>
        [PaxField(2)]
        public string Version { get; set; }

        /// <summary>
        /// Response Code
        /// </summary>
        [PaxField(3)]
        public string ResponseCode { get; set; }

        /// <summary>
        /// Response Message
        /// </summary>
        [PaxField(4)]
        public string ResponseMessage { get; set; }

        /// <summary>
        /// Host Information
        /// </summary>
        [PaxField(5)]
        public ResponseHostInformation HostInformation { get; set; }

        /// <summary>
        /// Transaction Type
        /// </summary>
        [PaxField(6)]
        public TransactionType? TransactionType { get; set; }

        /// <summary>
        /// Amount Information
        /// </summary>
        [PaxField(7)]
        public ResponseAmountInformation AmountInformation { get; set; }

        /// <summary>
        /// Account Information
        /// </summary>
        [PaxField(8)]
        public ResponseCreditCardAccountInformation AccountInformation { get; set; }

        /// <summary>
        /// Trace Information
        /// </summary>
        [PaxField(9)]
        public ResponseTraceInformation TraceInformation { get; set; }

        /// <summary>
        /// Additional Information
        /// </summary>
        [PaxField(10)]
        public ResponseAdditionalInformation AdditionalInformation { get; set; }
    }
}
