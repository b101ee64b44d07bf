/*
 * Holds the host's response code, message, auth code, reference, trace and batch numbers as six
 * string fields at PaxObject indexes 0 to 5. Because they are strings, the text is kept as given,
 * including leading zeros.
 */
using Renrotec.PaymentProcessor.Adapter.PAX.Serialization;

namespace Renrotec.PaymentProcessor.Adapter.PAX
{
    [PaxObject]
    public class ResponseHostInformation
    {
        [PaxField(0)]
        public string HostResponseCode { get; set; }
        [PaxField(1)]
        public string HostResponseMessage { get; set; }
        [PaxField(2)]
        public string AuthCode { get; set; }
        [PaxField(3)]
        public string HostReferenceNumber { get; set; }
        [PaxField(4)]
        public string TraceNumber { get; set; }
        [PaxField(5)]
        public string BatchNumber { get; set; }
    }
}
