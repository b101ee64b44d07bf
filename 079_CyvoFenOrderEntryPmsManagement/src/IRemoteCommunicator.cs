/*
 * Wraps a connection to a remote host. It connects by host and port, writes asynchronously, reads
 * synchronously into a buffer, and can create a fresh connection with NewConnection.
 */
using System;
using System.Threading.Tasks;

namespace CyvoFen.OrderEntry.PmsManagement
{
    public interface IRemoteCommunicator : IDisposable
    {
        int ReceiveBufferSize { get; }
        bool Connected { get; }
        void Connect(string host, int port);
        void Close();
        IRemoteCommunicator NewConnection();
        Task WriteAsync(byte[] buffer, int offset, int length);
        int Read(byte[] buffer, int offset, int length);
    }
}
