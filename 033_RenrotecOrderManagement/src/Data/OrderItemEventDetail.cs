/*
 * Event payload for order items, generic over the event type value T. It carries the session, the
 * device id, the affected items and adjustments, and optionally a check id. Every constructor ends
 * in the full one, which replaces null lists with empty ones.
 */
using System;
using System.Collections.Generic;
using Renrotec.Common.Session;
using Renrotec.DAL.DTO;
using Renrotec.DAL.DTO.OrderItems;

namespace Renrotec.OrderManagement.Data
{
    public class OrderItemEventDetail<T>
    {
        /// <summary>
        /// The explicitly cast nulls route through the full constructor, so both lists end up empty
        /// and CheckId stays Guid.Empty.
        /// </summary>
        public OrderItemEventDetail(UserSession session, Guid deviceId, T eventType)
            : this(session, deviceId, eventType, (List<OrderItem>)null, (List<OrderAdjustment>)null)
        {
        }
        /// <summary>
        /// Only this overload sets CheckId, and it does so after the chained constructor has run.
        /// Adjustments start as an empty list.
        /// </summary>
        public OrderItemEventDetail(UserSession session, Guid deviceId, T eventType, List<OrderItem> orderItems, Guid checkId)
            : this(session, deviceId, eventType, orderItems, (List<OrderAdjustment>)null)
        {
            CheckId = checkId;
        }
        public OrderItemEventDetail(UserSession session, Guid deviceId, T eventType, List<OrderItem> orderItems, List<OrderAdjustment> adjustments)
        {
            Session = session;
            DeviceId = deviceId;
            EventType = eventType;
            // Null inputs become new empty lists, so consumers can iterate without null checks.
            // Non-null lists are stored by reference as given.
            OrderItems = orderItems ?? new List<OrderItem>();
            OrderItemAdjustments = adjustments ?? new List<OrderAdjustment>();
        }
        public T EventType
        {
            get;
            set;
        }
        public UserSession Session
        {
            get;
            set;
        }
        public Guid DeviceId
        {
            get;
            set;
        }
        public List<OrderItem> OrderItems
        {
            get;
            set;
        }
        public List<OrderAdjustment> OrderItemAdjustments
        {
            get;
            set;
        }
        public Guid CheckId
        {
            get;
            set;
        }
    }
}
