/*
 * Turns the raw message streams of the session and cache managers into OrderEntryEventNotification
 * streams for check changes, check finalization and menu changes. Each public method returns a
 * filtered, projected view of a manager's PublishedMessages observable, and nothing runs until a
 * caller subscribes. The siteId argument is only stamped onto each notification produced. Messages
 * arrive as pairs whose Item2 holds the message itself.
 */
using System;
using System.Reactive.Concurrency;
using System.Reactive.Disposables;
using System.Linq;
using Renrotec.OrderManagement.Data.WebOrdering;
using Renrotec.SessionManagement;
using System.Reactive.Linq;
using Renrotec.CacheManagement;
using CyvoFen.Framework.Core.Extensions;
using Renrotec.Common.Events;
using Renrotec.OrderManagement.Extensions;
using Renrotec.OrderManagement.Services.OrderEntryEvents.Contracts;
using CyvoFen.Framework.Core.Logging;

namespace Renrotec.OrderManagement.Services.OrderEntryEvents
{
    public class OrderEntryEventNotifier : IOrderEntryEventNotifier
    {
        /// <summary>
        /// These names are placed on outgoing notifications; the lowercase constants below are
        /// substrings matched against a DataList description.
        /// </summary>
        private const string CheckChangedEvent = "CheckChanged";
        private const string CheckFinalizedEvent = "CheckFinalized";
        private const string MenuChangedEvent = "MenuChanged";
        private const string UnavailableItemsMessagePayloadDescription = "unavailable";
        private const string UnavailableItemsChangedEvent = "UnavailableItemsChanged";
        private const string StockLevelsMessagePayloadDescription = "stocklevels";
        private const string PublishMessagePayloadDescription = "sdfjsoncache";

        private readonly ISessionManager _sessionManager;
        private readonly ICacheManager _cacheManager;
        private readonly IScheduler _backgroundScheduler;

        public OrderEntryEventNotifier(ICacheManager cacheManager, ISessionManager sessionManager, IScheduler backgroundScheduler)
        {
            _cacheManager = cacheManager.ThrowIfNull(nameof(cacheManager));
            _sessionManager = sessionManager.ThrowIfNull(nameof(sessionManager));
            _backgroundScheduler = backgroundScheduler.ThrowIfNull(nameof(backgroundScheduler));
        }

        /// <summary>
        /// Check changes come only from locally raised messages; the anonymous Arguments expose the
        /// Source's CheckId and EventType.
        /// </summary>
        public IObservable<OrderEntryEventNotification> ObserveCheckChangedNotifiations(Guid siteId)
        {
            return _sessionManager.PublishedMessages
                                    .Where(message => message.Item2.Event == RenrotecEvent.LocalMessage) // Only listening to messages that are raised on Local Network
                                    .Select(message => message.Item2.GetPayload())
                                    .Where(payload =>
                                    {
                                        // A message whose payload comes back null is logged and
                                        // dropped rather than ending the stream.
                                        if(payload == null)
                                        {
                                            this.Log().Error("Error getting payload from CheckChanged message");
                                        }
                                        return payload != null;
                                    })
                                    .Select(payload => new OrderEntryEventNotification
                                    {
                                        Name = OrderEntryEventNotifier.CheckChangedEvent,
                                        SiteId = siteId,
                                        Arguments = new { payload.Payload.Source.CheckId, payload.Payload.Source.EventType }
                                    });
        }
        
        /// <summary>
        /// Only CheckFinalized messages whose session data reports checks pass; Arguments becomes
        /// an array of all their check ids, e.g. two checks give a two-element Guid array.
        /// </summary>
        public IObservable<OrderEntryEventNotification> ObserveCheckFinalizedNotifications(Guid siteId)
        {
            return _sessionManager.PublishedMessages
                .Select(message => message.Item2)
                .Where(message => message.Event == RenrotecEvent.CheckFinalized && (message.UserSessionData?.HasChecks ?? false))
                .Select(message =>
                    new OrderEntryEventNotification
                    {
                        Arguments = message.UserSessionData.Checks.Select(check => check.CheckId).ToArray(),
                        Name = OrderEntryEventNotifier.CheckFinalizedEvent,
                        SiteId = siteId
                    });
        }

        public IObservable<OrderEntryEventNotification> ObserveMenuChangedNotifications(Guid siteId)
        {
            // Menu observers get every cache notification that passes the filter, including ones
            // named UnavailableItemsChanged.
            return this.ObserveCacheEventNotifcations(siteId);
        }

        private IObservable<OrderEntryEventNotification> ObserveCacheEventNotifcations(Guid siteId)
        {
            // Only binary data change messages are considered, each paired with its parsed
            // payload. A pair passes when its lowercased DataList description contains
            // "unavailable" or the publish-message marker; a null payload is filtered out. A
            // description such as "Unavailable Items" is named UnavailableItemsChanged even if it
            // also holds the other marker; otherwise the name is MenuChanged. Arguments always
            // carry menuRefreshCode "UnavailableItems" plus the message's Data and AdditionalData
            // lists, each replaced by an empty Guid list when null.
            return _cacheManager.PublishedMessages
                .Where(message => message.Item2.Event == RenrotecEvent.BinaryDataChange)
                .Select(message => new { Message = message.Item2, Payload = this.GetCacheEventPayload(message.Item2) })
                .Where(eventPayload => (eventPayload?.Payload?.Payload.Source.DataList.Description.ToLowerInvariant().Contains(UnavailableItemsMessagePayloadDescription) == true) 
                                    || (eventPayload?.Payload?.Payload.Source.DataList.Description.ToLowerInvariant().Contains(PublishMessagePayloadDescription) ?? false))
                .Select(eventPayload => new OrderEntryEventNotification
                                        {
                                            Name = eventPayload.Payload.Payload.Source.DataList.Description.ToLowerInvariant().Contains(UnavailableItemsMessagePayloadDescription) ? UnavailableItemsChangedEvent : MenuChangedEvent,
                                            SiteId = siteId,
                                            Arguments = new { menuRefreshCode = "UnavailableItems", unavailableItemsId = eventPayload.Message.MessageAdditionalData.Data ?? new System.Collections.Generic.List<Guid>(), stockLevelId = eventPayload.Message.MessageAdditionalData.AdditionalData ?? new System.Collections.Generic.List<Guid>() },
                                        });
        }

        /// <summary>
        /// Returns whatever GetPayload yields, null included, for the null-aware filter in
        /// ObserveCacheEventNotifcations.
        /// </summary>
        private Entities.PublishedMessage.EventPayload GetCacheEventPayload(Common.Messages.RenrotecMessage renrotecEventMessage)
        {
            return renrotecEventMessage.GetPayload() ?? null;
        }
    }
}
