using Renrotec.PaymentProcessor.Adapter.PAX.Serialization;

namespace Renrotec.PaymentProcessor.Adapter.PAX
{
    /// <summary>
    /// Request for the tip selection screen; field numbers set each value's position in the
    /// serialized message, with gaps between them.
    /// </summary>
    [PaxMessage("A06")]
    public class InputTipRequest
    {
        [PaxField(6)]
        public string Title { get; set; }

        [PaxField(8)]
        public string ButtonName1 { get; set; }

        [PaxField(10)]
        public string ButtonName2 { get; set; }

        [PaxField(12)]
        public string ButtonName3 { get; set; }

        [PaxField(14)]
        public string ButtonName4 { get; set; }

        [PaxField(16)]
        public int Timeout { get; set; } = 600;
    }
}
