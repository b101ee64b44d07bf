/*
 * Holds eight amounts as nullable decimals at PaxObject indexes 0 to 7. Tip, cash back, merchant
 * fee and tax also appear in RequestAmountInformation, but here each sits one index later. For
 * example, tip is field 1 there and field 2 here, because ApproveAmount and AmountDue take indexes
 * 0 and 1.
 */
using Renrotec.PaymentProcessor.Adapter.PAX.Serialization;

namespace Renrotec.PaymentProcessor.Adapter.PAX
{
    [PaxObject]
    public class ResponseAmountInformation
    {
        [PaxField(0)]
        public decimal? ApproveAmount { get; set; }
        [PaxField(1)]
        public decimal? AmountDue { get; set; }
        [PaxField(2)]
        public decimal? TipAmount { get; set; }
        [PaxField(3)]
        public decimal? CashBackAmount { get; set; }
        [PaxField(4)]
        public decimal? MerchantFee { get; set; }
        [PaxField(5)]
        public decimal? TaxAmount { get; set; }
        [PaxField(6)]
        public decimal? Balance1 { get; set; }
        [PaxField(7)]
        public decimal? Balance2 { get; set; }
    }
}
