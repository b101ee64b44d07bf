using Renrotec.PaymentProcessor.Adapter.PAX.Serialization;

namespace Renrotec.PaymentProcessor.Adapter.PAX
{
    /// <summary>
    /// Input Account Request
    /// </summary>
    [PaxMessage("A30")]
    public class InputAccountRequest
    {
        /// <summary>
        /// Allow Magnetic swipe entry - True to allow
        /// </summary>
        [PaxField(6)]
        public bool AllowMagneticSwipeEntry { get; set; } = true;

        /// <summary>
        /// Allow Manual entry - True to allow
        /// </summary>
        [PaxField(8)]
        public bool AllowManualEntry { get; set; } = true;

        /// <summary>
        /// Allow Contactless entry - True to allow
        /// </summary>
        [PaxField(10)]
        public bool AllowContactlessEntry { get; set; } = true;

        /// <summary>
        /// Allow Scanner entry - True to allow
        /// </summary>
        [PaxField(12)]
        public bool AllowScannerEntry { get; set; } = true;

        /// <summary>
        /// Prompt for expiration date - True to prompt
        /// </summary>
        [PaxField(14)]
        public bool PromptForExpirationDate { get; set; }

        /// <summary>
        /// Total time out in 100 milliseconds. Default is 60 seconds.
        /// </summary>
        [PaxField(16)]
        public int TimeoutIn100msIntervals { get; set; } = 600;

        /// <summary>
        /// Use dukpt 3DES for pin encryption - True for dukpt 3DES encryption, False for MasterSession TDES.
        /// </summary>
        [PaxField(18)]
        public bool UseDukptDESWithPINEncryption { get; set; }

        /// <summary>
        /// Encryption key slot - Key when using MasterSession TDES. 0 or 1.
        /// </summary>
        [PaxField(20)]
        public int? EncryptionKeySlot{ get; set; }

        /// <summary>
        /// Minimium PAN length
        /// </summary>
        [PaxField(22)]
        public int? MinimumPANLength { get; set; }

        /// <summary>
        /// Maximum PAN length
        /// </summary>
        [PaxField(24)]
        public int? MaximumPANLength { get; set; }

        /// <summary>
        /// EDC Type - ALL or CREDIT
        /// </summary>
        [PaxField(26, FixedDigits = 2)]
        public EDCType EDCType { get; set;  }

        /// <summary>
        /// Transaction Type - NONE or AUTH
        /// </summary>
        [PaxField(28, FixedDigits = 2)]
        public TransactionType TransactionType { get; set; }

        /// <summary>
        /// Additional information
        /// </summary>
        [PaxField(30)]
        public string AdditionalInformation { get; set; }
    }
}
