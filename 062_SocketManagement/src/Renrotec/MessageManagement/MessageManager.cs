using System;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using Renrotec.Common.Events;
using Renrotec.Common.Session;
using Renrotec.DAL;
using Renrotec.DataService.Agent;
using log4net;

namespace Renrotec.MessageManagement
{
    /// <summary>
    /// The server's message bus: events handed to it are seen by every subscriber, and socket
    /// dispatches are handed on to the socket server.
    /// </summary>
    public class MessageManager
    {
        private static readonly ILog Log = LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);
        private static readonly Lazy<MessageManager> _instance = new Lazy<MessageManager>(() => new MessageManager());

        private readonly Subject<RenrotecEventArgs> _sentReceived = new Subject<RenrotecEventArgs>();
        private readonly Subject<SocketDispatchEventArgs> _dispatched = new Subject<SocketDispatchEventArgs>();

        private MessageManager()
        {
            SentReceivedMessages = _sentReceived.Synchronize();
            DispatchedMessages = _dispatched.Synchronize();
        }

        public static MessageManager Instance
        {
            get { return _instance.Value; }
        }

        /// <summary>
        /// Every message sent or received through the bus.
        /// </summary>
        public IObservable<RenrotecEventArgs> SentReceivedMessages { get; private set; }

        /// <summary>
        /// The messages to be pushed to devices over their sockets.
        /// </summary>
        public IObservable<SocketDispatchEventArgs> DispatchedMessages { get; private set; }

        /// <summary>
        /// Hands a message to the bus; a socket dispatch also goes to the devices it names.
        /// </summary>
        public void Dispatch(RenrotecEventArgs e)
        {
            Log.DebugFormat("Dispatching message from device {0}", e.DeviceId);
            _sentReceived.OnNext(e);

            var socketDispatch = e as SocketDispatchEventArgs;
            if (socketDispatch != null)
            {
                _dispatched.OnNext(socketDispatch);
            }
        }

        /// <summary>
        /// Sends a check's session to the cloud through the data service bus.
        /// </summary>
        public static void SendDataToCloud(RenrotecEvent e, UserSession userSession)
        {
            DataServiceBus.Send(e, userSession);
        }

        /// <summary>
        /// A device is known when the configuration holds it.
        /// </summary>
        public bool IsKnownDevice(Guid deviceId)
        {
            return new DeviceDal().SelectRecordById(deviceId) != null;
        }
    }
}
