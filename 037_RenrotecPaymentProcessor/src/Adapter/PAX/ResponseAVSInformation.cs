/*
 * Holds the AVS approval code and message as PaxObject fields 0 and 1.
 */
using Renrotec.PaymentProcessor.Adapter.PAX.Serialization;

namespace Renrotec.PaymentProcessor.Adapter.PAX
{
    [PaxObject]
    public class ResponseAVSInformation
    {
        [PaxField(0)]
        public string AVSApprovalCode { get; set; }
        [PaxField(1)]
        public string AVSMessage { get; set; }
    }
}
