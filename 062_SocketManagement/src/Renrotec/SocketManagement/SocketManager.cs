namespace Renrotec.SocketManagement
{
    using System;
    using System.Reactive;
    using System.Reactive.Concurrency;
    using System.Reactive.Linq;
    using System.Threading;

    using log4net;

    using Renrotec.Common.Events;
    using Renrotec.Common.Messages;
    using Renrotec.Common.Performance;
    using Renrotec.Common.Utilities;
    using Renrotec.SocketManagement.SocketService;

    /// <summary>
    /// The GOPSP Socket Manager
    /// </summary>
    public class SocketManager : ISocketManager, IDisposable
    {
        private readonly RenrotecSocketService _socketService;

        private readonly IDisposable _subscription;

        /// <summary>
        /// Gets the received socket messages.
        /// </summary>
        /// <value>
        /// The received socket messages.
        /// </value>
        public IObservable<SocketMessage> ReceivedSocketMessages { get; private set; }

        /// <summary>
        /// Gets the sent socket messages.
        /// </summary>
        /// <value>
        /// The sent socket messages.
        /// </value>
        public IObservable<string> SentSocketMessages { get; private set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="SocketManager" /> class.
        /// </summary>
        /// <param name="port">The port.</param>
        /// <param name="scheduler">The scheduler.</param>
        /// <param name="socketDispatchEvents">The socket dispatch events.</param>
        public SocketManager(int port,
            IScheduler scheduler,
            IObservable<SocketDispatchEventArgs> socketDispatchEvents)
        {
            // The service is created here but does not accept connections until StartListener is
            // called.
            _socketService = new RenrotecSocketService(port);

            // These are the service's synchronized streams, so notifications arrive on whichever
            // socket or caller thread raised them.
            ReceivedSocketMessages = _socketService.ReceivedSocketMessages;
            SentSocketMessages = _socketService.SentSocketMessages;

            // We need the following to use its own thread proccessing.
            _subscription = socketDispatchEvents.ObserveOn(scheduler)
                .Subscribe(OnRenrotecDispatchSocketMessages, 
                    ex =>
                        {
                            // An error ends this subscription, so later dispatch events are never
                            // sent and only this log entry shows it.
                            Log.Error("Socket observable ended with error.", ex);

                        });
        }

        /// <summary>
        /// Starts the listener.
        /// </summary>
        public void StartListener()
        {
            _socketService.StartListener();
        }

        /// <summary>
        /// Cleans up the RenrotecSocketManager.
        /// </summary>
        public void Dispose()
        {
            // The subscription is disposed first so the scheduler stops delivering dispatch events
            // before the sockets are closed.
            _subscription.Dispose();
            _socketService.Dispose();
        }

        /// <summary>
        /// Called when [renrotec dispatch socket messages].
        /// </summary>
        /// <param name="e">The <see cref="SocketDispatchEventArgs" /> instance containing the event data.</param>
        private void OnRenrotecDispatchSocketMessages(SocketDispatchEventArgs e)
        {
            try
            {
                // The counter counts sends in progress; the inner finally decrements it even when
                // the send throws, so the two calls always stay paired.
                Interlocked.Increment(ref Measurements.DispatchSocketMessagesQueueLength);

                try
                {
                    string payload = e.Message.Payload;

                    //
                    // Messages Scopes: Distribution, Broadcast, Local
                    //
                    var scope = e.Message.MessageScope;

                    //
                    // This is the list of devices that the local PDC should send this 
                    // message to if this PDC is the initiator of the message.
                    // If this message came from another PDC, then this list must be empty.
                    //
                    var deviceIds = e.Destination.Devices;

                    // Empty device ids and devices with no registered connection are skipped
                    // without error.
                    _socketService.SendMessageToDevices(scope, payload, deviceIds);
                }
                finally
                {
                    Interlocked.Decrement(ref Measurements.DispatchSocketMessagesQueueLength);
                }

            }
            catch (Exception ex)
            {
                // An exception thrown from the observer would escape into the scheduler instead of
                // reaching the error handler, so it is logged and dropped to keep later dispatch
                // events flowing.
                Log.Error(ex);
                // Eat the exception and do not propagate it to the subscriber.
            }
        }

        /// <summary>
        /// Sends the command.
        /// </summary>
        /// <param name="message">The message.</param>
        /// <param name="deviceId">The device identifier.</param>
        public void SendCommand(RenrotecMessage message, Guid deviceId)
        {
            Interlocked.Increment(ref Measurements.DispatchSocketMessagesQueueLength);

            try
            {
                string payload = XmlUtils.SerializeObjectNoHeader(message);
                // XML serialization escapes angle brackets in text, so "&lt;a&gt;" becomes "<a>"
                // and embedded markup goes out raw; other entities such as &amp; stay escaped.
                payload = payload.Replace("&lt;", "<").Replace("&gt;", ">");
                // If the device has no registered connection, nothing is sent and the caller is
                // not told.
                _socketService.SendMessageToClient(payload, deviceId);
            }
            finally
            {
                Interlocked.Decrement(ref Measurements.DispatchSocketMessagesQueueLength);
            }
        }

        /// <summary>
        /// Sends the command.
        /// </summary>
        /// <param name="message">The message payload.</param>
        /// <param name="deviceId">The device identifier.</param>
        public void SendCommand(string message, Guid deviceId)
        {
            Interlocked.Increment(ref Measurements.DispatchSocketMessagesQueueLength);

            try
            {
                // A null message throws here; the finally still decrements the counter.
                message = message.Replace("&lt;", "<").Replace("&gt;", ">");
                _socketService.SendMessageToClient(message, deviceId);
            }
            finally
            {
                Interlocked.Decrement(ref Measurements.DispatchSocketMessagesQueueLength);
            }
        }

        #region Logging
        private static readonly ILog Log = LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);
        #endregion
    }
}
