/*
 * Event data for a parked session change: the session, device and location, with no action value.
 */
using System;
using System.Runtime.Serialization;

namespace Renrotec.Common.Events
{
    [DataContract]
    public class ParkedSessionChangedEventArgs : SessionChangedEventArgs
    {
        public ParkedSessionChangedEventArgs(Guid sessionId, Guid deviceId, Guid locationId)
            : base(sessionId, deviceId, locationId)
        {
        }
    }
}
