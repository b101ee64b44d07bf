using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Reactive;
using System.Reactive.Concurrency;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.AspNet.SignalR.Client;
using CyvoFen.Framework.Core.Extensions;
using CyvoFen.Framework.Core.Logging;
using CyvoFen.Framework.SignalR.Listener.Configuration.Hub;
using CyvoFen.Framework.SignalR.Listener.Configuration.Hub.Contracts;
using CyvoFen.Framework.SignalR.Listener.Services.Connection.Contracts;
using CyvoFen.Framework.SignalR.Listener.Services.Listener.Contracts;


namespace CyvoFen.Framework.SignalR.Listener.Services.Listener
{
    /// <summary>
    /// Hub Client Listener Service
    /// </summary>
    /// <seealso cref="CyvoFen.Framework.SignalR.Listener.Services.Connection.Contracts.IHubConnectionService" />
    /// <seealso cref="System.IDisposable" />
    public class HubConnectionService : IHubConnectionService, IDisposable
    {
        private CompositeDisposable _observersSubscriptions;
        private CompositeDisposable _subscriptions;
        private IScheduler _backgroundScheduler;
        private Dictionary<Type, IHubListener> _registrations;
        private TaskCompletionSource<IHubProxy> _hubConnectionTaskCompletionSource;
        private HubConnection _hubConnection;
        private string _joinGroupCommand;
        private string _leaveGroupCommand;
        private string _groupName;
        private string _hubName;
        private string _hubUrl;
        private bool _isReconnectable;
        private bool isReconnectStop = false;
        private long _ReconnectInProgressCount = 0;

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="HubConnectionService" /> class.
        /// </summary>
        /// <param name="hubConfigurationElement">The hub configuration element.</param>
        /// <param name="backgroundScheduler">The background scheduler.</param>
        /// <param name="joinGroupCommand">The join group command.</param>
        /// <param name="leaveGroupCommand">The leave group command.</param>
        public HubConnectionService(IHubElement hubConfigurationElement, IScheduler backgroundScheduler, string joinGroupCommand, string leaveGroupCommand) : this(backgroundScheduler, joinGroupCommand, leaveGroupCommand)
        {
            // Check hub configuration passed through with Nullern
            hubConfigurationElement.ThrowIfNull(nameof(hubConfigurationElement));

            // Assert URL Valid
            this._hubUrl = hubConfigurationElement.Url
                .ThrowIfNullOrWhiteSpaceOrIf(nameof(hubConfigurationElement.Url), 
                url => !Uri.IsWellFormedUriString(hubConfigurationElement.Url, UriKind.Absolute));
            
            // Validate Name populate private variables            
            this._hubName = hubConfigurationElement.Name.ThrowIfNullOrWhiteSpace(nameof(hubConfigurationElement.Name));
            // The group name is not validated here, so it may be null or blank; group join and
            // leave are then skipped.
            this._groupName = hubConfigurationElement.GroupName;
            this._isReconnectable = hubConfigurationElement.IsReconnectableHub;

            // Create Hub
            this._hubConnection = new HubConnection(_hubUrl);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="HubConnectionService" /> class.
        /// </summary>
        /// <param name="hubName">Name of the hub.</param>
        /// <param name="groupName">Name of the group.</param>
        /// <param name="backgroundScheduler">The background scheduler.</param>
        /// <param name="joinGroupCommand">The join group command.</param>
        /// <param name="leaveGroupCommand">The leave group command.</param>
        public HubConnectionService(string hubName, string groupName, IScheduler backgroundScheduler, string joinGroupCommand, string leaveGroupCommand) : this(backgroundScheduler, joinGroupCommand, leaveGroupCommand)
        {
            // In this overload both the hub name and the group name are required, but no URL is
            // set and no HubConnection is created, so Connect(ct, url, isReconnectable) must be
            // used before the relative Connect.
            this._hubName = hubName.ThrowIfNullOrWhiteSpace(nameof(hubName));
            this._groupName = groupName.ThrowIfNullOrWhiteSpace(nameof(groupName));
        }

        #endregion

        /// <summary>
        /// Gets the name.
        /// </summary>
        /// <value>
        /// The name.
        /// </value>
        public string Name => _hubName;

        /// <summary>
        /// Initializes a new instance of the <see cref="HubConnectionService"/> class.
        /// </summary>
        /// <param name="backgroundScheduler">The background scheduler.</param>
        /// <param name="joinGroupCommand">The join group command.</param>
        /// <param name="leaveGroupCommand">The leave group command.</param>
        private HubConnectionService(IScheduler backgroundScheduler, string joinGroupCommand, string leaveGroupCommand)
        {
            // Shared by both public constructors; it validates the scheduler and command names and
            // creates the containers used by every later call.
            this._backgroundScheduler = backgroundScheduler.ThrowIfNull(nameof(backgroundScheduler));
            this._joinGroupCommand = joinGroupCommand.ThrowIfNullOrWhiteSpace(nameof(joinGroupCommand));
            this._leaveGroupCommand = leaveGroupCommand.ThrowIfNullOrWhiteSpace(nameof(leaveGroupCommand));
            _subscriptions = new CompositeDisposable();
            _observersSubscriptions = new CompositeDisposable();
            _registrations = new Dictionary<Type, IHubListener>();
            // Disconnect and ReJoinHubGroup await this task; it is completed once the hub
            // connection has started.
            _hubConnectionTaskCompletionSource = new TaskCompletionSource<IHubProxy>();
        }

        /// <summary>
        /// Connects to target hub client with absolute url and optional group.
        /// </summary>
        /// <param name="ct">The cancellation token.</param>
        /// <param name="url">The URL.</param>
        /// <param name="isReconnectable">if set to <c>true</c> [is reconnectable].</param>
        public Task Connect(CancellationToken ct, string url, bool isReconnectable)
        {
            this.Log().InfoFormat("Hub client requested connection to Hub {0} through address {1}", _hubName, url);
            // Each call replaces the connection with a new one for the given URL, so headers set
            // earlier through SetHeader on the old connection do not carry over.
            this._hubConnection = new HubConnection(url);
            // The new connection's proxy completes a new source, so Disconnect does not use a proxy
            // of the replaced connection.
            _hubConnectionTaskCompletionSource = new TaskCompletionSource<IHubProxy>();
            this._isReconnectable = isReconnectable;
            isReconnectStop = false;
            if (this._isReconnectable)
            {
                this.Log().Debug("Hub client is reconnectable");

                // The observer subscribes to events of the current _hubConnection, so it must be
                // started after the connection is replaced.
                StartReconnectionObserver();
            }

            return InternalConnect(ct);
        }

        /// <summary>
        /// Connects to target hub client with relative url and optional group.
        /// </summary>
        /// <param name="ct">The cancellation token.</param>
        public Task Connect(CancellationToken ct)
        {
            this.Log().InfoFormat("Hub client requested connection to Hub {0}", _hubName);                        
            isReconnectStop = false;
            if (this._isReconnectable)
            {
                this.Log().Debug("Hub client is reconnectable");

                // This overload reuses the connection from the constructor; if none was created,
                // subscribing to its events fails on a null connection.
                StartReconnectionObserver();
            }

            return InternalConnect(ct);
        }

        /// <summary>
        /// Internals the connect.
        /// </summary>
        /// <param name="ct">The cancellation token.</param>
        /// <returns></returns>
        public async Task InternalConnect(CancellationToken ct)
        {
            try
            {
                this.Log().Debug("Hub client creating connection to Hub");
                
                // Get Hub client Proxy
                await GetHubProxy(ct);
            }
            catch (Exception ex)
            {                
                // find whether the exception was due to an HTTP 401 error and abort gracefully
                var isUnauthorizedException = IsUnauthorizedException(ex);

                this.Log().ErrorFormat("Error connecting to a SignalR Hub: {0}", ex.Message);

                // if both the Hub reconnection is false or the invocation is Unauthorised,
                // the authentication details might need to be re-acquired externally before 
                // resetting the Hub connection
                if (!this._isReconnectable || isUnauthorizedException)
                {
                    // tear down the reconnection observer if it was torn down
                    if (isUnauthorizedException)
                        this.ResetReconnectionObserver();

                    // The exception is rethrown only when reconnection is off or the server
                    // answered 401; otherwise it is swallowed and left to the reconnection
                    // observer.
                    throw;
                }
            }
        }

        private bool IsUnauthorizedException(Exception ex)
        {
            // Only an AggregateException holding an HttpClientException with status 401 counts as
            // unauthorized; a bare HttpClientException does not.
            if (ex is AggregateException aggEx)
                return (aggEx.InnerExceptions.OfType<HttpClientException>().Any(exception => exception.Response.StatusCode == HttpStatusCode.Unauthorized));
            
            return false;
        }

        /// <summary>
        /// Attempts to disconnect client from hub.
        /// </summary>
        /// <param name="ct">The cancellation token.</param>
        public async Task Disconnect(CancellationToken ct)
        {
            this.Log().InfoFormat("Hub client requested a disconnect from Hub {0}", _hubName);
            // Reconnection is turned off before the await, so a connection closed while leaving
            // the group is not reconnected.
            this._isReconnectable = false;
            ct.ThrowIfCancellationRequested();
            IHubProxy proxy = await this._hubConnectionTaskCompletionSource.Task;

            if (!string.IsNullOrWhiteSpace(_groupName))
            {
                await InvokeHubMethod(proxy, this._leaveGroupCommand, this._groupName);
            }
            _isReconnectable = false;
            // Setting this flag makes the Closed observer ignore later closes, so no automatic
            // reconnect starts after a deliberate disconnect.
            isReconnectStop = true;
        }

        /// <summary>
        /// Registers an IP-Sec listener topic consumer.
        /// </summary>
        /// <param name="listener">The handler.</param>
        public IHubConnectionService Register(IHubListener listener)
        {            
            Type type = listener.GetType();

            // Registration is keyed by the listener's runtime type, so a second listener of the
            // same type is silently ignored and the first one is kept.
            if (GetRegistrationOrDefault(type) == null)
            {
                this._registrations.Add(type, listener);
            }

            return this;
        }

        /// <summary>
        /// Get the hub connection state
        /// </summary>
        /// <returns></returns>
        public ConnectionState GetConnectionState()
        {
            // After Dispose the connection is null, which is reported as Disconnected instead of
            // throwing.
            return _hubConnection?.State ?? ConnectionState.Disconnected;
        }

        /// <summary>
        /// Get flag to check if connection has invoked close
        /// </summary>
        /// <returns></returns>
        public bool GetReconnectFlag()
        {
            return isReconnectStop;
        }

        /// <summary>
        /// Gets the hub proxy.
        /// </summary>
        /// <param name="ct">The cancellation token.</param>
        /// <returns></returns>
        private async Task GetHubProxy(CancellationToken ct)
        {
            //Connection recursively attempts to reconnect while reconnection is in progress, this will prevent this from happening.
            if (Interlocked.Read(ref _ReconnectInProgressCount) > 0)
                return;

            // The counter acts as a re-entrancy flag: while it is 1, further calls return at once,
            // and the finally block always resets it to 0, even on failure.
            try
            {
                Interlocked.Exchange(ref _ReconnectInProgressCount, 1);
                
                IHubProxy hubProxy = _hubConnection.CreateHubProxy(_hubName);

                this.Log().InfoFormat("Created Hub proxy {0} and starting hub connection...", _hubName);

                await HubConnectionStart(ct, hubProxy);
            }
            catch (Exception ex)
            {
                // Errors are logged here and passed on to the catch in InternalConnect.
                this.Log().ErrorFormat("Error in GetHubProxy: {0}", ex);
                throw;
            }
            finally
            {
                Interlocked.Exchange(ref _ReconnectInProgressCount, 0);
            }
        }

        /// <summary>
        /// Hub Connection start handler
        /// </summary>
        /// <param name="ct"></param>
        /// <param name="hubProxy"></param>
        /// <returns></returns>
        private async Task HubConnectionStart(CancellationToken ct, IHubProxy hubProxy)
        {
            // A failed or cancelled start is rethrown, so the listener and group steps run only
            // on a started connection.
            await _hubConnection.Start().ContinueWith(async task =>
            {
                if (task.IsFaulted || task.IsCanceled)
                    throw (Exception)task.Exception ?? new OperationCanceledException();

                try
                {
                    this.Log().InfoFormat("Hub client connected to {0} with connection id {1}. Hub client proxy creation successful", _hubName, _hubConnection.ConnectionId);
                    this.Log().Info("Listening to Hub messages");

                    // Each listener's subscription is kept in _observersSubscriptions so that
                    // Reconnect can dispose all of them before listening again on the new proxy.
                    foreach (var registration in this._registrations.Values)
                    {
                        var subscription = registration.Listen(hubProxy);

                        var disposable = subscription.DisposeWith(_observersSubscriptions);
                    }
                    // The group join ignores the caller's token and always runs with an empty one.
                    await JoinHubGroup(default(CancellationToken), hubProxy, _groupName);
                    _hubConnectionTaskCompletionSource?.TrySetResult(hubProxy);
                }
                catch (OperationCanceledException ex)
                {
                    this.Log().ErrorFormat("Hub client connection failed. Hub client proxy was cancelled by external resource: {0}", ex.Message);
                }
                catch (Exception ex)
                {
                    this.Log().ErrorFormat("Hub client connection failed: {0}", ex.Message);
                }
            }, ct).Unwrap();
        }

        /// <summary>
        /// Sets the header.
        /// </summary>
        /// <param name="key">The key.</param>
        /// <param name="value">The value.</param>
        public void SetHeader(string key, string value)
        {
            _hubConnection.Headers.Add(key, value);
        }

        /// <summary>
        /// Starts the reconnection observer.
        /// </summary>
        private void StartReconnectionObserver()
        {
            // Earlier subscriptions are disposed first, so repeated Connect calls do not stack
            // duplicate Closed and Reconnected handlers.
            this.ResetReconnectionObserver();

            // Observe broken connections
            Observable.FromEvent(h => _hubConnection.Closed += h, h => _hubConnection.Closed -= h)
                .Select(_ => { this.Log().Debug("Hub client connection closed"); return isReconnectStop; })
                .Where(isFromReconnect => !isFromReconnect && _hubConnection.State == ConnectionState.Disconnected)
                .Do(_ => this.Log().Debug("Hub connection was closed, reconnect waiting for 30 seconds or until Hub reconnects by itself"))

                // attempt to reconnect if 30 seconds elapsed since connection was closed and never reconnected,
                //  but do nothing if Hub reconnects by itself
                .SelectMany(_ => Observable.Interval(TimeSpan.FromSeconds(30), _backgroundScheduler)
                    .Where(__ => _hubConnection.State == ConnectionState.Disconnected
                                 && Interlocked.Read(ref _ReconnectInProgressCount) == 0)
                    .Do(__ => this.Log().Debug("Hub client starting reconnection after 30 seconds wait period"))
                    .SelectMany(__ => this.Reconnect(_backgroundScheduler))
                    .Catch<Unit, AggregateException>(ex =>
                    {
                        var messages = string.Join(",", ex.InnerExceptions.Select(exception => exception.Message).ToArray());
                        this.Log().Error("Error reconnecting to a SignalR Hub with the following messages: " + messages, ex);

                        // A failed attempt yields one Unit so the interval continues; TakeWhile
                        // then ends the retries as soon as the state leaves Disconnected.
                        return Observable.Return(Unit.Default);
                    })
                    .TakeWhile(__ => this._hubConnection.State == ConnectionState.Disconnected))
                .Subscribe(_ => { }, ex => {
                    this.Log().Error("Error observing to SignalR HubConnection reconnect ", ex); })
                .DisposeWith(_subscriptions);

            // react to external factors reconnection (enable client to observe reconnections by connection owner)
            Observable.FromEvent(h => _hubConnection.Reconnected += h, h => this._hubConnection.Reconnected -= h)
                .Do(_ => this.Log().Debug("Hub reconnected, preparing to restart client connection"))
                .Do(_ => _hubConnection.Stop(TimeSpan.Zero))

                // attempt to reconnect immediately
                .SelectMany(_ => Reconnect(_backgroundScheduler))
                .Subscribe(_ => { }, ex => { this.Log().Error("Error observing SignalR HubConnection Reconnected event", ex); })
                .DisposeWith(_subscriptions);

        }

        /// <summary>
        /// Restarts the reconnection observer.
        /// </summary>
        private void ResetReconnectionObserver()
        {
            // tear down current internal subscription if any, because they were replaced by new ones                
            if (_subscriptions?.Count > 0)
            {
                this.Log().Debug("Resetting Hub Even subscriptions");

                // A disposed CompositeDisposable cannot be reused, so a new one is created for the
                // next subscriptions.
                _subscriptions.Dispose();
                _subscriptions = new CompositeDisposable();
            }
        }

        /// <summary>
        /// Reconnects the specified background scheduler.
        /// </summary>
        /// <param name="backgroundScheduler">The background scheduler.</param>
        /// <returns></returns>
        private IObservable<Unit> Reconnect(IScheduler backgroundScheduler)
        {
            // tear down external observers subscriptions if any, because they were replaced by new ones
            if (_observersSubscriptions?.Count > 0)
            {
                this.Log().Debug("Hub client reseting all client event subscriptions");
                
                // Old listener subscriptions are released before the new connection is made so
                // that no handler is attached twice.
                _observersSubscriptions.Dispose();
                _observersSubscriptions = new CompositeDisposable();
            }

            // Reconnect
            return Observable.FromAsync(ct =>
            {
                // A new completion source is created for each attempt, so code already awaiting
                // the previous task keeps waiting on the old one.
                _hubConnectionTaskCompletionSource = new TaskCompletionSource<IHubProxy>();
                this.Log().Debug("Hub client reconnecting");
                return InternalConnect(ct);
            }, backgroundScheduler);
        }

        /// <summary>
        /// Joins the hub group.
        /// </summary>
        /// <param name="ct">The cancellation token.</param>
        /// <param name="proxy">The proxy.</param>
        /// <param name="groupName">Name of the group.</param>
        /// <returns></returns>
        private async Task JoinHubGroup(CancellationToken ct, IHubProxy proxy, string groupName)
        {
            // join a Hub group if any was defined
            if (!string.IsNullOrWhiteSpace(groupName))
            {
                this.Log().InfoFormat("Invoking command {0} on {1} on connection id {2}", _joinGroupCommand, groupName, _hubConnection.ConnectionId);
                
                try
                {
                    // Attempt to join hub
                    await InvokeHubMethod(proxy, this._joinGroupCommand, new object[] { groupName });

                    this.Log().InfoFormat("Verifying if {0} command was succesful on {1} on connection id {2} ", _joinGroupCommand, groupName, _hubConnection.ConnectionId);

                    ct.ThrowIfCancellationRequested();

                    this.Log().InfoFormat("{0} command was succesful on {1} on connection id {2} ", _joinGroupCommand, groupName, _hubConnection.ConnectionId);

                    // Leave group and yield exception if connection was reset while waiting for reply from server
                }
                catch (OperationCanceledException ex)
                {
                    this.Log().ErrorFormat("Hub client join group {0} cancelled: {1}", groupName, ex.Message);

                    // If the join is cancelled, a leave is sent so that the server does not keep a
                    // half-joined membership.
                    await InvokeHubMethod(proxy, this._leaveGroupCommand, new object[] { groupName });
                }
                catch (Exception ex)
                {
                    this.Log().ErrorFormat("Hub client join group {0} failed: {1}", groupName, ex.Message);

                    // Any other failure while joining stops the connection, which raises Closed
                    // and can start the 30-second reconnect loop.
                    this._hubConnection.Stop();
                }
            }
        }

        /// <summary>
        /// Invokes the hub method.
        /// </summary>
        /// <param name="proxy">The proxy.</param>
        /// <param name="methodName">Name of the method.</param>
        /// <param name="args">The arguments.</param>
        /// <returns></returns>
        private async Task InvokeHubMethod(IHubProxy proxy, string methodName, params object[] args)
        {
            // This await completes when the server replies, and errors in the invoke are thrown
            // here.
            await proxy.Invoke(methodName, args).ConfigureAwait(false);
        }

        /// <summary>
        /// Gets the registration or default.
        /// </summary>
        /// <param name="type">The type.</param>
        /// <returns></returns>
        private IHubListener GetRegistrationOrDefault(Type type)
        {
            if (!this._registrations.ContainsKey(type))
            {
                return null;
            }

            return this._registrations[type];
        }

        /// <summary>
        /// Rejoins a hub group.
        /// </summary>
        /// <param name="ct">The ct.</param>
        /// <returns></returns>
        public async Task ReJoinHubGroup(CancellationToken ct)
        {
            this._isReconnectable = true;
            isReconnectStop = false;

            // This waits on the current completion source, so it returns only once that task has
            // been completed.
            IHubProxy proxy = await _hubConnectionTaskCompletionSource.Task;

            if (!string.IsNullOrWhiteSpace(_groupName))
            {
                await JoinHubGroup(ct, proxy, _groupName);
            }
        }

        #region IDisposable Support
        private bool disposedValue = false;

        /// <summary>
        /// Releases unmanaged and - optionally - managed resources.
        /// </summary>
        /// <param name="disposing"><c>true</c> to release both managed and unmanaged resources; <c>false</c> to release only unmanaged resources.</param>
        protected virtual void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                if (disposing)
                {
                    // The connection is stopped before it is disposed, and the fields are set to
                    // null, so later calls on this instance fail with null references.
                    _hubConnection?.Stop(TimeSpan.Zero);
                    _hubConnection?.Dispose();
                    _hubConnection = null;
                    _registrations.Clear();
                    _registrations = null;
                    _hubConnectionTaskCompletionSource = null;
                    _subscriptions?.Dispose();
                    _subscriptions = null;
                    _observersSubscriptions?.Dispose();
                    _observersSubscriptions = null;
                }
                disposedValue = true;
            }
        }
        
        /// <summary>
        /// Implementation of IDisposable pattern
        /// </summary>
        public void Dispose()
        {            
            Dispose(true);
        }
        #endregion
    }
}
