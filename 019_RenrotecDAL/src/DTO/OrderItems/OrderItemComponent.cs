using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Renrotec.DAL.DTO.OrderItems
{
    /// <summary>
    /// Component (modifier) chosen for an order item, where it is placed, its price and tax, and
    /// the serving options chosen for it.
    /// </summary>
    [DataContract]
    [Serializable]
    public class OrderItemComponent
    {
        public OrderItemComponent()
        {
            MenuItemComponentServingOptions = new List<OrderItemServingOption>();
        }

        [DataMember]
        public Guid OrderItemComponentId { get; set; }

        [DataMember]
        public Guid ComponentId { get; set; }

        [DataMember]
        public PlacementLocationTag PlacementLocation { get; set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public decimal Price { get; set; }

        [DataMember]
        public Guid? PricingOverrideId { get; set; }

        [DataMember]
        public decimal Tax { get; set; }

        [DataMember]
        public List<OrderItemServingOption> MenuItemComponentServingOptions { get; set; }

        [DataMember]
        public decimal CoverCount { get; set; }

        [DataMember]
        public int? ExternalCode { get; set; }
    }
}
