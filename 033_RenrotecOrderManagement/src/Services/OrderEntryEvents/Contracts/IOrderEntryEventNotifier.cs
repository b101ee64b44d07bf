/*
 * Declares per-site observable streams of OrderEntryEventNotification for check changes, check
 * finalization and menu changes.
 */
using Renrotec.OrderManagement.Data.WebOrdering;
using System;

namespace Renrotec.OrderManagement.Services.OrderEntryEvents.Contracts
{
    public interface IOrderEntryEventNotifier
    {
        IObservable<OrderEntryEventNotification> ObserveCheckChangedNotifiations(Guid siteId);
        IObservable<OrderEntryEventNotification> ObserveCheckFinalizedNotifications(Guid siteId);
        IObservable<OrderEntryEventNotification> ObserveMenuChangedNotifications(Guid siteId);
    }
}
