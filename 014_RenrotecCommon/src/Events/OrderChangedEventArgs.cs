/*
 * Event data for a change to a session's order. It records which OrderChangedEventType happened,
 * maps that type onto the inherited Added and Removed flags, and carries the affected order items
 * and adjustments. The Guid-based constructors set the flags. The UserSession constructors chain
 * into them and take SessionId and LocationId from the session, so every path sets the flags the
 * same way.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using Renrotec.Common.Session;
using Renrotec.DAL.DTO;
using Renrotec.DAL.DTO.OrderItems;

namespace Renrotec.Common.Events
{
    /// <summary>
    /// Triggered when the Dining Offer is modified, but not submitted, or when the Dining Offer is submitted.
    /// Triggered when the check count on the Dining Offer is modified.
    /// </summary>
    [DataContract]
    public class OrderChangedEventArgs : SessionChangedEventArgs
    {
        private List<OrderItem> _orderItems;
        protected OrderChangedEventArgs() { }

        public OrderChangedEventArgs(Guid sessionId, Guid deviceId, Guid locationId, OrderChangedEventType actionPerformed) : base(sessionId, deviceId, locationId)
        {
            ActionPerformed = actionPerformed;
            // ItemsAdded sets Added, while ItemsRemoved and OrderCancelled both set Removed; any
            // other type leaves both flags false.
            switch (actionPerformed)
            {
                case OrderChangedEventType.ItemsAdded:
                    Added = true;
                    break;
                case OrderChangedEventType.ItemsRemoved:
                case OrderChangedEventType.OrderCancelled:
                    Removed = true;
                    break;
            }
        }

        public OrderChangedEventArgs(Guid sessionId, Guid deviceId, Guid locationId, OrderChangedEventType actionPerformed, bool broadcastLocalMessages) : base(sessionId, deviceId, locationId, broadcastLocalMessages)
        {
            ActionPerformed = actionPerformed;
            switch (actionPerformed)
            {
                case OrderChangedEventType.ItemsAdded:
                    Added = true;
                    break;
                case OrderChangedEventType.ItemsRemoved:
                case OrderChangedEventType.OrderCancelled:
                    Removed = true;
                    break;
            }
        }

        /// <summary>
        /// A null orderItems is stored as it is; the OrderItems getter then hands back a new empty
        /// list on first read.
        /// </summary>
        public OrderChangedEventArgs(UserSession session, Guid deviceId, OrderChangedEventType actionPerformed, List<OrderItem> orderItems, bool broadcastLocalMessages)
            : this(session.SessionId, deviceId, session.LocationId, actionPerformed, broadcastLocalMessages)
        {
            OrderItems = orderItems;
        }

        /// <summary>
        /// Always passes broadcastLocalMessages as true, so callers that supply adjustments cannot
        /// turn local broadcasting off here.
        /// </summary>
        public OrderChangedEventArgs(UserSession session, Guid deviceId, OrderChangedEventType actionPerformed, List<OrderItem> orderItems, List<OrderAdjustment> adjustments)
            : this(session, deviceId, actionPerformed, orderItems, broadcastLocalMessages: true)
        {
            Adjustments = adjustments;
        }

        [DataMember]
        public virtual List<OrderAdjustment> Adjustments { get; set; }

        [DataMember]
        public virtual OrderChangedEventType ActionPerformed { get; private set; }

        [DataMember]
        public virtual List<OrderItem> OrderItems
        {
            get { return _orderItems ?? (_orderItems = new List<OrderItem>()); }
            private set { _orderItems = value; }
        }

        /// <summary>
        /// Reads the field rather than the property, so asking for ids never creates the item list;
        /// an unset list gives a new empty list, and edits to the returned list do not reach the
        /// items.
        /// </summary>
        [DataMember]
        public virtual List<Guid> OrderItemIds => _orderItems == null ? new List<Guid>() : _orderItems.Select(oi => oi.OrderItemId).ToList();
    }
}
