/*
 * Holds purchase order, customer code and tax exemption as PaxObject fields 0 to 3.
 * ResponseCommercialInformation declares the same layout.
 */
using Renrotec.PaymentProcessor.Adapter.PAX.Serialization;

namespace Renrotec.PaymentProcessor.Adapter.PAX
{
    [PaxObject]
    public class RequestCommercialInformation
    {
        [PaxField(0)]
        public string PurchaseOrderNumber { get; set; }
        [PaxField(1)]
        public string CustomerCode { get; set; }
        [PaxField(2)]
        public bool TaxExempt { get; set; }
        [PaxField(3)]
        public string TaxExemptId { get; set; }
    }
}
