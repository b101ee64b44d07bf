/*
 * Describes a component added to an order line, where on the item it is placed, and its own price,
 * tax and serving options.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace CyvoFen.Reporting.BI.DTO.Sales.OrderItems
{
    public interface IOrderItemComponent
    {
        [DataMember]
        Guid OrderItemComponentId { get; set; }

        [DataMember]
        Guid ComponentId { get; set; }

        [DataMember]
        PlacementLocationTag PlacementLocation { get; set; }

        /// <summary>
        /// Name is the only member here without a DataMember attribute.
        /// </summary>
        string Name { get; set; }

        [DataMember]
        decimal Price { get; set; }

        [DataMember]
        Guid? PricingOverrideId { get; set; }

        [DataMember]
        decimal Tax { get; set; }

        /// <summary>
        /// Uses the same OrderItemServingOption type as the order line's ServingOptions.
        /// </summary>
        [DataMember]
        List<OrderItemServingOption> MenuItemComponentServingOptions { get; set; }

        [DataMember]
        decimal CoverCount { get; set; }

        [DataMember]
        int? ExternalCode { get; set; }
    }
}
