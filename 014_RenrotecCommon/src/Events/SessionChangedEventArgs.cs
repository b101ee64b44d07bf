/*
 * Base event data for changes to a session, carrying the session, device and location ids plus the
 * Added, Removed and TotalCount values that subclasses fill in. Each constructor chains to the
 * next smaller one and adds one id.
 */
using System;
using System.Runtime.Serialization;
using Renrotec.DAL.DTO.OrderItems;

namespace Renrotec.Common.Events
{
    [DataContract]
    public class SessionChangedEventArgs : RenrotecEventArgs
    {
        protected SessionChangedEventArgs() { }
        public SessionChangedEventArgs(Guid sessionId) : this()
        {
            SessionId = sessionId;
        }

        public SessionChangedEventArgs(Guid sessionId, Guid deviceId) : this(sessionId)
        {
            DeviceId = deviceId;
        }

        public SessionChangedEventArgs(Guid sessionId, Guid deviceId, Guid locationId) : this(sessionId, deviceId)
        {
            LocationId = locationId;
        }

        /// <summary>
        /// Chains to the two-id constructor and sets LocationId itself, then passes the broadcast
        /// choice to the inherited Destination.
        /// </summary>
        public SessionChangedEventArgs(Guid sessionId, Guid deviceId, Guid locationId, bool broadcastLocalMessages) : this(sessionId, deviceId)
        {
            LocationId = locationId;
            Destination.BroadcastLocalMessages = broadcastLocalMessages;
        }
        [DataMember]
        public virtual Guid SessionId { get; set; }

        [DataMember]
        public virtual bool Added { get; set; }

        [DataMember]
        public virtual bool Removed { get; set; }

        [DataMember]
        public virtual int TotalCount { get; set; }
        /// <summary>
        /// Without DataMember, these two flags are left out of data contract serialization.
        /// </summary>
        public bool SuppressSnapshot { get; set; }
        public bool SuppressMessagePublication { get; set; }
    }
}
