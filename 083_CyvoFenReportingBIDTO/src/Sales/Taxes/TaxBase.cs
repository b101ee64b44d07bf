namespace CyvoFen.Reporting.BI.DTO.Sales.Taxes
{
    using System;
    using System.Runtime.Serialization;

    /// <summary>
    /// The base taxes definition.
    /// </summary>
    [Serializable]
    [DataContract]
    public abstract class TaxBase : ITaxBase
    {
        /// <summary>
        /// Gets or sets the tax id.
        /// </summary>
        [DataMember]
        public Guid TaxId { get; set; }

        /// <summary>
        /// Gets or sets the tax amount.
        /// </summary>
        [DataMember]
        public decimal Tax { get; set; }

        /// <summary>
        /// Gets or sets the amount forgiven if this tax was adjusted on an adjustment.
        /// This is used when an adjustment does not fully cover the tax, most likely
        /// the result of percentage adjustments.
        /// </summary>
        [DataMember]
        public decimal Forgiven { get; set; }

        /// <summary>
        /// Gets or sets the tax amount owed.
        /// </summary>
        [DataMember]
        public decimal Owed { get; set; }
    }
}
