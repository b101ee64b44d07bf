/*
 * Holds the card account fields at PaxObject indexes 0 to 10. They mix strings with the EntryMode
 * and CardType enums and a nullable bool.
 */
using Renrotec.PaymentProcessor.Adapter.PAX.Serialization;

namespace Renrotec.PaymentProcessor.Adapter.PAX
{
    [PaxObject]
    public class ResponseCreditCardAccountInformation
    {
        [PaxField(0)]
        public string Account { get; set; }
        /// <summary>
        /// EntryMode is not nullable, unlike CardType at field 6.
        /// </summary>
        [PaxField(1)]
        public EntryMode EntryMode { get; set; }
        [PaxField(2)]
        public string Expiration { get; set; }
        /// <summary>
        /// Fields 3, 4 and 5 set SkipFieldIfPatternMatch to the regex \d{2}, which matches any two
        /// consecutive digits, such as "01" or the "01" inside "X012".
        /// </summary>
        [PaxField(3, SkipFieldIfPatternMatch = @"\d{2}")]
        public string EBTType { get; set; }
        [PaxField(4, SkipFieldIfPatternMatch = @"\d{2}")]
        public string VoucherNumber { get; set; }
        [PaxField(5, SkipFieldIfPatternMatch = @"\d{2}")]
        public string NewAccountNo { get; set; }
        [PaxField(6)]
        public CardType? CardType { get; set; }
        [PaxField(7)]
        public string CardHolder { get; set; }
        [PaxField(8)]
        public string CVDApprovalCode { get; set; }
        [PaxField(9)]
        public string CVDMessage { get; set; }
        [PaxField(10)]
        public bool? CardNotPresent { get; set; }
    }
}
