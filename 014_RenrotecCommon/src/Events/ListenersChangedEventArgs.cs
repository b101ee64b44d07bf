/*
 * Event data for a change to a session's listeners, holding the action performed; one constructor
 * also names a device.
 */
using System;
using System.Runtime.Serialization;

namespace Renrotec.Common.Events
{
    [DataContract]
    public class ListenersChangedEventArgs : SessionChangedEventArgs
    {
        /// <summary>
        /// Only the session id goes to the base, so this form sets no device.
        /// </summary>
        public ListenersChangedEventArgs(Guid sessionId, ListenerChangedEventType actionPerformed)
            : base(sessionId)
        {
            ActionPerformed = actionPerformed;
        }

        public ListenersChangedEventArgs(Guid sessionId, Guid deviceId, ListenerChangedEventType actionPerformed)
            : base(sessionId, deviceId)
        {
            ActionPerformed = actionPerformed;
        }

        [DataMember]
        public virtual ListenerChangedEventType ActionPerformed { get; private set; }
    }
}
