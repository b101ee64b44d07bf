/*
 * Cuts a serialized message into byte chunks small enough for a Standard tier Service Bus message.
 * The constructor validates the chunk size in kilobytes and the chunk count, warns when either
 * goes past the safe limits, and derives the chunk byte size and the largest message it will
 * split. Split serializes the message, checks its length against that limit and slices it into
 * memory streams in stream order.
 */
using System;
using System.Collections.Generic;
using System.IO;
using CyvoFen.Framework.Azure.ServiceBus.Messages.Contracts;
using CyvoFen.Framework.Core.Extensions;
using CyvoFen.Framework.Core.Serialization.Contracts;
using System.Linq;
using System.Threading;
using CyvoFen.Framework.Core.Logging;
using System.Threading.Tasks;

namespace CyvoFen.Framework.Azure.ServiceBus.Messages
{
    /// <summary>
    /// In charge of splitting one over sized message to multiple message bodies which can then be sent through Azure Service Bus and reconnected as a single message 
    /// with the use of the MessageAggregator
    /// </summary>
    public class StandardTierMessageSplitter : IMessageSplitter
    {
        public const ushort SizeNotationConversion = 1024;
        public const ushort MaximumStandardTierMessageKbSize = 256;
        public const ushort MaximumStandardTierSafeMessageBodyKbSize = 192;
        private readonly int _subMessageByteSize;
        private readonly int _maximumMessageSize;
        private readonly ISerializer _serializer;

        /// <summary>
        /// Flags a chunk count below 1 and chunk sizes below 1 or above 256 KB; sizes above the 192
        /// KB default and counts above 100 only log warnings.
        /// </summary>
        public StandardTierMessageSplitter(ISerializer serializer, ushort subMessageSizeInKilobytes = MaximumStandardTierSafeMessageBodyKbSize, ushort maximumMessagesInTransactions = 100)
        {
            maximumMessagesInTransactions.ThrowIf(nameof(maximumMessagesInTransactions), numberOfMessages => numberOfMessages < 1);
            subMessageSizeInKilobytes.ThrowIf(nameof(subMessageSizeInKilobytes), subMessageSize => subMessageSize < 1);
            subMessageSizeInKilobytes.ThrowIf(nameof(subMessageSizeInKilobytes), subMessageSize => subMessageSize > MaximumStandardTierMessageKbSize, $"Unable to send messages to Standard Service Bus queues and topics exceeding the {MaximumStandardTierMessageKbSize}Kbs");

            if (subMessageSizeInKilobytes > MaximumStandardTierSafeMessageBodyKbSize)
            {
                this.Log().WarnFormat("[Azure Service Bus WARNING] If message body + header exceed {0}kbs Service Bus will reject the message and throw an exception", MaximumStandardTierMessageKbSize);
            }

            if (maximumMessagesInTransactions > 100)
            {
                this.Log().Warn("[Azure Service Bus WARNING] If more than 100 messages are used with a single Transaction Context, Service Bus will throw an exception");
            }

            _serializer = serializer.ThrowIfNull(nameof(serializer));
            // With the defaults, 192 * 1024 = 196,608 bytes per chunk and 196,608 * 100 =
            // 19,660,800 bytes as the largest splittable message.
            _subMessageByteSize = subMessageSizeInKilobytes * SizeNotationConversion;
            _maximumMessageSize = _subMessageByteSize * maximumMessagesInTransactions;
        }

        public async Task<Stream[]> Split<T>(CancellationToken ct, T message)
        {
            var messageStream = _serializer.Serialize(message);
            messageStream.Length.ThrowIf(nameof(messageStream.Length), streamLength => streamLength > _maximumMessageSize, $"Standard Tier Message stream size exceeds the maximum message size of {_maximumMessageSize} bytes");

            var messageStreamList = new List<Stream>();

            // Example: a 450,000-byte stream cut into 196,608-byte chunks yields chunks of
            // 196,608, 196,608 and 56,784 bytes, the last one sized by the remaining length.
            for (int index = 0; index < messageStream.Length;)
            {
                int subMessageSize = (int)Math.Min(_subMessageByteSize, messageStream.Length - index);
                var subMessageBatch = new byte[subMessageSize];
                await messageStream.ReadAsync(subMessageBatch, 0, subMessageSize, ct);
                messageStreamList.Add(new MemoryStream(subMessageBatch));
                index += _subMessageByteSize;
            }

            // The aggregator rebuilds the message only if every chunk is sent in one session,
            // numbered in array order as SubMessageNumber, with the array length as
            // SubMessageTotal.
            return messageStreamList.ToArray();
        }
    }
}
