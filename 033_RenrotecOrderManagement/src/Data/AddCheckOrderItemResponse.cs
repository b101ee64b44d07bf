/*
 * Per-item result of adding an order item to a check. It reports the item and menu ids, the tax
 * figures, and a nullable prep timestamp.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Renrotec.DAL.DTO.OrderItems;
using Renrotec.DAL.DTO.Configuration;

namespace Renrotec.OrderManagement.Data
{
    [Serializable]
    [DataContract]
    public class AddCheckOrderItemResponse
    {
        [DataMember]
        public Guid OrderItemId { get; set; }

        [DataMember]
        public Guid MenuItemId { get; set; }
        
        [DataMember]
        public decimal Tax { get; set; }

        /// <summary>
        /// There is no constructor, so this list is null until it is assigned.
        /// </summary>
        [DataMember]
        public List<OrderItemTax> OrderItemTaxes { get; set; }

        [DataMember]
        public bool IsTaxable { get; set; }

        [DataMember]
        public DateTime? SentForPrepOn { get; set; }

    }
}
