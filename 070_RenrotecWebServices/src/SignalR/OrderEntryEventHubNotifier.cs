/*
 * Forwards order-entry events for one site to a SignalR hub. Listen merges the check-changed,
 * check-finalized and menu-changed notification streams on the background scheduler. It runs Push
 * for each notification, and Push invokes the configured hub method with it. Push uses the proxy
 * stored by the most recent Listen call, so Listen must run first. Disposing the returned
 * subscription stops the forwarding.
 */
using System;
using System.Reactive;
using System.Reactive.Concurrency;
using System.Reactive.Linq;
using System.Reactive.Threading.Tasks;
using System.Threading;
using System.Threading.Tasks;
using Renrotec.OrderManagement.Data.WebOrdering;
using Renrotec.OrderManagement.Services.OrderEntryEvents.Contracts;
using Microsoft.AspNet.SignalR.Client;
using CyvoFen.Framework.Core.Extensions;
using CyvoFen.Framework.Core.Logging;
using CyvoFen.Framework.SignalR.Listener.Services.Listener.Contracts;
using CyvoFen.Framework.SignalR.Listener.Services.Notifier.Contracts;

namespace Renrotec.WebServices.SignalR
{
    public class OrderEntryEventHubNotifier : IHubListener, IHubNotifier<OrderEntryEventNotification>
    {
        private readonly IOrderEntryEventNotifier _orderEntryEventNotification;
        private readonly IScheduler _backgroundScheduler;

        private Guid _siteId;
        private IHubProxy _hubProxy;
        private string _eventNotificationChannel;


        public OrderEntryEventHubNotifier(IOrderEntryEventNotifier orderEntryEventNotification, 
            IScheduler backgroundScheduler,
            Guid siteId, 
            string eventNotificationChannel)
        {
            // Null dependencies and an empty site id are rejected at construction rather than at
            // first use.
            _orderEntryEventNotification = orderEntryEventNotification.ThrowIfNull("orderEntryEventNotification");
            _backgroundScheduler = backgroundScheduler.ThrowIfNull("backgroundScheduler");
            _siteId = siteId.ThrowIfDefault("siteId");
            _eventNotificationChannel = eventNotificationChannel.ThrowIfNull("eventNotificationChannel");
        }

        public IDisposable Listen(IHubProxy hubProxy)
        {
            // Stored in a field, so calling Listen again redirects pushes from earlier
            // subscriptions to the new proxy.
            _hubProxy = hubProxy;
            this.Log().Debug("Established connection to EventNotificationHub in WebOrderingApi");

            return Observable
                .Merge(
                    _backgroundScheduler,
                    _orderEntryEventNotification.ObserveCheckChangedNotifiations(_siteId),
                    _orderEntryEventNotification.ObserveCheckFinalizedNotifications(_siteId),
                    _orderEntryEventNotification.ObserveMenuChangedNotifications(_siteId))
                .SelectMany(eventNotification =>
                    Observable.FromAsync(ct => Push(ct, eventNotification), _backgroundScheduler))
                .Catch<Unit, Exception>(ex =>
                {
                    this.Log().Error("Error pushing messages from Order Entry to Web Ordering Api", ex);
                    return Observable.Return(Unit.Default);
                })
                .Subscribe(
                    _ =>
                    {
                        // Ignore.
                    },
                    ex => this.Log().Error("Error subscribing to PublishedMessages in Order Entry", ex));
        }

        public async Task Push(CancellationToken ct, OrderEntryEventNotification notification)
        {
            try
            {
                // Logged before the invoke, so the entry appears even when the push then fails.
                this.Log().DebugFormat("Pushed event {0} from site {1} to EventNotificationHub", notification.Name, notification.SiteId);
                await _hubProxy.Invoke(_eventNotificationChannel, new object[] { notification }).ConfigureAwait(false);
                // Cancellation is checked only after the invoke completes. The resulting exception
                // is caught and logged below like any other, so Push never faults its task.
                ct.ThrowIfCancellationRequested();
            }
            catch (Exception ex)
            {
                this.Log().ErrorFormat("An error occurred while pushing OrderEntryEventNotification {0}", ex, notification.GetType().FullName);
            }
        }

    }
}
