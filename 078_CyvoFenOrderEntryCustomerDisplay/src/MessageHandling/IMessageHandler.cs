using Renrotec.Common.Messages;

namespace CyvoFen.OrderEntry.CustomerDisplay.MessageHandling
{
    /// <summary>
    /// Reads one kind of order-entry message and shows it on a display.
    /// </summary>
    public interface IMessageHandler
    {
        void DeserializePayloadAndDisplay(RenrotecMessage message, ICustomerDisplay display);
    }
}
