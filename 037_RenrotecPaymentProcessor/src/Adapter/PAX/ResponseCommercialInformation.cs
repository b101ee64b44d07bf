/*
 * Holds purchase order, customer code and tax exemption at PaxObject fields 0 to 3, matching
 * RequestCommercialInformation field for field.
 */
using Renrotec.PaymentProcessor.Adapter.PAX.Serialization;

namespace Renrotec.PaymentProcessor.Adapter.PAX
{
    [PaxObject]
    public class ResponseCommercialInformation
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
