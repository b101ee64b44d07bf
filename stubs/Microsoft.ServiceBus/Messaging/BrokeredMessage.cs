// Stand-in for Microsoft.ServiceBus.Messaging.BrokeredMessage (WindowsAzure.ServiceBus): body, properties and settlement of one message.
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization;
using System.Threading.Tasks;
using System.Xml;

namespace Microsoft.ServiceBus.Messaging
{
    public sealed class BrokeredMessage : IDisposable
    {
        private readonly byte[] _body;

        public BrokeredMessage()
            : this(new byte[0])
        {
        }

        /// <summary>
        /// The body is written with DataContractSerializer in binary XML, as the real client does.
        /// </summary>
        public BrokeredMessage(object serializableObject)
            : this(Serialize(serializableObject))
        {
        }

        /// <summary>
        /// The stream's bytes are the body; with ownsStream the stream is disposed once read.
        /// </summary>
        public BrokeredMessage(Stream messageBodyStream, bool ownsStream)
            : this(ReadAll(messageBodyStream, ownsStream))
        {
        }

        private BrokeredMessage(byte[] body)
        {
            _body = body;
            MessageId = Guid.NewGuid().ToString("N");
            Properties = new Dictionary<string, object>();
        }

        public string MessageId { get; set; }

        public string SessionId { get; set; }

        public string PartitionKey { get; set; }

        public DateTime ScheduledEnqueueTimeUtc { get; set; }

        public IDictionary<string, object> Properties { get; private set; }

        public long SequenceNumber { get; internal set; }

        public DateTime EnqueuedTimeUtc { get; internal set; }

        public int DeliveryCount { get; internal set; }

        public Guid LockToken { get; internal set; }

        public DateTime LockedUntilUtc { get; internal set; }

        internal Entity Entity { get; set; }

        /// <summary>
        /// The body can be read any number of times in this stub; the real GetBody&lt;T&gt; reads
        /// it once and throws InvalidOperationException on a later call.
        /// </summary>
        public T GetBody<T>()
        {
            if (typeof(T) == typeof(Stream))
            {
                return (T)(object)new MemoryStream(_body, false);
            }
            if (_body.Length == 0)
            {
                return default(T);
            }
            using (var reader = XmlDictionaryReader.CreateBinaryReader(_body, XmlDictionaryReaderQuotas.Max))
            {
                return (T)new DataContractSerializer(typeof(T)).ReadObject(reader);
            }
        }

        public Task CompleteAsync()
        {
            return Task.Run(() => SettledEntity().Complete(this));
        }

        public Task AbandonAsync()
        {
            return Task.Run(() => SettledEntity().Abandon(LockToken));
        }

        public Task DeadLetterAsync()
        {
            return Task.Run(() => SettledEntity().DeadLetter(this));
        }

        public Task RenewLockAsync()
        {
            return Task.Run(() => LockedUntilUtc = SettledEntity().RenewLock(this));
        }

        /// <summary>
        /// Disposing does nothing here, so the message stays usable; the real BrokeredMessage
        /// throws ObjectDisposedException on later use.
        /// </summary>
        public void Dispose()
        {
        }

        /// <summary>
        /// The copy that an entity holds: same body, ids and properties, its own broker state.
        /// </summary>
        internal BrokeredMessage CloneForEntity()
        {
            var copy = new BrokeredMessage(_body)
            {
                MessageId = MessageId,
                SessionId = SessionId,
                PartitionKey = PartitionKey,
                ScheduledEnqueueTimeUtc = ScheduledEnqueueTimeUtc
            };
            foreach (var property in Properties)
            {
                copy.Properties[property.Key] = property.Value;
            }
            return copy;
        }

        private Entity SettledEntity()
        {
            if (Entity == null)
            {
                throw new InvalidOperationException("The operation cannot be completed because the message was not received in PeekLock mode.");
            }
            return Entity;
        }

        private static byte[] Serialize(object value)
        {
            if (value == null)
            {
                return new byte[0];
            }
            using (var stream = new MemoryStream())
            {
                using (var writer = XmlDictionaryWriter.CreateBinaryWriter(stream))
                {
                    new DataContractSerializer(value.GetType()).WriteObject(writer, value);
                }
                return stream.ToArray();
            }
        }

        private static byte[] ReadAll(Stream stream, bool ownsStream)
        {
            if (stream == null)
            {
                throw new ArgumentNullException("messageBodyStream");
            }
            try
            {
                using (var copy = new MemoryStream())
                {
                    stream.CopyTo(copy);
                    return copy.ToArray();
                }
            }
            finally
            {
                if (ownsStream)
                {
                    stream.Dispose();
                }
            }
        }
    }
}
