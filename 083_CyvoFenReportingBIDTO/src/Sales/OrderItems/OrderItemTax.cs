namespace CyvoFen.Reporting.BI.DTO.Sales.OrderItems
{
    using System;
    using System.Runtime.Serialization;

    using CyvoFen.Reporting.BI.DTO.Sales.Taxes;

    /// <summary>
    /// The implementation for order item taxes.
    /// </summary>
    [Serializable]
    [DataContract]
    public class OrderItemTax : IOrderItemTax, ITaxBase
    {
        /// <summary>
        /// Gets or sets the order item tax id.
        /// </summary>
        [DataMember]
        public Guid OrderItemTaxId { get; set; }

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
