namespace CyvoFen.Reporting.BI.DTO.Sales.OrderItems
{
    using System;
    using System.Collections.Generic;
    using System.Runtime.Serialization;

    /// <summary>
    /// Implementation of the OrderItemComponent interface.
    /// </summary>
    [Serializable]
    [DataContract]
    public class OrderItemComponent : IOrderItemComponent
    {
        /// <summary>
        /// Gets or sets the value of the OrderItemComponentId property.
        /// </summary>
        [DataMember]
        public Guid OrderItemComponentId { get; set; }

        /// <summary>
        /// Gets or sets the value of the ComponentId property.
        /// </summary>
        [DataMember]
        public Guid ComponentId { get; set; }

        /// <summary>
        /// Gets or sets the placement location of the component
        /// </summary>
        [DataMember]
        public PlacementLocationTag PlacementLocation { get; set; }

        /// <summary>
        /// Gets or sets the name.
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets the price.
        /// </summary>
        [DataMember]
        public decimal Price { get; set; }

        /// <summary>
        /// Gets or sets the pricing override for an button
        /// </summary>
        [DataMember]
        public Guid? PricingOverrideId { get; set; }

        /// <summary>
        /// Gets or sets the tax.
        /// </summary>
        [DataMember]
        public decimal Tax { get; set; }

        /// <summary>
        /// This list is not created anywhere in the class, so it is null on a new instance. It
        /// stays null until assigned or deserialized from a payload that includes it. Check it
        /// before iterating.
        /// </summary>
        [DataMember]
        public List<OrderItemServingOption> MenuItemComponentServingOptions { get; set; }

        /// <summary>
        /// Gets or sets the value of the CoverCount property.
        /// </summary>
        [DataMember]
        public decimal CoverCount { get; set; }

        /// <summary>
        /// Nullable like OrderItem.ExternalCode, so a component without a code serializes as null
        /// rather than zero. Name is the only property here without DataMember, so it is never sent
        /// in the data contract.
        /// </summary>
        [DataMember]
        public int? ExternalCode { get; set; }
    }
}
