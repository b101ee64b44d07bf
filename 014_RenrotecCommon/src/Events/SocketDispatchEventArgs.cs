using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Renrotec.Common.Messages;

namespace Renrotec.Common.Events
{
    /// <summary>
    /// A message handed to the socket server, with the devices it is to be sent to.
    /// </summary>
    [DataContract]
    public class SocketDispatchEventArgs : RenrotecEventArgs
    {
        public SocketDispatchEventArgs(RenrotecMessage message, IEnumerable<Guid> deviceIds)
            : base(message.SourceId, message)
        {
            if (deviceIds != null)
            {
                Destination.Devices.AddRange(deviceIds);
            }
        }
    }
}
