using System;
using System.Runtime.Serialization;

namespace Renrotec.DAL.DTO.Taxes
{
    /// <summary>
    /// Tax applied to a taxable object: the rate used, the amount computed, and how much of it is
    /// forgiven or still owed.
    /// </summary>
    [DataContract]
    [Serializable]
    public abstract class TaxBase
    {
        [DataMember]
        public Guid TaxId { get; set; }

        [DataMember]
        public decimal TaxRate { get; set; }

        [DataMember]
        public decimal Tax { get; set; }

        [DataMember]
        public decimal Forgiven { get; set; }

        [DataMember]
        public decimal Owed { get; set; }

        /// <summary>
        /// Sets the tax amount; on a tax-exempt object all of it is forgiven, otherwise all of it is
        /// owed.
        /// </summary>
        public void UpdateTaxAmount(decimal amount, bool taxExempt)
        {
            Tax = amount;
            Owed = taxExempt ? 0 : amount;
            Forgiven = taxExempt ? amount : 0;
        }
    }
}
