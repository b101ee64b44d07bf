/*
 * Sends a command to one device, identified by Guid, as a RenrotecMessage or plain string.
 */
using System;
using Renrotec.Common.Messages;

namespace Renrotec.SocketManagement
{
    public interface ISocketManager
    {
        void SendCommand(RenrotecMessage message, Guid deviceId);
        void SendCommand(string message, Guid deviceId);
    }
}
