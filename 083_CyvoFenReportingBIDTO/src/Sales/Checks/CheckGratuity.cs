/*
 * Serializable gratuity applied to a check. It holds its amounts, the tax flags from ITaxable and
 * a list of CheckGratuityTax entries, which the constructor starts empty.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using CyvoFen.Reporting.BI.DTO.Interface;


namespace CyvoFen.Reporting.BI.DTO.Sales.Checks
{
    [Serializable, DataContract]
    public class CheckGratuity : ITaxable
    {
        public CheckGratuity()
        {
            CheckGratuityTaxes = new List<CheckGratuityTax>();
        }
        [DataMember]
        public Guid CheckGratuityId { get; set; }
        [DataMember]
        public Guid GratuityId { get; set; }
        [DataMember]
        public Guid CheckId { get; set; }
        [DataMember]
        public string Name { get; set; }
        [DataMember]
        public decimal ApplyAmount { get; set; }
        /// <summary>
        /// ExtendedPrice is an alias with no storage of its own, so setting it to 5 makes
        /// GratuityAmount 5. Both are DataMembers, so the amount is written twice, and when
        /// reading, whichever setter runs last decides the value.
        /// </summary>
        [DataMember]
        public decimal ExtendedPrice
        {
            get { return GratuityAmount; }
            set { GratuityAmount = value; }
        }
        [DataMember]
        public decimal GratuityAmount { get; set; }
        /// <summary>
        /// GratuityTaxAmount and TotalGratuityAmount are stored, not derived from GratuityAmount or
        /// from the tax list.
        /// </summary>
        [DataMember]
        public decimal GratuityTaxAmount { get; set; }
        [DataMember]
        public decimal TotalGratuityAmount { get; set; }
        [DataMember]
        public bool IsTaxable { get; set; }
        [DataMember]
        public bool TaxExempt { get; set; }
        [DataMember]
        public List<CheckGratuityTax> CheckGratuityTaxes { get; set; }
    }
}
