/*
 * Wraps a TcpClient for one request/response exchange. Connect opens it and captures the network
 * stream that WriteAsync and Read use, so Connect must come first. Writes are started without
 * waiting, reads block up to the receive timeout, and Close or Dispose release the client.
 */
using System;
using System.Net.Sockets;

namespace Renrotec.PaymentProcessor.Adapter.Slipstream.Utils
{
    internal sealed class SocketConnection : ISocketConnection, IDisposable
    {
        private readonly TcpClient _tcpClient;
        private NetworkStream _stream;
        private bool _disposed;

        public SocketConnection()
        {
            _tcpClient = new TcpClient();

            // Each Read blocks at most 5000 ms before failing.
            _tcpClient.ReceiveTimeout  = 5000;

        }

        ~SocketConnection()
        {
            Dispose(false);
        }
        public int ReceiveBufferSize
        {
            get { return _tcpClient.ReceiveBufferSize; }
        }

        /// <summary>
        /// Reports the underlying socket's last known state, or false when there is no socket.
        /// </summary>
        public bool Connected
        {
            get
            {
                var socket = _tcpClient.Client;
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

        public ISocketConnection NewConnection()
        {
            return new SocketConnection();
        }

        public void WriteAsync(byte[] buffer, int offset, int length)
        {
          _stream.WriteAsync(buffer,offset, length);
        
        }

        /// <summary>
        /// Returns the byte count read; any exception, including a receive timeout, is swallowed
        /// and reported as 0, the same value a closed connection gives.
        /// </summary>
        public int Read(byte[] buffer, int offset, int length)
        {
            int receiveBytes;

            try
            {
                receiveBytes = _stream.Read(buffer, offset, length);
            }
            catch(Exception)
            {
                buffer = null;
                receiveBytes= 0;
            }

            return receiveBytes;
        }
        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Runs once; the finalizer path (disposing false) only sets the flag and leaves the stream
        /// and client to their own finalizers.
        /// </summary>
        private void Dispose(bool disposing)
        {
            if(_disposed)
            {
                return;
            }
            if(disposing)
            {
                if(_stream != null)
                {
                    _stream.Dispose();
                }
                _tcpClient.Close();
            }
            _disposed = true;
        }

    }
}
