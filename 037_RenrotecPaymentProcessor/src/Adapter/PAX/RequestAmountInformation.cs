/*
 * Groups six amounts as a PaxObject, indexed 0 to 5. Each is a nullable decimal, so any amount can
 * be left null rather than set to zero.
 */
using Renrotec.PaymentProcessor.Adapter.PAX.Serialization;

namespace Renrotec.PaymentProcessor.Adapter.PAX
{
    [PaxObject]
    public class RequestAmountInformation
    {
        [PaxField(0)]
        public decimal? TransactionAmount { get; set; }
        [PaxField(1)]
        public decimal? TipAmount { get; set; }
        [PaxField(2)]
        public decimal? CashBackAmount { get; set; }
        [PaxField(3)]
        public decimal? MerchantFee { get; set; }
        [PaxField(4)]
        public decimal? TaxAmount { get; set; }
        [PaxField(5)]
        public decimal? FuelAmount { get; set; }
    }
}
