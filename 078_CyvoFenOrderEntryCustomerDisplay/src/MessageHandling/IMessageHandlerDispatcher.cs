using Renrotec.Common.Events;
using Renrotec.Common.Messages;

namespace CyvoFen.OrderEntry.CustomerDisplay.MessageHandling
{
    /// <summary>
    /// Hands each message to the handler registered for its event.
    /// </summary>
    public interface IMessageHandlerDispatcher
    {
        void Handle(RenrotecMessage message, ICustomerDisplay display);

        void RegisterHandler<T>(RenrotecEvent renrotecEvent) where T : IMessageHandler;
    }
}
