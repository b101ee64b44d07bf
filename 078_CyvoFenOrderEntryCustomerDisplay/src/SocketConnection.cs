/*
 * Wraps a TcpClient behind ISocketConnection. Connect must run before any read or write, because
 * it is the only place the network stream is obtained. Read and write failures are swallowed and
 * reported through return values rather than exceptions. Disposal closes the stream and client
 * once; the finalizer path touches neither.
 */
using System;
using System.Net.Sockets;
using System.Threading.Tasks;

namespace CyvoFen.OrderEntry.CustomerDisplay
{
    public class SocketConnection : ISocketConnection, IDisposable
    {
        private readonly TcpClient _tcpClient;
        private NetworkStream _stream;

        public SocketConnection()
        {
            _tcpClient = new TcpClient {ReceiveTimeout = 5000};
        }

        public int ReceiveBufferSize
        {
            get { return _tcpClient.ReceiveBufferSize; }
        }

        public bool Connected
        {
            get
            {
                var socket = _tcpClient.Client;
                // Guards a null underlying socket; Socket.Connected reflects the state as of the
                // last operation, not a live check.
                return socket != null && socket.Connected;
            }
        }

        public void Connect(string host, int port)
        {
            _tcpClient.Connect(host, port);
            _stream = _tcpClient.GetStream();
        }

        public void Close()
        {
            _tcpClient.Close();
        }

        /// <summary>
        /// Returns a separate, unconnected instance and leaves this one untouched.
        /// </summary>
        public ISocketConnection NewConnection()
        {
            return new SocketConnection();
        }

        /// <summary>
        /// Any exception, including a stream never opened by Connect, becomes false.
        /// </summary>
        public virtual async Task<bool> WriteAsync(byte[] buffer, int offset, int length)
        {
            try
            {
                await _stream.WriteAsync(buffer, offset, length);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// A failure returns 0, the same value a stream read returns when the remote end closes, so
        /// callers cannot tell the two apart.
        /// </summary>
        public virtual async Task<int> ReadAsync(byte[] buffer, int offset, int length)
        {
            try
            {
                return await _stream.ReadAsync(buffer, offset, length);
            }
            catch (Exception)
            {
                return 0;
            }
        }

        #region IDisposable Members

        private bool _disposed;
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        private void Dispose(bool disposing)
        {
            if (_disposed)
            {
                return;
            }

            // Only the explicit Dispose path releases the stream and client; from the finalizer
            // only the flag is set.
            if (disposing)
            {
                _stream?.Dispose();
                _tcpClient.Close();
            }
            _disposed = true;
        }

        ~SocketConnection()
        {
            Dispose(false);
        }

        #endregion
    }
}
