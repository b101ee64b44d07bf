using System;
using System.Runtime.Serialization;

namespace Renrotec.Common.Events
{
    /// <summary>
    /// A system-wide event (end of day, alerts): who raised it, on which device and server, and what was done.
    /// </summary>
    [DataContract]
    public class SystemEventArgs : RenrotecEventArgs
    {
        public SystemEventArgs(Guid deviceId, Guid userId, Guid systemId, Guid serverId, SystemEventType actionPerformed)
        {
            DeviceId = deviceId;
            UserId = userId;
            SystemId = systemId;
            ServerId = serverId;
            ActionPerformed = actionPerformed;
        }

        [DataMember]
        public Guid UserId { get; set; }

        [DataMember]
        public Guid SystemId { get; set; }

        [DataMember]
        public Guid ServerId { get; set; }

        [DataMember]
        public SystemEventType ActionPerformed { get; set; }
    }
}
