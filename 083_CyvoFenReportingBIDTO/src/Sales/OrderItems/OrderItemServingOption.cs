namespace CyvoFen.Reporting.BI.DTO.Sales.OrderItems
{
    using System;
    using System.Runtime.Serialization;

    /// <summary>
    /// Implementation of the IOrderItemServingOption interface.
    /// </summary>
    [Serializable]
    [DataContract]
    public class OrderItemServingOption : IOrderItemServingOption
    {
        /// <summary>
        /// Gets or sets the value of the Price property.
        /// </summary>
        [DataMember]
        public decimal Price { get; set; }

        /// <summary>
        /// Gets or sets the value of the Tax property.
        /// </summary>
        [DataMember]
        public decimal Tax { get; set; }

        /// <summary>
        /// Gets or sets the value of the OrderItemServingOptionId property.
        /// </summary>
        [DataMember]
        public Guid OrderItemServingOptionId { get; set; }

        /// <summary>
        /// Gets or sets the value of the ServingOptionId property.
        /// </summary>
        [DataMember]
        public Guid ServingOptionId { get; set; }

        /// <summary>
        /// Gets or sets the pricing override for an button
        /// </summary>
        [DataMember]
        public Guid? PricingOverrideId { get; set; }
    }
}
