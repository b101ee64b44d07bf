/*
 * Runs a TCP server that accepts device connections on one port, reads each device's messages, and
 * sends replies and outgoing messages back over the same sockets. Accepted sockets stay in an
 * asynchronous receive loop, but a connection is kept after a receive pass only if its device id
 * is a key in workerSocketInfos. A device gets there by sending a Registration message with an id
 * that MessageManager knows. Every parsed incoming message and every outgoing payload is published
 * on a synchronized Rx stream. A timer armed by StartListener periodically prunes dead sockets,
 * logs a connection table, and restarts the listener if the port is no longer listening.
 */
using Renrotec.Common;
using Renrotec.Common.Messages;
using Renrotec.Common.Utils;
using Renrotec.Common.Utilities;
using Renrotec.MessageManagement;
using log4net;

namespace Renrotec.SocketManagement.SocketService
{
    using System;
    using System.Collections.Concurrent;
    using System.Collections.Generic;
    using System.Linq;
    using System.Net;
    using System.Net.NetworkInformation;
    using System.Net.Sockets;
    using System.Reactive.Linq;
    using System.Reactive.Subjects;
    using System.Text;
    using System.Threading;

    /// <summary>
    /// Owns the listening socket and a registry of device sockets keyed by device id; StartListener
    /// must be called before anything is received, and Dispose closes every socket.
    /// </summary>
    internal class RenrotecSocketService : IDisposable
    {

        #region Constants

        /// <summary>
        /// Seconds passed to Socket.Close for the listening socket, letting queued data drain
        /// before the socket is released.
        /// </summary>
        const int SHUTDOWN_TIMEOUT_SECONDS = 30;
        /// <summary>
        /// Seconds passed to Socket.Close for device sockets: on rejection, replacement, pruning
        /// and shutdown.
        /// </summary>
        const int CLIENT_SOCKET_CLOSE_TIMEOUT_SECONDS = 15;
        /// <summary>
        /// Winsock error code for a connection reset by the remote host, compared against
        /// SocketException.ErrorCode in the receive callback.
        /// </summary>
        const int CONNECTION_RESET_BY_PEER = 10054;
        #endregion

        #region Fields

        /// <summary>
        /// TCP port used both for binding and for matching OS listener and connection tables during
        /// housekeeping.
        /// </summary>
        private readonly int _port;
        /// <summary>
        /// Registered device sockets keyed by the device id sent in a Registration message;
        /// membership decides whether a connection keeps receiving.
        /// </summary>
        private readonly ConcurrentDictionary<Guid, ClientSocketInfo> workerSocketInfos = new ConcurrentDictionary<Guid, ClientSocketInfo>();
        /// <summary>
        /// Raw subject for parsed incoming messages; consumers see it only through the synchronized
        /// ReceivedSocketMessages wrapper.
        /// </summary>
        private readonly Subject<SocketMessage> _socketMessageReceived = new Subject<SocketMessage>();
        /// <summary>
        /// Raw subject for outgoing payloads, exposed through the synchronized SentSocketMessages
        /// wrapper.
        /// </summary>
        private readonly Subject<string> _socketMessageSent = new Subject<string>();
        /// <summary>
        /// Created without a due time, so it does not fire until StartListener arms it.
        /// </summary>
        private readonly Timer _houseKeepingTimer;
        private Socket _mainSocket;
        /// <summary>
        /// Only ever incremented, so it is a running total of accepted connections and supplies
        /// each ClientSocketInfo's client number.
        /// </summary>
        private int _clientCount;
        /// <summary>
        /// Guards Dispose so the sockets are closed and the received stream is completed only once.
        /// </summary>
        private bool _disposed;

        #endregion

        #region Properties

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

        #endregion

        #region Methods

        /// <summary>
        /// Initializes a new instance of the <see cref="RenrotecSocketService" /> class.
        /// </summary>
        /// <param name="port">The port.</param>
        public RenrotecSocketService(int port)
        {
            // Only stored here; no socket is opened until StartListener.
            _port = port;

            // No due time or period is given, so the timer stays idle until StartListener calls
            // Change.
            _houseKeepingTimer = new Timer(HouseKeeping);
            // Synchronize serializes notifications, because OnNext is called from concurrent
            // socket callback threads and subscribers must not be entered in parallel.
            SentSocketMessages = _socketMessageSent.Synchronize();
            ReceivedSocketMessages = _socketMessageReceived.Synchronize();
        }

