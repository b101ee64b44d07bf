using System;
using System.Runtime.Serialization;

namespace Renrotec.SocketManagement.SocketService
{
    /// <summary>
    /// A message a device sends over its socket: its registration or a keep-alive ping.
    /// </summary>
    [DataContract]
    public class SocketMessage
    {
        public SocketMessage()
        {
            CreateDate = DateTime.UtcNow;
        }

        [DataMember]
        public Guid SenderDeviceId { get; set; }

        [DataMember]
        public SocketMessageType Type { get; set; }

        [DataMember]
        public DateTime CreateDate { get; set; }
    }
}
