// Stand-in for Microsoft.ServiceBus.Messaging.ReceiveMode (WindowsAzure.ServiceBus).
namespace Microsoft.ServiceBus.Messaging
{
    public enum ReceiveMode
    {
        PeekLock = 0,
        ReceiveAndDelete = 1
    }
}
