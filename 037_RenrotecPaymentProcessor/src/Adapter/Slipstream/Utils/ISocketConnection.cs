namespace Renrotec.PaymentProcessor.Adapter.Slipstream.Utils
{
    using System;

    /// <summary>
    /// Interface for socket communication
    /// </summary>
    public interface ISocketConnection : IDisposable
    {
        /// <summary>
        /// Buffer size
        /// </summary>
        int ReceiveBufferSize { get; }

        /// <summary>
        /// Is the socket connected ?
        /// </summary>
        bool Connected { get; }

        /// <summary>
        /// Connect to the socket
        /// </summary>
        void Connect(string host, int port);

        /// <summary>
        /// Close the socket
        /// </summary>
        void Close();

        /// <summary>
        /// New Connection
        /// </summary>
        /// <returns>New Connection</returns>
        ISocketConnection NewConnection();

        /// <summary>
        /// Write to the socket
        /// </summary>
        /// <param name="buffer">buffer</param>
        /// <param name="offset">offset</param>
        /// <param name="length">length</param>
        void WriteAsync(byte[] buffer, int offset, int length);

        /// <summary>
        /// Read from socket
        /// </summary>
        /// <param name="buffer">buffer</param>
        /// <param name="offset">offset</param>
        /// <param name="length">length</param>
        /// <returns>Bytes read</returns>
        int Read(byte[] buffer, int offset, int length);
    }
}
