/*
 * One tax line on a check gratuity: the line's id, the tax it applies, and the amount.
 */
using System;
using System.Runtime.Serialization;

namespace Renrotec.OrderManagement.Data
{
    [Serializable]
    [DataContract]
    public class CheckGratuityTaxResponse
    {
        [DataMember]
        public Guid CheckGratuityTaxId { get; set; }

        [DataMember]
        public Guid TaxId { get; set; }

        [DataMember]
        public decimal Amount { get; set; }
    }
}
