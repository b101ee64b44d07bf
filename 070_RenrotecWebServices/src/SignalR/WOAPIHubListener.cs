/*
 * Routes web ordering requests arriving from a SignalR hub into two Rx pipelines and sends each
 * computed response back through the same hub. Listen registers a handler for the hub event that
 * sorts each request by its Type prefix into the table or ordering subject. The constructor has
 * already subscribed both subjects, so each pipeline builds a response through its manager and
 * hands it to Push on the background scheduler. Push invokes the client channel on the proxy
 * stored by Listen, so Listen must run before any response is pushed. Dispose releases the
 * subjects and subscriptions.
 */
using Renrotec.OrderManagement;
using Renrotec.OrderManagement.Data.WebOrdering;
using Renrotec.TableManagement;
using Microsoft.AspNet.SignalR.Client;
using CyvoFen.Framework.Azure.ServiceBus.Messages.Contracts;
using CyvoFen.Framework.Azure.ServiceBus.Topics.Contracts;
using CyvoFen.Framework.Core.Extensions;
using CyvoFen.Framework.Core.Logging;
using CyvoFen.Framework.SignalR.Listener.Services.Listener.Contracts;
using CyvoFen.Framework.SignalR.Listener.Services.Notifier.Contracts;
using System;
using System.Reactive;
using System.Reactive.Concurrency;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Threading;
using System.Threading.Tasks;

namespace Renrotec.WebServices.SignalR
{
    public class WOAPIHubListener : IHubListener, IHubNotifier<WebOrderingResponse>, IDisposable
    {
        private readonly IWebOrderManager _webOrderManager;
        private readonly IWebTableManager _webTableManager;
        private readonly string _hubEventName;
        private readonly string _clientChannel;
        private Subject<WebOrderingRequest> _requestsSubjectOrdering;
        /// <summary>
        /// Receives only requests whose Type begins with "tables" in any letter case; every other
        /// non-null request goes to the ordering subject.
        /// </summary>
        private Subject<WebOrderingRequest> _requestsSubjectTableManagement;
        private CompositeDisposable _subscriptions;
        private IHubProxy _hubProxy;
        private IScheduler _backgroundScheduler;
        private bool disposedValue = false;

        public WOAPIHubListener(IWebOrderManager webOrderManager,
            IWebTableManager webTableManager,
            IScheduler backgroundScheduler,
            IMessagePublisher<WebOrderingResponse> messagePublisher,
            IMessageSplitter messageSplitter,
            string hubEventName,
            string clientChannel)
        {
            _webOrderManager = webOrderManager.ThrowIfNull(nameof(webOrderManager));
            _webTableManager = webTableManager.ThrowIfNull(nameof(webTableManager));
            _backgroundScheduler = backgroundScheduler.ThrowIfNull(nameof(backgroundScheduler));
            _hubEventName = hubEventName.ThrowIfNull(nameof(hubEventName));
            _clientChannel = clientChannel.ThrowIfNull(nameof(clientChannel));

            _requestsSubjectOrdering = new Subject<WebOrderingRequest>();
            _requestsSubjectTableManagement = new Subject<WebOrderingRequest>();
            _subscriptions = new CompositeDisposable();

            // A Subject keeps no history, so the pipelines are attached here, before Listen can
            // forward anything; a request pushed into a subject with no subscriber would be lost.
            SubscribeToWOAPIRequests();
        }

        public IDisposable Listen(IHubProxy hubProxy)
        {
            _hubProxy = hubProxy;

            // Null requests are dropped without logging. Disposing the returned registration only
            // removes the event handler; the pipelines stay alive until Dispose.
            return _hubProxy.On<WebOrderingRequest>(_hubEventName, webOrderingRequest =>
            {
                if (webOrderingRequest != null)
                {
                    this.Log().DebugFormat("Received WOAPI SignalR request {0} of type {1}", webOrderingRequest.CorrelationId, webOrderingRequest.Type);
                    if (IsTableRequest(webOrderingRequest))
                    {
                        _requestsSubjectTableManagement.OnNext(webOrderingRequest);
                    }
                    else
                    {
                        _requestsSubjectOrdering.OnNext(webOrderingRequest);
                    }
                    
                }
            });
        }

        bool IsTableRequest(WebOrderingRequest webOrderingRequest)
        {
            // Compares the first six characters case-insensitively: "TablesGetAll" gives "tables"
            // and matches, "Table" is too short to match, and a null request or Type makes the
            // lifted comparison false.
            if (webOrderingRequest?.Type?.Length >= 6 && webOrderingRequest.Type.Substring(0, 6).ToLower() == "tables")
                return true;
            return false;
        }

        private void SubscribeToWOAPIRequests()
        {
            // Defer runs GetResponse inside the inner observable, so an exception it throws
            // becomes an error that Catch logs and replaces with an empty sequence; only that
            // request is dropped and the ordering pipeline keeps running.
            _requestsSubjectOrdering
                .SelectMany(webOrderingRequest => Observable.Defer(() => Observable.Return(_webOrderManager.GetResponse(webOrderingRequest)))
                    .Catch<WebOrderingResponse, Exception>(ex =>
                    {
                        this.Log().Error("Error building response for Ordering request", ex);
                        return Observable.Empty<WebOrderingResponse>();
                    }))
                .SelectMany(response => Observable.FromAsync(ct => Push(ct, response), _backgroundScheduler))
                .Subscribe(_ => { }, ex => this.Log().Error("Error subscribing to Ordering requests", ex))
                .DisposeWith(_subscriptions);

            // Here GetResponse runs directly in Select with no Catch, so an exception it throws
            // reaches the Subscribe error handler, which logs it, and this subscription then ends.
            _requestsSubjectTableManagement
                .Select(webOrderingRequest => _webTableManager.GetResponse(webOrderingRequest))
                .SelectMany(response => Observable.FromAsync(ct => Push(ct, response), _backgroundScheduler))
                .Subscribe(_ => { }, ex => this.Log().Error("Error subscribing to Web Table API requests", ex))
                .DisposeWith(_subscriptions);
        }

        

        /// <summary>
        /// Failures from Invoke are logged and swallowed, so the returned task completes normally
        /// and a send error never terminates the pipeline that called it; the cancellation token is
        /// not passed to Invoke.
        /// </summary>
        public async Task Push(CancellationToken ct, WebOrderingResponse response)
        {
            try
            {
                await _hubProxy.Invoke(_clientChannel, response).ConfigureAwait(false);
            }
            catch (Exception ex)
            {
                this.Log().ErrorFormat("An error occurred while pushing WebOrderingResponse {0}", ex, response.Type);
            }
        }

        #region iDisposable implementation

        protected virtual void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                // Managed cleanup runs only when called from Dispose(). The fields are set to null
                // so the null-conditional calls stay harmless, and disposedValue turns repeated
                // calls into no-ops.
                if (disposing)
                {
                    _requestsSubjectOrdering?.Dispose();
                    _requestsSubjectOrdering = null;
                    _requestsSubjectTableManagement?.Dispose();
                    _requestsSubjectTableManagement = null;
                    _subscriptions?.Dispose();
                    _subscriptions = null;
                }

                disposedValue = true;
            }
        }

        // This code added to correctly implement the disposable pattern.
        public void Dispose()
        {
            // Do not change this code. Put cleanup code in Dispose(bool disposing) above.
            Dispose(true);
        }
        #endregion
    }
}