        /// <summary>
        /// Starts the listener.
        /// </summary>
        public void StartListener()
        {
            Log.Info("Starting listener.");

            // Creates a fresh IPv4 TCP socket on each call; housekeeping calls this method again
            // to replace a listener that has stopped.
            _mainSocket = new Socket
                (AddressFamily.InterNetwork,
                SocketType.Stream,
                ProtocolType.Tcp);

            // ReuseAddress lets Bind succeed again on the same port, for example when the listener
            // is restarted while older connections on that port still exist.
            _mainSocket.SetSocketOption(
                SocketOptionLevel.Socket, 
                SocketOptionName.ReuseAddress, 
                true);

            // Binds on every local IPv4 address.
            _mainSocket.Bind(new IPEndPoint(IPAddress.Any, _port));
            // Backlog of 10 pending connections waiting to be accepted.
            _mainSocket.Listen(10);
            // Starts the accept loop; OnAcceptCallback re-issues BeginAccept each time, so a
            // single call keeps accepting.
            _mainSocket.BeginAccept(OnAcceptCallback, null);

            Log.Info("Listener started.");

            // First housekeeping run after one minute, then every SocketPingFrequency minutes; a
            // restart from housekeeping re-arms the timer with the same schedule.
            _houseKeepingTimer.Change(TimeSpan.FromMinutes(1), 
                TimeSpan.FromMinutes(ApplicationSettings.SocketPingFrequency));
        }

        /// <summary>
        /// Cleans up the RenrotecSocketService.
        /// </summary>
        public void Dispose()
        {
            if (!_disposed)
            {
                // Set before cleanup so a second call does nothing.
                _disposed = true;
                CloseAllSockets();

                // Completing the stream tells subscribers that no more messages will arrive.
                _socketMessageReceived.OnCompleted();
                _socketMessageReceived.Dispose();
            }
        }

        /// <summary>
        /// Called when [accept callback].
        /// </summary>
        /// <param name="ar">The asynchronous result.</param>
        private void OnAcceptCallback(IAsyncResult ar)
        {
            try
            {
                Log.Info("OnAcceptCallback, Client attempting to connect.");
                // Throws ObjectDisposedException if the listener was closed, which the first catch
                // handles.
                Socket clientSocket = _mainSocket.EndAccept(ar);
                Log.Info("OnAcceptCallback, Client connection accepted.");
                if (clientSocket.Connected)
                {
                    // Interlocked makes the number unique when accepts complete on several threads
                    // at once.
                    int countOfClients = Interlocked.Increment(ref _clientCount);
                    Log.DebugFormat("OnAcceptCallback, Client connected from: {0}, Connection Count: {1}", clientSocket.RemoteEndPoint, countOfClients);
                    var clientSocketInfo = new ClientSocketInfo(clientSocket, countOfClients);
                    // Starts the receive loop with the connection's ClientSocketInfo as state; the
                    // device is not registered yet, so it stays connected only if its first data
                    // includes a Registration message.
                    clientSocket.BeginReceive(clientSocketInfo.DataBuffer, 0, ClientSocketInfo.BufferSize, SocketFlags.None, OnReceiveDataCallback, clientSocketInfo);
                    Log.InfoFormat("OnAcceptCallback, Ready to receive data from client.");
                }
                else
                {
                    Log.WarnFormat("OnAcceptCallback, Remote client is not connected.");
                }

            }
            catch (ObjectDisposedException ode)
            {
                Log.Error("OnAcceptCallback, Socket has been closed.", ode);
            }
            catch (Exception ex)
            {
                Log.Error(ex);
            }
            finally
            {
                try
                {
                    // Runs on success and on every error, so one failed accept does not stop later
                    // connections; if the listener is closed or null, this throws and is only
                    // logged.
                    _mainSocket.BeginAccept(OnAcceptCallback, null);
                    Log.Info("OnAcceptCallback, Socket is free and ready to accept clients.");
                }
                catch (Exception ex)
                {
                    Log.Error(string.Format("BeginAccept failed in finally block. {0}", ex));
                }
            }
        }

