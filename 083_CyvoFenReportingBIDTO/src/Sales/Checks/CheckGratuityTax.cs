/*
 * Tax line for a check gratuity, built on TaxBase and given its own id.
 */
using System;
using System.Xml.Serialization;
using System.Runtime.Serialization;
using CyvoFen.Reporting.BI.DTO.Sales.Taxes;


namespace CyvoFen.Reporting.BI.DTO.Sales.Checks
{
    [Serializable]
    [DataContract]
    public class CheckGratuityTax : TaxBase
    {
        [DataMember]
        public Guid CheckGratuityTaxId { get; set; }

        /// <summary>
        /// Returns a tax line with a fresh random CheckGratuityTaxId and the given TaxId; every
        /// other field keeps its default.
        /// </summary>
        public static CheckGratuityTax Create(Guid taxId)
        {
            return new CheckGratuityTax
                {
                    CheckGratuityTaxId = Guid.NewGuid()
                    ,
                    TaxId = taxId
                };
        }
    }
}
