// Stand-in for the Service Bus namespace (WindowsAzure.ServiceBus): queues, topics and subscriptions kept in this process.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace Microsoft.ServiceBus.Messaging
{
    /// <summary>
    /// One namespace per connection-string endpoint. An entity is a queue or a subscription
    /// ("topic/Subscriptions/name"); its dead-letter queue is "path/$DeadLetterQueue". A message sent to
    /// a topic is copied to each subscription that exists at that time.
    /// </summary>
    internal sealed class Broker
    {
        private const string SubscriptionsSegment = "/Subscriptions/";

        private static readonly ConcurrentDictionary<string, Broker> Namespaces = new ConcurrentDictionary<string, Broker>(StringComparer.OrdinalIgnoreCase);

        private readonly ConcurrentDictionary<string, Entity> _entities = new ConcurrentDictionary<string, Entity>(StringComparer.OrdinalIgnoreCase);

        public static Broker ForConnectionString(string connectionString)
        {
            if (string.IsNullOrWhiteSpace(connectionString))
            {
                throw new ArgumentNullException("connectionString");
            }
            string endpoint = connectionString.Split(';')
                .Select(part => part.Split(new[] { '=' }, 2))
                .Where(pair => pair.Length == 2 && pair[0].Trim().Equals("Endpoint", StringComparison.OrdinalIgnoreCase))
                .Select(pair => pair[1].Trim())
                .FirstOrDefault();
            Uri uri;
            if (endpoint == null || !Uri.TryCreate(endpoint, UriKind.Absolute, out uri))
            {
                throw new ArgumentException("The connection string has no valid Endpoint.", "connectionString");
            }
            return Namespaces.GetOrAdd(uri.Host, host => new Broker());
        }

        public Entity GetEntity(string path)
        {
            // Any path is created on first use here; the Service Bus service requires the queue,
            // topic or subscription to exist and throws MessagingEntityNotFoundException
            // otherwise.
            return _entities.GetOrAdd(path.Trim('/'), p => new Entity(this, p));
        }

        public static string SubscriptionPath(string topicPath, string name)
        {
            return topicPath.Trim('/') + SubscriptionsSegment + name;
        }

        public static string DeadLetterPath(string entityPath)
        {
            return entityPath.Trim('/') + "/$DeadLetterQueue";
        }

        public void SendToTopic(string topicPath, IEnumerable<BrokeredMessage> messages)
        {
            string prefix = topicPath.Trim('/') + SubscriptionsSegment;
            // Every existing subscription gets a copy, with no rule or filter evaluated, unlike
            // the service, where a subscription gets only the messages its rules match.
            var subscriptions = _entities.Values
                .Where(e => e.Path.StartsWith(prefix, StringComparison.OrdinalIgnoreCase) && e.Path.IndexOf('/', prefix.Length) < 0)
                .ToList();
            foreach (var message in messages)
            {
                foreach (var subscription in subscriptions)
                {
                    subscription.Enqueue(message);
                }
            }
        }
    }

    internal sealed class Entity
    {
        internal static readonly TimeSpan LockDuration = TimeSpan.FromSeconds(60);
        internal static readonly TimeSpan ServerWaitTime = TimeSpan.FromSeconds(60);
        private const int MaxDeliveryCount = 10;

        private static long _sequence;

        private readonly Broker _broker;
        private readonly List<BrokeredMessage> _messages = new List<BrokeredMessage>();
        private readonly HashSet<string> _heldSessions = new HashSet<string>(StringComparer.OrdinalIgnoreCase);

        public Entity(Broker broker, string path)
        {
            _broker = broker;
            Path = path;
        }

        public string Path { get; private set; }

        public void Enqueue(BrokeredMessage message)
        {
            var copy = message.CloneForEntity();
            // Sequence numbers come from one counter shared by every entity in the process, so one
            // entity's numbers have gaps; the service numbers each entity on its own.
            copy.SequenceNumber = Interlocked.Increment(ref _sequence);
            copy.EnqueuedTimeUtc = DateTime.UtcNow;
            lock (_messages)
            {
                _messages.Add(copy);
            }
        }

        /// <summary>
        /// Waits up to the server wait time for a visible message (scheduled time reached, not locked)
        /// of the given session, or with a session not held by a session receiver when session is null.
        /// </summary>
        public async Task<BrokeredMessage> ReceiveAsync(ReceiveMode mode, string session)
        {
            DateTime deadline = DateTime.UtcNow + ServerWaitTime;
            while (true)
            {
                lock (_messages)
                {
                    var message = FirstVisible(session);
                    if (message != null)
                    {
                        message.DeliveryCount++;
                        if (mode == ReceiveMode.ReceiveAndDelete)
                        {
                            _messages.Remove(message);
                            message.Entity = null;
                        }
                        else
                        {
                            message.LockToken = Guid.NewGuid();
                            message.LockedUntilUtc = DateTime.UtcNow + LockDuration;
                            message.Entity = this;
                        }
                        return message;
                    }
                }
                if (DateTime.UtcNow >= deadline)
                {
                    return null;
                }
                await Task.Delay(50);
            }
        }

        public BrokeredMessage Peek(string session, long afterSequenceNumber)
        {
            lock (_messages)
            {
                return _messages
                    .Where(m => m.SequenceNumber > afterSequenceNumber && string.Equals(m.SessionId, session, StringComparison.OrdinalIgnoreCase))
                    .OrderBy(m => m.SequenceNumber)
                    .FirstOrDefault();
            }
        }

        /// <summary>
        /// Holds the given session, or with null the first session that has a visible message and is
        /// not held; waits up to the server wait time, then throws TimeoutException.
        /// </summary>
        public async Task<string> AcceptSessionAsync(string sessionId)
        {
            DateTime deadline = DateTime.UtcNow + ServerWaitTime;
            while (true)
            {
                lock (_messages)
                {
                    string candidate = sessionId;
                    if (candidate == null)
                    {
                        var message = _messages
                            .Where(m => m.SessionId != null && !_heldSessions.Contains(m.SessionId) && IsVisible(m))
                            .OrderBy(m => m.SequenceNumber)
                            .FirstOrDefault();
                        candidate = message == null ? null : message.SessionId;
                    }
                    if (candidate != null && _heldSessions.Add(candidate))
                    {
                        return candidate;
                    }
                }
                if (DateTime.UtcNow >= deadline)
                {
                    throw new TimeoutException("No session was available on '" + Path + "' within " + ServerWaitTime + ".");
                }
                await Task.Delay(50);
            }
        }

        public void ReleaseSession(string sessionId)
        {
            lock (_messages)
            {
                _heldSessions.Remove(sessionId);
            }
        }

        public void Complete(BrokeredMessage message)
        {
            lock (_messages)
            {
                _messages.Remove(Locked(message.LockToken));
                message.Entity = null;
            }
        }

        /// <summary>
        /// Unlocks the message; one that has reached the maximum delivery count goes to the dead-letter queue.
        /// </summary>
        public void Abandon(Guid lockToken)
        {
            BrokeredMessage expired = null;
            lock (_messages)
            {
                var message = Locked(lockToken);
                message.LockToken = Guid.Empty;
                message.LockedUntilUtc = DateTime.MinValue;
                if (message.DeliveryCount >= MaxDeliveryCount)
                {
                    _messages.Remove(message);
                    message.Properties["DeadLetterReason"] = "MaxDeliveryCountExceeded";
                    expired = message;
                }
            }
            if (expired != null)
            {
                _broker.GetEntity(Broker.DeadLetterPath(Path)).Enqueue(expired);
            }
        }

        public void DeadLetter(BrokeredMessage message)
        {
            lock (_messages)
            {
                _messages.Remove(Locked(message.LockToken));
                message.Entity = null;
            }
            _broker.GetEntity(Broker.DeadLetterPath(Path)).Enqueue(message);
        }

        public DateTime RenewLock(BrokeredMessage message)
        {
            lock (_messages)
            {
                var held = Locked(message.LockToken);
                held.LockedUntilUtc = DateTime.UtcNow + LockDuration;
                return held.LockedUntilUtc;
            }
        }

        private BrokeredMessage Locked(Guid lockToken)
        {
            var message = _messages.FirstOrDefault(m => m.LockToken == lockToken && lockToken != Guid.Empty);
            if (message == null || message.LockedUntilUtc < DateTime.UtcNow)
            {
                // A lost or expired lock gives InvalidOperationException in this stub; the real
                // client throws MessageLockLostException.
                throw new InvalidOperationException("The lock supplied is invalid. Either the lock expired, or the message has already been removed from the queue.");
            }
            return message;
        }

        private BrokeredMessage FirstVisible(string session)
        {
            // With no session, this also hands out messages that carry a session id not held by a
            // session receiver; the service does not let a plain receiver read a session-enabled
            // entity.
            return _messages
                .Where(m => IsVisible(m)
                    && (session != null
                        ? string.Equals(m.SessionId, session, StringComparison.OrdinalIgnoreCase)
                        : m.SessionId == null || !_heldSessions.Contains(m.SessionId)))
                .OrderBy(m => m.SequenceNumber)
                .FirstOrDefault();
        }

        private static bool IsVisible(BrokeredMessage message)
        {
            DateTime now = DateTime.UtcNow;
            // A lapsed lock just makes the message visible again, with no check of the delivery
            // limit, so only Abandon dead-letters here; the service also dead-letters a message
            // whose delivery count passes the limit through lapsed locks.
            return message.ScheduledEnqueueTimeUtc <= now && message.LockedUntilUtc < now;
        }
    }
}