        /// <summary>
        /// Called when [receive data callback].
        /// </summary>
        /// <param name="ar">The asynchronous result.</param>
        private void OnReceiveDataCallback(IAsyncResult ar)
        {
            try
            {
                // The state object is the ClientSocketInfo passed to BeginReceive, whether it came
                // from the accept callback or from a previous receive pass.
                var clientInfo = (ClientSocketInfo) ar.AsyncState;
                var socket = clientInfo.CurrentSocket;

                Log.InfoFormat("OnReceiveDataCallback, Receiving data from DeviceId {0} at RemoteEndpoint {1}.", clientInfo.DeviceId, clientInfo.EndpointAddress);
                int count;
                try
                {
                    // A failure here means the connection is unusable, so the entry is removed and
                    // the socket closed without starting another receive.
                    count = socket.EndReceive(ar);
                }
                catch (Exception ex)
                {
                    Log.Error("Exception thrown receiving from RemoteEndPoint = " + clientInfo.EndpointAddress, ex);
                    RemoveClientSocketInfo(clientInfo);
                    socket.Close();
                    return;
                }

                // Zero bytes from EndReceive means the peer shut down its side of the connection;
                // no further data will arrive.
                if (count == 0)
                {
                    // remote host closed the socket gracefully
                    Log.DebugFormat("Socket shutdown. RemoteEndPoint = {0}", clientInfo.EndpointAddress);
                    RemoveClientSocketInfo(clientInfo);
                    socket.Close();
                    return;
                }

                try
                {
                    // count tells the buffer how many new bytes arrived; a single read can yield
                    // several complete messages or none.
                    foreach (string message in clientInfo.GetMessagesFromDataBuffer(count))
                    {
                        var socketMessage = SocketMessageHelper.Deserialize(message);
                        // Published before type handling, so subscribers see Registration and Ping
                        // messages too, including ones later rejected.
                        _socketMessageReceived.OnNext(socketMessage);

                        // Set from each message so the finally block below checks registration
                        // under the sender's id.
                        clientInfo.DeviceId = socketMessage.SenderDeviceId;
                        switch (socketMessage.Type)
                        {
                            case SocketMessageType.Registration:
                                // A failed registration returns early, skipping any remaining
                                // messages in this read; the finally block then closes the socket
                                // unless an entry for this id exists.
                                if (!RegisterDevice(clientInfo, socketMessage))
                                    return;
                                break;
                            case SocketMessageType.Ping:
                                // A ping from an unregistered device has already disconnected the
                                // socket, so the rest of the read is abandoned.
                                if (!SendAck(clientInfo, socketMessage))
                                    return;
                                break;
                        }
                    }
                }
                catch (ObjectDisposedException)
                {
                    Log.WarnFormat("Socket has been closed. RemoteEndPoint = {0}", clientInfo.EndpointAddress);
                    RemoveClientSocketInfo(clientInfo);
                }
                catch (SocketException ex)
                {
                    // A reset by the peer is treated as a disconnect and the entry removed; other
                    // socket errors are only logged, and the finally block decides whether to keep
                    // reading.
                    if (ex.ErrorCode == CONNECTION_RESET_BY_PEER)
                    {
                        Log.DebugFormat("ErrorCode {0}:  Socket Count = {1}, Client {2} Disconnected", CONNECTION_RESET_BY_PEER, workerSocketInfos.Count, clientInfo.ClientNumber);
                        RemoveClientSocketInfo(clientInfo);
                    }
                    else
                    {
                        Log.Error("OnReceiveDataCallback, SocketException Error", ex);
                    }
                }
                catch (Exception ex)
                {
                    Log.Warn("OnReceiveDataCallback from " + clientInfo.EndpointAddress, ex);
                }
                finally
                {
                    try
                    {
                        // Only registered ids keep the loop going; for example, a connection whose
                        // first read holds only a Ping has no entry, so its socket is closed here.
                        if (workerSocketInfos.ContainsKey(clientInfo.DeviceId))
                        {
                            // Reuses the same buffer and state object, so at most one receive per
                            // connection is outstanding.
                            socket.BeginReceive(clientInfo.DataBuffer, 0, ClientSocketInfo.BufferSize, SocketFlags.None, OnReceiveDataCallback, clientInfo);
                            Log.InfoFormat("OnReceiveDataCallback, Ready to receive data from DeviceId {0} at RemoteEndpoint {1}.", clientInfo.DeviceId, clientInfo.EndpointAddress);
                        }
                        else
                        {
                            socket.Close();
                        }
                    }
                    catch (Exception ex)
                    {
                        Log.Error(string.Format("BeginReceive failed in finally block. {0}", ex));
                    }
                }
            }
            catch (Exception ex)
            {
                // Outer guard so an unexpected failure, such as a bad state cast, is logged rather
                // than thrown on a thread-pool callback.
                Log.Error(string.Format("Error in OnReceiveDataCallback. {0}", ex));
            }
        }

