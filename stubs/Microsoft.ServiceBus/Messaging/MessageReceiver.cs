// Stand-in for Microsoft.ServiceBus.Messaging.MessageReceiver and MessageSession (WindowsAzure.ServiceBus).
using System;
using System.Threading.Tasks;

namespace Microsoft.ServiceBus.Messaging
{
    public class MessageReceiver
    {
        internal MessageReceiver(Entity entity, ReceiveMode mode)
        {
            Entity = entity;
            Mode = mode;
        }

        internal Entity Entity { get; private set; }

        public ReceiveMode Mode { get; private set; }

        public int PrefetchCount { get; set; }

        public bool IsClosed { get; private set; }

        /// <summary>
        /// Null when no message arrives within the server wait time.
        /// </summary>
        public virtual Task<BrokeredMessage> ReceiveAsync()
        {
            ThrowIfClosed();
            return Entity.ReceiveAsync(Mode, null);
        }

        public Task AbandonAsync(Guid lockToken)
        {
            ThrowIfClosed();
            return Task.Run(() => Entity.Abandon(lockToken));
        }

        public virtual void Close()
        {
            IsClosed = true;
        }

        protected void ThrowIfClosed()
        {
            if (IsClosed)
            {
                throw new OperationCanceledException("This messaging entity has already been closed, aborted, or disposed.");
            }
        }
    }

    /// <summary>
    /// Holds one session of an entity until closed; receives and peeks only that session's messages.
    /// </summary>
    public class MessageSession : MessageReceiver
    {
        private long _lastPeeked;

        internal MessageSession(Entity entity, ReceiveMode mode, string sessionId)
            : base(entity, mode)
        {
            SessionId = sessionId;
        }

        public string SessionId { get; private set; }

        /// <summary>
        /// The lock token of the last message received in PeekLock mode, while that lock is held.
        /// </summary>
        public Guid? LockToken { get; private set; }

        public override async Task<BrokeredMessage> ReceiveAsync()
        {
            ThrowIfClosed();
            var message = await Entity.ReceiveAsync(Mode, SessionId);
            if (message != null && Mode == ReceiveMode.PeekLock)
            {
                LockToken = message.LockToken;
            }
            return message;
        }

        /// <summary>
        /// Returns the session's next message after the last one peeked, without locking it.
        /// </summary>
        public Task<BrokeredMessage> PeekAsync()
        {
            ThrowIfClosed();
            var message = Entity.Peek(SessionId, _lastPeeked);
            if (message != null)
            {
                _lastPeeked = message.SequenceNumber;
            }
            return Task.FromResult(message);
        }

        public override void Close()
        {
            if (!IsClosed)
            {
                Entity.ReleaseSession(SessionId);
            }
            base.Close();
        }
    }
}
