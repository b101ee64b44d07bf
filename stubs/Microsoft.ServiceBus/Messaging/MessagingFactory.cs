// Stand-in for Microsoft.ServiceBus.Messaging.MessagingFactory (WindowsAzure.ServiceBus): creates receivers on entity paths.
namespace Microsoft.ServiceBus.Messaging
{
    public sealed class MessagingFactory
    {
        private readonly Broker _broker;

        private MessagingFactory(Broker broker)
        {
            _broker = broker;
        }

        public static MessagingFactory CreateFromConnectionString(string connectionString)
        {
            return new MessagingFactory(Broker.ForConnectionString(connectionString));
        }

        public MessageReceiver CreateMessageReceiver(string entityPath, ReceiveMode receiveMode)
        {
            return new MessageReceiver(_broker.GetEntity(entityPath), receiveMode);
        }
    }
}
