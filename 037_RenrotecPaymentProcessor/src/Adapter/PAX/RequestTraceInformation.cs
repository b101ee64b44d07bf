/*
 * Groups reference, invoice, auth code, transaction number and timestamp as PaxObject fields 0 to
 * 4.
 */
using Renrotec.PaymentProcessor.Adapter.PAX.Serialization;

namespace Renrotec.PaymentProcessor.Adapter.PAX
{
    [PaxObject]
    public class RequestTraceInformation
    {
        [PaxField(0)]
        public string ReferenceNumber { get; set; }
        [PaxField(1)]
        public string InvoiceNumber { get; set; }
        [PaxField(2)]
        public string AuthCode { get; set; }
        /// <summary>
        /// Nullable int, and the only non-string field in this group.
        /// </summary>
        [PaxField(3)]
        public int? TransactionNumber { get; set; }
        [PaxField(4)]
        public string TimeStamp { get; set; }
    }
}
