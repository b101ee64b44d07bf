/*
 * One tax's share of a check, kept in Check.Taxes. It records the rate, taxable and exempt sales,
 * and the tax, forgiven and owed amounts. Each field is set independently, and nothing here
 * computes Tax from TaxRate and TaxableSales.
 */
using System;
using System.Runtime.Serialization;

namespace CyvoFen.Reporting.BI.DTO.Sales.Checks
{
    [Serializable, DataContract]
    public class CheckTax
    {
        [DataMember]
        public Guid CheckTaxId { get; set; }
            [DataMember]
        public Guid TaxId { get; set; }
            [DataMember]
        public decimal TaxRate { get; set; }
            [DataMember]
        public decimal TaxableSales { get; set; }
            [DataMember]
        public decimal ExemptSales { get; set; }
            [DataMember]
        public decimal Tax { get; set; }
            [DataMember]
        public decimal Forgiven { get; set; }
            [DataMember]
        public decimal Owed { get; set; }
    }
}
