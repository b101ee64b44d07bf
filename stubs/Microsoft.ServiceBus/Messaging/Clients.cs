// Stand-in for QueueClient, TopicClient and SubscriptionClient of Microsoft.ServiceBus.Messaging (WindowsAzure.ServiceBus).
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Microsoft.ServiceBus.Messaging
{
    public sealed class QueueClient
    {
        private readonly MessageReceiver _receiver;

        private QueueClient(Broker broker, string path, ReceiveMode mode)
        {
            Path = path;
            _receiver = new MessageReceiver(broker.GetEntity(path), mode);
        }

        public string Path { get; private set; }

        public int PrefetchCount
        {
            get { return _receiver.PrefetchCount; }
            // The value is stored but never read, so receives here take one message at a time; the
            // real client prefetches up to this many messages.
            set { _receiver.PrefetchCount = value; }
        }

        public static string FormatDeadLetterPath(string queuePath)
        {
            return Broker.DeadLetterPath(queuePath);
        }

        public static QueueClient CreateFromConnectionString(string connectionString, string path, ReceiveMode mode)
        {
            return new QueueClient(Broker.ForConnectionString(connectionString), path, mode);
        }

        public Task SendAsync(BrokeredMessage message)
        {
            return SendBatchAsync(new[] { message });
        }

        public Task SendBatchAsync(IEnumerable<BrokeredMessage> messages)
        {
            // Sending is not blocked after Close in this stub; the real QueueClient throws
            // OperationCanceledException once closed.
            foreach (var message in messages)
            {
                _receiver.Entity.Enqueue(message);
            }
            return Task.FromResult(0);
        }

        public Task<BrokeredMessage> ReceiveAsync()
        {
            return _receiver.ReceiveAsync();
        }

        public async Task<MessageSession> AcceptMessageSessionAsync()
        {
            return new MessageSession(_receiver.Entity, _receiver.Mode, await _receiver.Entity.AcceptSessionAsync(null));
        }

        public async Task<MessageSession> AcceptMessageSessionAsync(string sessionId)
        {
            return new MessageSession(_receiver.Entity, _receiver.Mode, await _receiver.Entity.AcceptSessionAsync(sessionId));
        }

        public void Close()
        {
            _receiver.Close();
        }
    }

    public sealed class TopicClient
    {
        private readonly Broker _broker;
        private bool _closed;

        private TopicClient(Broker broker, string path)
        {
            _broker = broker;
            Path = path;
        }

        public string Path { get; private set; }

        public static TopicClient CreateFromConnectionString(string connectionString, string path)
        {
            return new TopicClient(Broker.ForConnectionString(connectionString), path);
        }

        public Task SendAsync(BrokeredMessage message)
        {
            return SendBatchAsync(new[] { message });
        }

        public Task SendBatchAsync(IEnumerable<BrokeredMessage> messages)
        {
            if (_closed)
            {
                throw new System.OperationCanceledException("This messaging entity has already been closed, aborted, or disposed.");
            }
            _broker.SendToTopic(Path, messages.ToList());
            return Task.FromResult(0);
        }

        public void Close()
        {
            _closed = true;
        }
    }

    /// <summary>
    /// Creating the client creates the subscription if it does not exist yet; it receives what the
    /// topic gets from then on.
    /// </summary>
    public sealed class SubscriptionClient
    {
        private readonly MessageReceiver _receiver;

        private SubscriptionClient(Broker broker, string topicPath, string name, ReceiveMode mode)
        {
            TopicPath = topicPath;
            Name = name;
            _receiver = new MessageReceiver(broker.GetEntity(Broker.SubscriptionPath(topicPath, name)), mode);
        }

        public string TopicPath { get; private set; }

        public string Name { get; private set; }

        public int PrefetchCount
        {
            get { return _receiver.PrefetchCount; }
            set { _receiver.PrefetchCount = value; }
        }

        public static string FormatDeadLetterPath(string topicPath, string subscriptionName)
        {
            return Broker.DeadLetterPath(Broker.SubscriptionPath(topicPath, subscriptionName));
        }

        public static SubscriptionClient CreateFromConnectionString(string connectionString, string topicPath, string name)
        {
            return new SubscriptionClient(Broker.ForConnectionString(connectionString), topicPath, name, ReceiveMode.PeekLock);
        }

        public Task<BrokeredMessage> ReceiveAsync()
        {
            return _receiver.ReceiveAsync();
        }

        public async Task<MessageSession> AcceptMessageSessionAsync()
        {
            return new MessageSession(_receiver.Entity, _receiver.Mode, await _receiver.Entity.AcceptSessionAsync(null));
        }

        public async Task<MessageSession> AcceptMessageSessionAsync(string sessionId)
        {
            return new MessageSession(_receiver.Entity, _receiver.Mode, await _receiver.Entity.AcceptSessionAsync(sessionId));
        }

        public void Close()
        {
            _receiver.Close();
        }
    }
}