        /// <summary>
        /// Sends the ACK.
        /// </summary>
        /// <param name="clientInfo">The client info.</param>
        /// <param name="message">The socket message.</param>
        /// <returns>True if the device is registered and the ACK was sent.</returns>
        private bool SendAck(ClientSocketInfo clientInfo, SocketMessage message)
        {
            bool result = false;
            var socket = clientInfo.CurrentSocket;

            // Registration is checked under the id in the message, which the receive callback also
            // copied into clientInfo.DeviceId.
            var deviceId = message.SenderDeviceId;

            // Check if device was registered
            if (workerSocketInfos.ContainsKey(deviceId))
            {
                Log.DebugFormat("KeepAlive from [{0}].  Sending ACK.  Known Client Socket Count = {1}", socket.RemoteEndPoint, workerSocketInfos.Count);
                // Answers the keep-alive with the literal "ack", sent with the usual terminator.
                SendMessageWithWorkerSocket("ack", clientInfo);
                result = true;
            }
            else
            {
                Log.WarnFormat("Socket registration info is missing for:  {0}.  DISCONNECTING.", clientInfo.CurrentSocket);
                // Disconnect(false) leaves the socket not reusable; returning false makes the
                // receive callback stop processing this read.
                if (clientInfo.CurrentSocket != null) clientInfo.CurrentSocket.Disconnect(false);
                result = false;
            }
            return result;
        }

        /// <summary>
        /// Registers the device.
        /// </summary>
        /// <param name="clientInfo">The client info.</param>
        /// <param name="message">The socket message.</param>
        /// <returns>True if the device was registered.</returns>
        private bool RegisterDevice(ClientSocketInfo clientInfo, SocketMessage message)
        {
            bool result = false;
            var socket = clientInfo.CurrentSocket;
            var deviceId = message.SenderDeviceId;

            Log.DebugFormat("REGISTRATION for DeviceId {0} from {1}", deviceId, socket.RemoteEndPoint);

            // Verify if already a device with same device id exist
            if (workerSocketInfos.ContainsKey(deviceId))
            {
                // A reconnecting device replaces its old entry: the earlier socket is closed and
                // removed before the new one is added.
                RemoveDisconnectedClientsByDeviceId(deviceId);
            }

            if (MessageManager.Instance.IsKnownDevice(deviceId))
            {
                // A new info object is stored rather than the receive loop's own; it shares the
                // socket, which is why RemoveClientSocketInfo also matches on CurrentSocket.
                var token = new ClientSocketInfo(socket, clientInfo.ClientNumber, deviceId);
                // TryAdd fails only if another thread stored this id between the cleanup above and
                // this call.
                if (workerSocketInfos.TryAdd(deviceId, token))
                {
                    Log.DebugFormat("Info for DeviceId {0} at {1} was added to collection.", deviceId, clientInfo.EndpointAddress);
                    result = true;
                }
                else
                {
                    // Second cleanup and retry for that concurrent case; if it still fails,
                    // registration returns false.
                    RemoveDisconnectedClientsByDeviceId(deviceId);

                    // Try registering device on workerSocketInfos after device cleanup
                    if (workerSocketInfos.TryAdd(deviceId, token))
                    {
                        Log.WarnFormat("Collection already contains info for the device with id: {0}.  The info was updated: {1}", deviceId, token.EndpointAddress);
                        result = true;
                    }
                    else
                    {
                        // still unable to register device
                        Log.ErrorFormat("Unable to add device socket info:  {0}", deviceId);
                        result = false;
                    }                                   
                }
            }
            else
            {
                Log.WarnFormat("Invalid DeviceID {0}. Closing the socket for [{1}]", deviceId, socket.RemoteEndPoint);
                // Unknown ids are closed and the callback returns false, so the connection never
                // enters the registry.
                socket.Close(CLIENT_SOCKET_CLOSE_TIMEOUT_SECONDS);
                result = false;
            }
            return result;
        }

