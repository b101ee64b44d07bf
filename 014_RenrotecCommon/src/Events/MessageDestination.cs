using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Renrotec.Common.Events
{
    /// <summary>
    /// Where an event's message goes: the devices the local server sends it to, and whether it is
    /// also broadcast to the local listeners.
    /// </summary>
    [DataContract]
    public class MessageDestination
    {
        private List<Guid> _devices;

        public MessageDestination()
        {
            BroadcastLocalMessages = true;
        }

        [DataMember]
        public bool BroadcastLocalMessages { get; set; }

        [DataMember]
        public List<Guid> Devices
        {
            get { return _devices ?? (_devices = new List<Guid>()); }
            set { _devices = value; }
        }
    }
}
