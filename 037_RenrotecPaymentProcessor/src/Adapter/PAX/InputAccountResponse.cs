using Renrotec.PaymentProcessor.Adapter.PAX.Serialization;

namespace Renrotec.PaymentProcessor.Adapter.PAX
{
    /// <summary>
    /// Input Account Response
    /// </summary>
    [PaxMessage("A31")]
    public class InputAccountResponse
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
        /// Entry mode
        /// </summary>
        [PaxField(5)]
        public EntryMode EntryMode { get; set; }

        /// <summary>
        /// Track 1 data
        /// </summary>
        [PaxField(6)]
        public string Track1Data { get; set; }

        /// <summary>
        /// Track 2 data
        /// </summary>
        [PaxField(7)]
        public string Track2Data { get; set; }

        /// <summary>
        /// Track 3 data
        /// </summary>
        [PaxField(8)]
        public string Track3Data { get; set; }

        /// <summary>
        /// PAN (Primary Account Number)
        /// </summary>
        [PaxField(9)]
        public string PAN { get; set; }

        /// <summary>
        /// Expiration date
        /// </summary>
        [PaxField(10)]
        public string ExpirationDate { get; set; }

        /// <summary>
        /// QR Code
        /// </summary>
        [PaxField(11)]
        public string QRCode { get; set; }

        /// <summary>
        /// KSN
        /// </summary>
        [PaxField(12)]
        public string KSN { get; set; }

        /// <summary>
        /// Additional information
        /// </summary>
        [PaxField(13)]
        public ResponseAdditionalInformation AdditionalInformation { get; set; }
    }

    /// <summary>
    /// These are cardholder verification method texts kept as exact literal strings, including
    /// spaces, the plus sign and the apostrophe. Comparisons against them are exact string matches.
    /// </summary>
    internal class CVMCode
    {
        public const string FAILED = "FAILED";
        public const string SIGNATURE = "SIGNATURE";
        public const string ONLINE_PIN_VERIFIED = "PIN VERIFIED ONLINE";
        public const string OFFLINE_PIN_VERIFIED = "PIN VERIFIED OFFLINE";
        public const string OFFLINE_PIN_AND_SIGN = "OFFLINE PIN + SIGN";
        public const string NOT_REQUIRED = "NOT REQ'D";
    }
}
