/*
 * Event data for a pre-order change: the session, device and location, plus the action performed,
 * serialized as a data member with a private setter.
 */
using System;
using System.Runtime.Serialization;

namespace Renrotec.Common.Events
{
    [DataContract]
    public class PreOrderChangedEventArgs : SessionChangedEventArgs
    {
        public PreOrderChangedEventArgs(Guid sessionId, Guid deviceId, Guid locationId, PreOrderChangedEventType actionPerformed)
            : base(sessionId, deviceId, locationId)
        {
            ActionPerformed = actionPerformed;
        }

        [DataMember]
        public virtual PreOrderChangedEventType ActionPerformed { get; private set; }
    }
}
