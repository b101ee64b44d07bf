/*
 * Maps entries of a PaxDictionaryObject onto typed properties, each matched by the key string
 * given to PaxDictionaryField rather than by position. Most values are strings. TABLE, GUEST and
 * CVM are nullable ints, the two amounts are nullable decimals, FPS is a nullable bool and
 * SIGNSTATUS is a nullable SignStatus, so every property can hold null.
 */
using Renrotec.PaymentProcessor.Adapter.PAX.Serialization;

namespace Renrotec.PaymentProcessor.Adapter.PAX
{
    [PaxDictionaryObject]
    public class ResponseAdditionalInformation
    {
        [PaxDictionaryField("TABLE")]
        public int? TableNumber { get; set; }
        [PaxDictionaryField("GUEST")]
        public int? GuestNumber { get; set; }
        [PaxDictionaryField("TICKET")]
        public string TicketNumber { get; set; }
        [PaxDictionaryField("DISAMT")]
        public decimal? DiscountAmount { get; set; }
        [PaxDictionaryField("CHGAMT")]
        public decimal? ChargedAmount { get; set; }
        [PaxDictionaryField("TOKEN")]
        public string Token { get; set; }
        /// <summary>
        /// The keys "HREF" and "HRef" differ only in letter case, and each is declared on its own
        /// property.
        /// </summary>
        [PaxDictionaryField("HREF")]
        public string HostReferenceNumber { get; set; }
        [PaxDictionaryField("HRef")]
        public string HRef { get; set; }
        [PaxDictionaryField("SIGNSTATUS")]
        public SignStatus? SignatureStatus { get; set; }
        [PaxDictionaryField("FPS")]
        public bool? FPS { get; set; }
        [PaxDictionaryField("TC")]
        public string TransactionCertificate { get; set; }
        [PaxDictionaryField("TVR")]
        public string TerminalVerificationResult { get; set; }
        [PaxDictionaryField("AID")]
        public string ApplicationDedicatedFileName { get; set; }
        [PaxDictionaryField("TSI")]
        public string TransactionStatusInformation { get; set; }
        [PaxDictionaryField("ATC")]
        public string ApplicationTransactionCounter { get; set; }
        [PaxDictionaryField("APPLAB")]
        public string ApplicationLabel { get; set; }
        [PaxDictionaryField("APPPN")]
        public string ApplicationPreferredName { get; set; }
        [PaxDictionaryField("CVM")]
        public int? CardholderVerificationMethod { get; set; }
    }
}
