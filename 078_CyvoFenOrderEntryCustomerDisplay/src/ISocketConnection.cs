/*
 * Abstracts a TCP connection to a display controller. WriteAsync reports success as a bool, and
 * NewConnection hands back a fresh object to reconnect with.
 */
using System.Threading.Tasks;

namespace CyvoFen.OrderEntry.CustomerDisplay
{
    /// <summary>
    /// A TCP connection to a display controller.
    /// </summary>
    public interface ISocketConnection
    {
        int ReceiveBufferSize { get; }

        bool Connected { get; }

        void Connect(string host, int port);

        void Close();

        ISocketConnection NewConnection();

        Task<bool> WriteAsync(byte[] buffer, int offset, int length);

        Task<int> ReadAsync(byte[] buffer, int offset, int length);
    }
}
