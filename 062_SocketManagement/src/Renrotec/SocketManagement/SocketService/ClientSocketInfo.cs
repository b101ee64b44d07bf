using System;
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
        /// The text of the first count bytes received, up to the '\0' that ends a message.
        /// </summary>
        public string GetStringFromDataBuffer(int count)
        {
            return Encoding.UTF8.GetString(DataBuffer, 0, count).TrimEnd('\0');
        }
    }
}
