using System;
using System.Linq;
using System.Net.Sockets;
using System.Text;

namespace Renrotec.SocketManagement.SocketService
{
    /// <summary>
    /// A connected device socket with its receive buffer.
    /// </summary>
    internal class ClientSocketInfo
    {
        public const int BufferSize = 1024;

        private string _unendedMessage = string.Empty;

        public ClientSocketInfo(Socket socket, int clientNumber)
        {
            CurrentSocket = socket;
            ClientNumber = clientNumber;
            EndpointAddress = socket.RemoteEndPoint == null ? null : socket.RemoteEndPoint.ToString();
            CreateDate = DateTime.Now;
            DataBuffer = new byte[BufferSize];
        }

        public ClientSocketInfo(Socket socket, int clientNumber, Guid deviceId)
            : this(socket, clientNumber)
        {
            DeviceId = deviceId;
        }

        public Socket CurrentSocket { get; set; }

        public Guid DeviceId { get; set; }

        public string EndpointAddress { get; private set; }

        public int ClientNumber { get; private set; }

        public DateTime CreateDate { get; private set; }

        public byte[] DataBuffer { get; private set; }

        /// <summary>
        /// The messages that the first count bytes received complete, each ended by a '\0' as the
        /// server ends its own. The text of a message not yet ended waits for the next read.
        /// </summary>
        public string[] GetMessagesFromDataBuffer(int count)
        {
            var parts = (_unendedMessage + Encoding.UTF8.GetString(DataBuffer, 0, count)).Split('\0');
            _unendedMessage = parts[parts.Length - 1];
            return parts.Take(parts.Length - 1).Where(p => p.Length > 0).ToArray();
        }
    }
}
