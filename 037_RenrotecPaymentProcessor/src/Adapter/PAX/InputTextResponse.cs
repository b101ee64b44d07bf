using Renrotec.PaymentProcessor.Adapter.PAX.Serialization;

namespace Renrotec.PaymentProcessor.Adapter.PAX
{
    /// <summary>
    /// Input Text Response
    /// </summary>
    [PaxMessage("A37")]
    public class InputTextResponse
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
        /// Text entered
        /// </summary>
        [PaxField(5)]
        public string Text { get; set; }
    }
}
