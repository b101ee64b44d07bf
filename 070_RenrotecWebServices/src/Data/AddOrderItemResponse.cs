using Renrotec.DAL.DTO;
using Renrotec.DAL.DTO.OrderItems;
using System;
using System.Runtime.Serialization;

namespace Renrotec.WebServices.Data
{
    /// <summary>
    /// Response for AddOrderItem
    /// </summary>
    [Serializable]
    [DataContract]
    public class AddOrderItemResponse
    {
        /// <summary>
        /// The ID of the new order item
        /// </summary>
        [DataMember]
        public Guid OrderItemId { get; set; }

        /// <summary>
        /// The ID of the menu item added
        /// </summary>
        /// <remarks>
        /// Please use OrderItemId for fetching OrderItem information
        /// </remarks>
        [DataMember]
        public Guid MenuItemId { get; set; }

        /// <summary>
        /// The total tax associated with this item
        /// </summary>
        [DataMember]
        public decimal Tax { get; set; }

        /// <summary>
        /// Whether this item is taxable or not
        /// </summary>
        [DataMember]
        public bool IsTaxable { get; set; }

        /// <summary>
        /// Fire and expedite information for expediting this order item.
        /// </summary>
        [DataMember]
        public ExpediteDetails ExpediteDetails { get; set; }
    }
}