        /// <summary>
        /// Sends the message to devices.
        /// </summary>
        /// <param name="scope">The scope.</param>
        /// <param name="payload">The message payload.</param>
        /// <param name="deviceIds">The device ids.</param>
        public void SendMessageToDevices(MessageScopeType scope, string payload, List<Guid> deviceIds)
        {
            Log.DebugFormat("SendMsgToAllWithSocketEvent Called, Total Devices = {0}", deviceIds.Count);

            // Each id is sent separately; unregistered ids are skipped silently by
            // SendMessageToClient.
            foreach (var deviceId in deviceIds)
            {
                // Guid.Empty entries are skipped without attempting a send.
                if(deviceId == Guid.Empty) continue;
                SendMessageToClient(payload, deviceId);
            }
        }

        /// <summary>
        /// Sends the message to client.
        /// </summary>
        /// <param name="msg">The MSG.</param>
        /// <param name="deviceId">The device id.</param>
        public void SendMessageToClient(String msg, Guid deviceId)
        {
            // Unregistered devices are ignored without error or log entry.
            if (!workerSocketInfos.ContainsKey(deviceId)) return;

            ClientSocketInfo currentInfo = workerSocketInfos[deviceId];
            SendMessageWithWorkerSocket(msg, currentInfo);
        }

        /// <summary>
        /// Sends the message with worker socket.
        /// </summary>
        /// <param name="msg">The message</param>
        /// <param name="info">The informataion.</param>
        private void SendMessageWithWorkerSocket(String msg, ClientSocketInfo info)
        {
            // The sent bytes are the message followed by a '\0' terminator; "ack" becomes the four
            // UTF-8 bytes 61 63 6B 00.
            StringBuilder sbMessage = new StringBuilder(msg);
            sbMessage.Append('\0');

            try
            {
                // Convert the message string to bytes
                byte[] message = Encoding.UTF8.GetBytes(sbMessage.ToString());

                // Send the message via worker socket that has the remote endpoint
                if (info.CurrentSocket != null && info.CurrentSocket.IsConnected())
                {
                    // Published before Send, so observers see the payload without the terminator
                    // even if Send then throws.
                    _socketMessageSent.OnNext(msg);
                    // Blocking send on the caller's thread; an exception is logged below, while
                    // the entry stays in the registry.
                    info.CurrentSocket.Send(message);
                    
                    // Length is the character count of msg, which can differ from the UTF-8 byte
                    // count and excludes the terminator.
                    Log.DebugFormat("Sent Message: Length = {0}, DeviceId = {1}, RemoteEndpoint= {2}", msg.Length, info.DeviceId, info.EndpointAddress);
                }
                else
                {
                    // A socket found disconnected is removed from the registry, so later sends to
                    // that device are skipped.
                    RemoveClientSocketInfo(info);
                    Log.WarnFormat("SendMessageToClient fails.  Socket is no longer connected. RemoteEndpoint = {0}, DeviceId = {1}", info.EndpointAddress, info.DeviceId);
                }
            }
            catch (Exception ex)
            {
                Log.WarnFormat("SendMessageWithWorkerSocket(),  Error: {0} for IP:{1} msg:{2}", ex.Message, info.EndpointAddress, msg);
                Log.Error(ex);
            }                        
        }

