/*
 * Receives the A07 reply that PaxClient.InputTipAsync deserializes. It has six string fields at
 * PaxField indexes 0 through 5, running from status and response code to the chosen button number.
 */
using Renrotec.PaymentProcessor.Adapter.PAX.Serialization;

namespace Renrotec.PaymentProcessor.Adapter.PAX
{
    [PaxMessage("A07")]
    public class InputTipResponse
    {
        [PaxField(0)]
        public string Status { get; set; }

        [PaxField(1)]
        public string Command { get; set; }

        [PaxField(2)]
        public string Version { get; set; }

        [PaxField(3)]
        public string ResponseCode { get; set; }

        [PaxField(4)]
        public string ResponseMessage { get; set; }

        [PaxField(5)]
        public string ButtonNumber { get; set; }
    }
}
