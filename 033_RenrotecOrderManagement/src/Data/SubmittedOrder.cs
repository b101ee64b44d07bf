/*
 * In-process description of an order submission. It records the session, device, check and item
 * ids, order type, guest name, submitting user, and whether and at what priority it goes to the
 * kitchen.
 */
using Renrotec.Common.Session;
using Renrotec.DAL.DTO;
using Renrotec.DAL.DTO.OrderItems;
using System;
using System.Collections.Generic;

namespace Renrotec.OrderManagement.Data
{
    public class SubmittedOrder
    {
        public UserSession UserSession { get; set; }
        public Guid DeviceId { get; set; }
        public Guid CheckId { get; set; }  
        /// <summary>
        /// There is no constructor, so OrderItemIds is null unless it is assigned.
        /// </summary>
        public List<Guid> OrderItemIds { get; set; }
        public OrderType OrderType { get; set; }
        public string GuestName { get; set; }
        public Guid? SubmittedByUserId { get; set; }
        public bool SubmitToKitchen { get; set; }
        public KitchenPriority KitchenPriority { get; set; }
    }
}
