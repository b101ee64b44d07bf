/*
 * Adapts a received BrokeredMessage to IServiceBusMessage<T>. The body is deserialized and the
 * properties are copied on first access and then cached. Abandon, Complete, DeadLetter and
 * RenewLock forward to the underlying message through one helper that checks cancellation once the
 * broker call has finished.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.ServiceBus.Messaging;
using CyvoFen.Framework.Azure.ServiceBus.Contracts;
using CyvoFen.Framework.Core.Extensions;

namespace CyvoFen.Framework.Azure.ServiceBus {
    public class ServiceBusMessage<T>: IServiceBusMessage<T> {
        private readonly BrokeredMessage _brokeredMessage;
        private T _body;
        /// <summary>
        /// A separate flag is needed because a null or default body cannot show whether GetBody has
        /// already run, and BrokeredMessage allows its body to be read only once.
        /// </summary>
        private bool _bodyRead;
        private Dictionary<string, object> _header;

        public ServiceBusMessage( BrokeredMessage brokeredMessage) {
            _brokeredMessage = brokeredMessage.ThrowIfNull( "brokeredMessage");
        }

        public string SessionId =>_brokeredMessage?.SessionId;

        public string Id { get{
            if ( _brokeredMessage != null ) return _brokeredMessage.MessageId;
            return string.Empty;
        } }

        public T Body {
            get {
                // The body is cached after the first read, including a null or default result.
                if ( !_bodyRead && _brokeredMessage != null) {
                    _body = _brokeredMessage.GetBody<T>();
                    _bodyRead = true;
                }
                return _body;
            }
        }

        

        /// <summary>
        /// The dictionary is a copy built once, so changes to it do not reach the broker message.
        /// It stays null if the source has no property collection.
        /// </summary>
        public Dictionary<string,object> Properties { get {
            if ( _header == null ) {
                if ( _brokeredMessage != null && _brokeredMessage.Properties != null) {

                    _header = _brokeredMessage.Properties
                        .ToDictionary(keyValuePair => keyValuePair.Key, keyValuePair => keyValuePair.Value);
                } 
            }
            return _header;
        } }

        public Task Abandon(CancellationToken ct) {
            
            return ExecuteBrokeredMessageAsyncAction(ct, message => message.AbandonAsync());
        }

        public Task Complete( CancellationToken ct) {
            return ExecuteBrokeredMessageAsyncAction(ct, message => message.CompleteAsync());
        }

        public Task DeadLetter(CancellationToken ct) {
            return ExecuteBrokeredMessageAsyncAction(ct, message => message.DeadLetterAsync());
        }

        public Task RenewLock(CancellationToken ct) {
            return ExecuteBrokeredMessageAsyncAction(ct, message => message.RenewLockAsync());
        }

        /// <summary>
        /// The token is not passed to the broker call, so the settle or renew always completes and
        /// cancellation surfaces only afterwards.
        /// </summary>
        private async Task ExecuteBrokeredMessageAsyncAction(CancellationToken ct, System.Func<BrokeredMessage,Task> asyncAction) {
            await asyncAction(_brokeredMessage);

            ct.ThrowIfCancellationRequested();
        }
    }
}
