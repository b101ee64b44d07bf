/*
 * Event data for a device's location change: the device, the location, the action performed and,
 * optionally, the session, with the action serialized as a data member.
 */
using System;
using System.Runtime.Serialization;

namespace Renrotec.Common.Events
{
    [DataContract]
    public class DeviceLocationChangedEventArgs : SessionChangedEventArgs
    {
        /// <summary>
        /// With no session id given, Guid.Empty is passed as the session to the four-argument
        /// constructor.
        /// </summary>
        public DeviceLocationChangedEventArgs(Guid deviceId, Guid locationId, DeviceLocationChangedEventType actionPerformed)
            : this(deviceId, locationId, actionPerformed, Guid.Empty)
        {
        }

        /// <summary>
        /// The parameters come device first, but the base receives the session id first.
        /// </summary>
        public DeviceLocationChangedEventArgs(Guid deviceId, Guid locationId, DeviceLocationChangedEventType actionPerformed, Guid sessionId)
            : base(sessionId, deviceId, locationId)
        {
            ActionPerformed = actionPerformed;
        }

        [DataMember]
        public virtual DeviceLocationChangedEventType ActionPerformed { get; private set; }
    }
}
