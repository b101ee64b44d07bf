/*
 * Holds transaction number, reference and timestamp at fields 0 to 2. The order differs from
 * RequestTraceInformation, where TransactionNumber is field 3.
 */
using Renrotec.PaymentProcessor.Adapter.PAX.Serialization;

namespace Renrotec.PaymentProcessor.Adapter.PAX
{
    [PaxObject]
    public class ResponseTraceInformation
    {
        [PaxField(0)]
        public int? TransactionNumber { get; set; }
        [PaxField(1)]
        public string ReferenceNumber { get; set; }
        [PaxField(2)]
        public string TimeStamp { get; set; }
    }
}