        /// <summary>
        /// Removes the associated client info from the collection.
        /// </summary>
        private void RemoveClientSocketInfo(ClientSocketInfo item)
        {
            
            ClientSocketInfo info;
            // Removes only when the stored entry is this object or holds the same socket, so a
            // newer registration for the same id is left alone.
            if (workerSocketInfos.TryGetValue(item.DeviceId, out info) && (ReferenceEquals(info, item) || info.CurrentSocket == item.CurrentSocket))
            {
                // The ICollection overload of Remove deletes only if both key and value still
                // match, making the check and removal atomic against a concurrent re-registration.
                if (((ICollection<KeyValuePair<Guid, ClientSocketInfo>>)workerSocketInfos).Remove(new KeyValuePair<Guid, ClientSocketInfo>(item.DeviceId, info)))
                {
                    
                    
                    Log.InfoFormat("Removed client socket info from cache.  DeviceId: {0}, EndpointAddress: {1}, Created On: {2}",item.DeviceId,item.EndpointAddress,item.CreateDate);
                    Log.InfoFormat("Remaining Socket Count:  {0}", workerSocketInfos.Count);
                }
                else
                {
                    Log.WarnFormat("Unable to remove client {0} from {1}", item.ClientNumber, item.EndpointAddress);
                }
            }
        }
        /// <summary>
        /// Closes all sockets.
        /// </summary>
        private void CloseAllSockets()
        {
            Log.Info("Closing all sockets.");

            if (_mainSocket != null)
            {
                // The field is cleared after closing, so accept callbacks still pending on the
                // closed socket fail in their own handlers.
                _mainSocket.Close(SHUTDOWN_TIMEOUT_SECONDS);
                _mainSocket = null;
            }

            foreach (var worker in workerSocketInfos.Values)
            {
                try
                {
                    // Failures are logged and skipped so every remaining socket is still closed
                    // before the registry is cleared.
                    worker.CurrentSocket.Close(CLIENT_SOCKET_CLOSE_TIMEOUT_SECONDS);
                    worker.CurrentSocket = null;
                }
                catch (Exception ex)
                {
                    Log.WarnFormat("Not able to close socket for {0}.  Error = {1}", worker.EndpointAddress, ex.Message);
                    Log.Error(ex);
                    // Eat the exception.
                }
            }
            workerSocketInfos.Clear();

            Log.Info("All sockets closed.");
        }

        /// <summary>
        /// Removes any disconnected devices by the device identifier.
        /// </summary>
        /// <param name="deviceId">The device identifier.</param>
        private void RemoveDisconnectedClientsByDeviceId(Guid deviceId)
        {
            Log.DebugFormat("Removing stale socket information for device: {0}", deviceId);

            try
            {
                ClientSocketInfo clientInfo;
                // The entry is fetched from the registry, so the ReferenceEquals test in
                // RemoveClientSocketInfo still matches after CurrentSocket is set to null below.
                if (workerSocketInfos.TryGetValue(deviceId, out clientInfo))
                {

                    try
                    {
                        clientInfo.CurrentSocket.Close(CLIENT_SOCKET_CLOSE_TIMEOUT_SECONDS);
                        clientInfo.CurrentSocket = null;
                    }
                    catch (Exception ex)
                    {
                        Log.WarnFormat("Error while closing socket. Error = {0}", ex.Message);
                    }
                    // Runs even if closing threw, so a stale entry never blocks a new
                    // registration.
                    RemoveClientSocketInfo(clientInfo);
                }

            }
            catch (Exception e)
            {
                Log.Error(e);
            }

            Log.DebugFormat("Removed stale sockets for device.  Total in Cache = {0}", workerSocketInfos.Count);
        }

        /// <summary>
        /// Removes the disconnected clients.
        /// </summary>
        /// <param name="state">The state.</param>
        private void RemoveAllDisconnectedClients(Object state)
        {
            // ToList takes a snapshot so entries can be removed from the dictionary while the loop
            // runs.
            var clients = (from info in workerSocketInfos.Values where IsDisconnected(info) select info).ToList();

            if(clients.Any())Log.InfoFormat("Removing {0} disconnected clients.", clients.Count);

            int removedCount = 0;
            int failedToRemove = 0;

            foreach (var client in clients)
            {
                try
                {
                    // Entries can already hold a null socket, which the null check skips before
                    // closing.
                    if (client.CurrentSocket != null) client.CurrentSocket.Close(CLIENT_SOCKET_CLOSE_TIMEOUT_SECONDS);
                    client.CurrentSocket = null;
                    // The same object was read from the registry, so the ReferenceEquals branch of
                    // the removal check matches.
                    RemoveClientSocketInfo(client);
                    removedCount++;
                }
                catch (Exception ex)
                {
                    Log.Error("Unable to clean up connection", ex);
                    failedToRemove++;
                }
            }

            if (removedCount > 0)
            {
                Log.DebugFormat("Removed stale sockets. ( Removed = {0}, Failed to remove = {1}, New Count = {2} )", removedCount, failedToRemove, workerSocketInfos.Count);
            }
        }

