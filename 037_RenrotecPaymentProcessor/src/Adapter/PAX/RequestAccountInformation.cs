/*
 * Groups card account data as a PaxObject of six fields indexed 0 to 5: five strings and one bool.
 */
using Renrotec.PaymentProcessor.Adapter.PAX.Serialization;

namespace Renrotec.PaymentProcessor.Adapter.PAX
{
    [PaxObject]
    public class RequestAccountInformation
    {
        [PaxField(0)]
        public string Account { get; set; }
        [PaxField(1)]
        public string Expiration { get; set; }
        [PaxField(2)]
        public string CVV { get; set; }
        [PaxField(3)]
        public string EBTType { get; set; }
        [PaxField(4)]
        public string VoucherNumber { get; set; }
        /// <summary>
        /// This is the only bool in the group and the only field that sets EmitEmptyForFalse on its
        /// PaxField attribute.
        /// </summary>
        [PaxField(5, EmitEmptyForFalse = true)]
        public bool OverrideDuplicateTransactionCheck { get; set; }
    }
}
