/*
 * Implements IRemoteCommunicator on the one TcpClient created with each object. Connect opens it,
 * and WriteAsync and Read work on its network stream. NewConnection returns a separate instance
 * with its own client. Close and Dispose both close the client.
 */
using System.Net.Sockets;
using System.Threading.Tasks;

namespace CyvoFen.OrderEntry.PmsManagement
{
    /// <summary>
    /// IRemoteCommunicator over a TCP connection to the PMS interface host.
    /// </summary>
    public class TcpRemoteCommunicator : IRemoteCommunicator
    {
        private readonly TcpClient _client = new TcpClient();

        public int ReceiveBufferSize
        {
            get { return _client.ReceiveBufferSize; }
        }

        public bool Connected
        {
            get { return _client.Connected; }
        }

        public void Connect(string host, int port)
        {
            _client.Connect(host, port);
        }

        public void Close()
        {
            _client.Close();
        }

        public IRemoteCommunicator NewConnection()
        {
            return new TcpRemoteCommunicator();
        }

        /// <summary>
        /// GetStream throws while the client is not connected, so Connect has to come first.
        /// </summary>
        public Task WriteAsync(byte[] buffer, int offset, int length)
        {
            return _client.GetStream().WriteAsync(buffer, offset, length);
        }

        /// <summary>
        /// Blocks until data arrives. Returns the number of bytes read, at most length, or 0 once
        /// the remote side has closed.
        /// </summary>
        public int Read(byte[] buffer, int offset, int length)
        {
            return _client.GetStream().Read(buffer, offset, length);
        }

        public void Dispose()
        {
            _client.Close();
        }
    }
}
