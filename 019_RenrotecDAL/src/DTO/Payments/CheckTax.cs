/*
 * Serializable tax line for a check that adds its own id and the taxable and exempt sales amounts
 * to the fields from TaxBase.
 */
using System;
using System.Runtime.Serialization;

using Renrotec.DAL.DTO.Taxes;

namespace Renrotec.DAL.DTO.Payments
{
    [DataContract()]
    [Serializable()]
    public class CheckTax : TaxBase
    {
        [DataMember()]
        public Guid CheckTaxId { get; set; }
        
        [DataMember()]
        public decimal TaxableSales { get; set; }

        [DataMember()]
        public decimal ExemptSales { get; set; }
    }
}