        /// <summary>
        /// A null or unconnected socket counts as disconnected; a disposed socket is also treated
        /// as disconnected instead of throwing.
        /// </summary>
        private static bool IsDisconnected(ClientSocketInfo info)
        {
            try
            {
                var socket = info.CurrentSocket;
                return socket == null || !socket.IsConnected();
            }
            catch (ObjectDisposedException)
            {
                return true;
            }
        }

        /// <summary>
        /// Ensures the main socket is listening.
        /// </summary>
        /// <param name="state">The state.</param>
        private void EnsureMainSocketIsListening(Object state)
        {
            try
            {
                // Reads the OS TCP tables instead of _mainSocket's state, so a listener that
                // stopped for any reason is detected.
                var activeTcpListeners = IPGlobalProperties.GetIPGlobalProperties().GetActiveTcpListeners().Where(l => l.Port == _port).ToList();
                var activeTcpConnections = IPGlobalProperties.GetIPGlobalProperties().GetActiveTcpConnections().Where(v => v.LocalEndPoint.Port == _port).ToList();

                var isListening = activeTcpListeners.Any();

                Log.InfoFormat("=================================================================");
                Log.InfoFormat("                      SOCKET CONNECTIONS                         ");
                Log.InfoFormat("-----------------------------------------------------------------");
                // Throws when _mainSocket is null, for example after Dispose; the catch below logs
                // it and no restart happens.
                Log.InfoFormat("Protocal: {0}", _mainSocket.ProtocolType);
                Log.InfoFormat("LocalEndPoint: {0}", isListening ? _mainSocket.LocalEndPoint : null);
                Log.InfoFormat("RemoteEndPoint: {0}", null);
                Log.InfoFormat("State: {0}", isListening ? "LISTENING" : "NOT LISTENING");

                foreach (var worker in workerSocketInfos)
                {
                    // Looks up the OS connection entry by local endpoint; State is logged as null
                    // when none matches.
                    var connection = activeTcpConnections.FirstOrDefault(w => w.LocalEndPoint.Equals(worker.Value.CurrentSocket.LocalEndPoint));
                    Log.InfoFormat("-----------------------------------------------------------------");
                    Log.InfoFormat("DeviceId: {0}", worker.Value.DeviceId);
                    Log.InfoFormat("Protocal: {0}", worker.Value.CurrentSocket.ProtocolType);
                    Log.InfoFormat("LocalEndPoint: {0}", worker.Value.CurrentSocket.LocalEndPoint);
                    Log.InfoFormat("RemoteEndPoint: {0}", worker.Value.CurrentSocket.RemoteEndPoint);
                    Log.InfoFormat("State: {0}", connection == null ? null : connection.State.ToString().ToUpperInvariant());
                }
                Log.InfoFormat("=================================================================");

                
                // Restarting also re-arms the housekeeping timer through StartListener.
                if (!isListening) StartListener();
            }
            catch (Exception ex)
            {
                Log.Error(ex);
            }
        }

        /// <summary>
        /// Housekeeping logic.
        /// </summary>
        /// <param name="state">The state.</param>
        private void HouseKeeping(Object state)
        {
            // Pruning runs first so the connection table that follows lists only live sockets.
            RemoveAllDisconnectedClients(state);
            EnsureMainSocketIsListening(state);
        }

        #endregion

        #region Logging
        /// <summary>
        /// One logger per class, named after the declaring type.
        /// </summary>
        private static readonly ILog Log = LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);
        #endregion
    }

    /// <summary>
    /// Extension helpers for Socket, used by the service to test liveness before sending and during
    /// pruning.
    /// </summary>
    internal static class SocketExtensions
    {
        #region Logging
        private static readonly ILog Log = LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);
        #endregion

        /// <summary>
        /// Poll with a zero timeout returns true when data is waiting or when the peer has closed
        /// or reset the connection. For example, a peer that closed with nothing buffered gives
        /// Poll true and Available 0, so the method returns false. A socket that is idle or has
        /// unread bytes returns true.
        /// </summary>
        public static bool IsConnected(this Socket socket)
        {
            return !socket.Poll(0, SelectMode.SelectRead) || socket.Available != 0;
        }
    }
}
