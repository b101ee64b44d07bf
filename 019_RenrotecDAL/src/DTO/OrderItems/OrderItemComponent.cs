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

        /// <summary>
        /// The menu component this one was chosen from, set by the kitchen sorters from the menu
        /// configuration.
        /// </summary>
        public MenuItems.Component ComponentReference { get; set; }

        /// <summary>
        /// The clone gets its own serving option list (holding the same options), so options can
        /// be removed from the clone alone.
        /// </summary>
        public OrderItemComponent Clone()
        {
            var clone = (OrderItemComponent)MemberwiseClone();
            clone.MenuItemComponentServingOptions = new List<OrderItemServingOption>(MenuItemComponentServingOptions);
            return clone;
        }
    }
}
