using Renrotec.PaymentProcessor.Adapter.PAX.Serialization;

namespace Renrotec.PaymentProcessor.Adapter.PAX
{
    /// <summary>
    /// Input Text Request
    /// </summary>
    [PaxMessage("A36")]
    public class InputTextRequest
    {
        /// <summary>
        /// Title
        /// </summary>
        [PaxField(6)]
        public string Title { get; set; } = "Enter Phone Number";

        /// <summary>
        /// Input type
        /// </summary>
        [PaxField(8)]
        public InputType InputType { get; set; } = InputType.PhoneNumber;

        /// <summary>
        /// Input minimum length
        /// </summary>
        [PaxField(10)]
        public int? MINLength { get; set; }

        /// <summary>
        /// Input maximum length
        /// </summary>
        [PaxField(12)]
        public int? MAXLength { get; set; }

        /// <summary>
        /// Default value
        /// </summary>
        [PaxField(14)]
        public string DefaultValue { get; set; }

        /// <summary>
        /// Timeout
        /// </summary>
        [PaxField(16)]
        public int Timeout { get; set; } = 600;
    }
}
