/*
 * Serializable line for a gratuity on a check, carrying its amounts, tax flags and a list of
 * per-tax entries. TaxablePrice and the obsolete ExtendedPrice both read and write GratuityAmount,
 * so all three always show the same value. UpdateGratuityInfo sets the tax flags from a Gratuity
 * definition.
 */
using Renrotec.DAL.DTO.Taxes;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;

namespace Renrotec.DAL.DTO.Payments
{
    [DataContract()]
    [Serializable()]
    public class CheckGratuity
    {
        public CheckGratuity()
        {
            // The constructor starts the tax list empty, but DataContractSerializer does not run
            // constructors, so a deserialized instance gets its list only from the data.
            this.CheckGratuityTaxes = new List<CheckGratuityTax>();
        }

        [DataMember()]
        public Guid CheckGratuityId { get; set; }

        [DataMember()]
        public Guid GratuityId { get; set; }

        [DataMember()]
        public Guid CheckId { get; set; }

        [DataMember()]
        public string Name { get; set; }

        [DataMember()]
        public decimal ApplyAmount { get; set; }

        [DataMember()]
        public decimal TaxablePrice
        {
            // Setting either alias overwrites GratuityAmount, so incoming data with differing
            // values for these three members keeps whichever is set last.
            get { return GratuityAmount; }
            set { GratuityAmount = value; }
        }

        [DataMember()]
        [Obsolete]
        public decimal ExtendedPrice
        {
            get { return GratuityAmount; }
            set { GratuityAmount = value; }
        }

        [DataMember()]
        public decimal GratuityAmount { get; set; }

        [DataMember()]
        public decimal GratuityTaxAmount { get; set; }

        [DataMember()]
        public decimal TotalGratuityAmount { get; set; }

        [DataMember()]
        public bool IsTaxable { get; set; }

        [DataMember()]
        public bool TaxExempt { get; set; }

        [DataMember()]
        public List<CheckGratuityTax> CheckGratuityTaxes { get; set; }

        public void UpdateGratuityInfo(Gratuity gratuity)
        {
            // Taxable only when the gratuity is active and has at least one tax, and TaxExempt is
            // always the opposite, so an inactive gratuity that has taxes ends up exempt.
            IsTaxable = gratuity.IsActive && gratuity.Taxes.Any();
            TaxExempt = !IsTaxable;
        }

        [DataMember()]
        public int CheckGratuitySequenceNumber { get; set; }

        /// <summary>
        /// True when the line comes from a gratuity applied automatically.
        /// </summary>
        [DataMember()]
        public bool IsAutoGratuity { get; set; }
    }
}
