/*
 * Declares the "R02" message with its fields only at even indexes 6 through 20. The odd indexes
 * and those below 6 are claimed by no property.
 */
using Renrotec.PaymentProcessor.Adapter.PAX.Serialization;

namespace Renrotec.PaymentProcessor.Adapter.PAX
{
    [PaxMessage("R02")]
    public class RequestTransactionDetail
    {
        /// <summary>
        /// Defaults to "01" when the caller does not set an EDC type.
        /// </summary>
        [PaxField(6)]
        public string EDCType { get; set; } = "01";
        [PaxField(8)]
        public string TransactionType { get; set; }
        [PaxField(10)]
        public string CardType { get; set; }
        /// <summary>
        /// RecordNumber and TransactionNumber are nullable, so either may be left unset.
        /// </summary>
        [PaxField(12)]
        public int? RecordNumber { get; set; }
        [PaxField(14)]
        public int? TransactionNumber { get; set; }
        [PaxField(16)]
        public string AuthCode { get; set; }
        [PaxField(18)]
        public string ReferenceNumber { get; set; }
        [PaxField(20)]
        public string AdditionalInput { get; set; }
    }
}
