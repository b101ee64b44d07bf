/*
 * Describes a serving option chosen on an order line or component, with its price, tax, the chosen
 * option's id and an optional pricing override.
 */
using System;
using System.Runtime.Serialization;

namespace CyvoFen.Reporting.BI.DTO.Sales.OrderItems
{
    public interface IOrderItemServingOption
    {
        [DataMember]
        decimal Price { get; set; }

        [DataMember]
        decimal Tax { get; set; }

        [DataMember]
        Guid OrderItemServingOptionId { get; set; }

        [DataMember]
        Guid ServingOptionId { get; set; }

        [DataMember]
        Guid? PricingOverrideId { get; set; }

    }
}
