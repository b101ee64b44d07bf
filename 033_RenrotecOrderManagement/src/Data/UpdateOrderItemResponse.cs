/*
 * Per-item result of updating an order item: its id, menu item id, tax amount, and whether it is
 * taxable.
 */
using System;
using System.Runtime.Serialization;
using Renrotec.DAL.DTO.OrderItems;

namespace Renrotec.OrderManagement.Data
{
    [Serializable]
    [DataContract]
    public class UpdateOrderItemResponse
    {
        [DataMember]
        public Guid OrderItemId { get; set; }

        [DataMember]
        public Guid MenuItemId { get; set; }

        [DataMember]
        public decimal Tax { get; set; }

        [DataMember]
        public bool IsTaxable { get; set; }
    }
}
