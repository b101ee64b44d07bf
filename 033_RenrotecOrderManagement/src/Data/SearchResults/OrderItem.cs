/*
 * Serializable line-item snapshot for search results, holding identity, menu item type and name,
 * and money figures. ParentOrderItemId is nullable while OrderItemId is not, and Quantity is
 * decimal, so fractional quantities can be represented.
 */
using Renrotec.DAL.DTO.OrderItems;
using System;
using System.Runtime.Serialization;

namespace Renrotec.OrderManagement.Data.SearchResults
{
    [Serializable]
    [DataContract]
    public class OrderItem
    {
        [DataMember]
        public Guid? ParentOrderItemId { get; set; }

        [DataMember]
        public Guid OrderItemId { get; set; }

        [DataMember]
        public int MenuItemType { get; set; }

        [DataMember]
        public string MenuItemName { get; set; }

        [DataMember]
        public decimal Tax { get; set; }

        [DataMember]
        public decimal ExtendedPrice { get; set; }

        [DataMember]
        public decimal Price { get; set; }

        [DataMember]
        public decimal Quantity { get; set; }
    }
}
