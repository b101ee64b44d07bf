/*
 * Carries a change made to a check during a user session: the action performed, plus optional
 * check, payment, tip, lock, adjustment, gratuity and order item details. It is marked for data
 * contract serialization, so members tagged DataMember travel with the event.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using Renrotec.Common.Infrastructure;
using Renrotec.Common.Session;
using Renrotec.DAL.DTO;
using Renrotec.DAL.DTO.OrderItems;
using Renrotec.DAL.DTO.Payments;

namespace Renrotec.Common.Events
{
    [DataContract]
    public class CheckChangedEventArgs : SessionChangedEventArgs
    {
        private List<OrderItem> _orderItems;

        /// <summary>
        /// Takes the session id and location id from session, so a null session throws
        /// NullReferenceException here.
        /// </summary>
        public CheckChangedEventArgs(UserSession session, Guid deviceId, CheckChangedEventType actionPerformed)
            : base(session.SessionId, deviceId, session.LocationId)
        {
            ActionPerformed = actionPerformed;
        }

        /// <summary>
        /// Chains to the constructor above first, then stores orderItems as given, which may be
        /// null.
        /// </summary>
        public CheckChangedEventArgs(UserSession session, Guid deviceId, CheckChangedEventType actionPerformed, List<OrderItem> orderItems)
            : this(session, deviceId, actionPerformed)
        {
            OrderItems = orderItems;
        }

        /// <summary>
        /// Private setter, so after construction only the constructors (and a serializer) assign
        /// the action.
        /// </summary>
        [DataMember]
        public virtual CheckChangedEventType ActionPerformed { get; private set; }

        [DataMember]
        public virtual Guid CheckId { get; set; }

        [DataMember]
        public virtual Guid PaymentId { get; set; }

        [DataMember]
        public virtual Guid ParentPaymentId { get; set; }

        [DataMember]
        public virtual string PaymentStatus { get; set; }

        [DataMember]
        public virtual decimal ApprovedTipAmount { get; set; }

        [DataMember]
        public virtual LockOriginator LockOriginator { get; set; }

        [DataMember]
        public virtual List<OrderAdjustment> Adjustments { get; set; }

        [DataMember]
        public virtual List<CheckGratuity> Gratuities { get; set; }

        [DataMember]
        public virtual List<OrderItem> OrderItems
        {
            // A null backing field is replaced by a new empty list on first read, so this getter
            // does not return null.
            get { return _orderItems ?? (_orderItems = new List<OrderItem>()); }
            private set { _orderItems = value; }
        }

        [DataMember]
        public virtual List<Guid> OrderItemIds => _orderItems == null ? new List<Guid>() : _orderItems.Select(oi => oi.OrderItemId).ToList();
    }
}
