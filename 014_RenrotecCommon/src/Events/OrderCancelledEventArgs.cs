/*
 * Order-changed event data whose action is always OrderCancelled; callers supply only the session,
 * device and location.
 */
using System;
using System.Runtime.Serialization;

namespace Renrotec.Common.Events
{
    [DataContract]
    public class OrderCancelledEventArgs : OrderChangedEventArgs
    {
        public OrderCancelledEventArgs(Guid sessionId, Guid deviceId, Guid locationId)
            : base(sessionId, deviceId, locationId, OrderChangedEventType.OrderCancelled)
        {
        }
    }
}
