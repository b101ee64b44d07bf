/*
 * Extension methods on ISessionManager for web ordering. They find the session that holds a check,
 * copy data between a Check, the backend UserSession and a WebOrderingCheck, and send check and
 * order change notifications. The lookups search live user sessions first and then fall back to
 * vault sessions whose dates run from today to one year ahead. The adjustment helpers send
 * messages in pairs, first the change event and then a calculated event. They do this for the
 * order side and then for the check side. Every send ends in SendOnCheckChangedMessage or
 * SendOnOrderChangedMessage on the manager.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Renrotec.Common.Events;
using Renrotec.Common.Exceptions.Resources;
using Renrotec.Common.Infrastructure;
using Renrotec.Common.Session;
using Renrotec.Common.Utilities;
using Renrotec.DAL.DTO;
using Renrotec.DAL.DTO.OrderItems;
using Renrotec.DAL.DTO.Payments;
using Renrotec.OrderManagement.Data;
using Renrotec.OrderManagement.Data.WebOrdering;
using Renrotec.SessionManagement;
using CyvoFen.Framework.Core.Extensions;
using CyvoFen.Framework.Core.Logging;
using Renrotec.VaultManagement;
using Renrotec.CacheManagement;

namespace Renrotec.OrderManagement.Extensions
{
    public static class ISessionManagerExtensions
    {
        /// <summary>
        ///     Attempts to fetch the session associated with an open WebOrdering check.
        /// </summary>
        /// <param name="sessionManager"></param>
        /// <param name="check"></param>
        /// <param name="unparkOrder"></param>
        /// <param name="includeFinalizedSessions"></param>
        /// <returns></returns>
        public static UserSession GetAndValidateCheckSession(this ISessionManager sessionManager,
            WebOrderingCheck check, bool unparkOrder = false, bool includeFinalizedSessions = false)
        {
            // A null check and a null CheckId are both reported with the same invalid-check
            // message before the Guid overload does the lookup, so callers cannot tell the two
            // cases apart.
            check.ThrowIfNull(CommonResource.webordering_invalid_check);
            check.CheckId.ThrowIfNull(CommonResource.webordering_invalid_check);
            return GetAndValidateCheckSession(sessionManager, check.CheckId.Value, unparkOrder, includeFinalizedSessions);
        }

        /// <summary>
        ///     Attempts to fetch the session associated with an open WebOrdering check.
        /// </summary>
        /// <param name="sessionManager"></param>
        /// <param name="checkId"></param>
        /// <param name="unparkOrder"></param>
        /// <param name="includeFinalizedSessions"></param>
        /// <returns></returns>
        public static UserSession GetAndValidateCheckSession(this ISessionManager sessionManager, Guid checkId,
            bool unparkOrder = false, bool includeFinalizedSessions = false)
        {
            // Only one live session may hold the check; SingleOrDefault throws if two sessions
            // both contain it. Archived sessions are searched only when includeFinalizedSessions is set.
            var active = sessionManager.GetUserSessions(includeFinalizedSessions, true, false, true)
                .SingleOrDefault(x => x.Checks.Any(c => c.CheckId.Equals(checkId)));
            // The vault fallback applies the same CheckId match, limited to sessions from today's
            // date to a year later. SingleOrDefault here also throws if two vault sessions hold
            // the check.
            if (active == null)
            {
                active = sessionManager.GetVaultSessions(DateTime.Now.Date, DateTime.Now.Date.AddYears(1))
                    .SingleOrDefault(x => x.Checks.Any(c => c.CheckId.Equals(checkId)));
            }
            // When neither source matched, this reports the invalid-check error, guarding the
            // property reads on active that follow.
            active.ThrowIfNull(CommonResource.webordering_invalid_check);
            // Only unattended sessions are unparked, and only on request. Sessions with other
            // handling are returned as found even when unparkOrder is true.
            if (active.SessionHandling == UserSessionHandling.Unattended && unparkOrder)
            {
                sessionManager.UnparkUserSessionWithoutLocation(active.SessionId, Guid.Empty);
            }
            return active;
        }

        /// <summary>
        ///     Attempts to fetch the session associated with an open WebOrdering check.
        /// </summary>
        /// <param name="sessionManager"></param>
        /// <param name="checkNumber"></param>
        /// <param name="unparkOrder"></param>
        /// <param name="includeFinalizedSessions"></param>
        /// <returns></returns>
        public static UserSession GetAndValidateCheckSession(this ISessionManager sessionManager, int checkNumber,
            bool unparkOrder = false, bool includeFinalizedSessions = false)
        {
            // A check number of 0 is rejected up front with the invalid-check message.
            checkNumber.ThrowIfDefault(CommonResource.webordering_invalid_check);
            var active = sessionManager.GetUserSessions(includeFinalizedSessions, true, false, true)
                .SingleOrDefault(x => x.Checks.Any(c => c.CheckNumber.Equals(checkNumber)));
            if (active == null)
            {
                 // Unlike the live search, the vault fallback matches the session's TransactionId,
                 // not the check numbers in its Checks. UpdateSessionProperties stores CheckNumber
                 // there, so check 1042 is found through TransactionId 1042.
                 active = sessionManager.GetVaultSessions(DateTime.Now.Date, DateTime.Now.Date.AddYears(1))
                     .SingleOrDefault(x => x.TransactionId.Equals(checkNumber));
            }
            active.ThrowIfNull(CommonResource.webordering_invalid_check);
            if (active.SessionHandling == UserSessionHandling.Unattended && unparkOrder)
            {
                sessionManager.UnparkUserSessionWithoutLocation(active.SessionId, Guid.Empty);
            }
            return active;
        }

        /// <summary>
        /// The session store's shorter forms: training sessions included; with no flags, the active
        /// sessions only.
        /// </summary>
        public static List<UserSession> GetUserSessions(this ISessionManager sessionManager, bool includeArchive, bool includeParkedSessions)
        {
            return sessionManager.GetUserSessions(includeArchive, includeParkedSessions, true);
        }

        /// <summary>
        /// Closes the session without finalizing it with a balance due.
        /// </summary>
        public static bool Close(this ISessionManager sessionManager, Guid sessionId, Guid deviceId, bool removeExternalSessions)
        {
            return sessionManager.Close(sessionId, deviceId, removeExternalSessions, false);
        }

        public static List<UserSession> GetUserSessions(this ISessionManager sessionManager)
        {
            return sessionManager.GetUserSessions(false, false, true);
        }

        /// <summary>
        /// Results come from VaultManager.Instance for the site in
        /// CacheManager.Instance.CurrentSite, so the cache must have a current site before any
        /// lookup falls back to vault sessions.
        /// </summary>
        public static List<UserSession> GetVaultSessions(this ISessionManager sessionManager, DateTime businessStartDate, DateTime businessEndDate)
        {
            return VaultManager.Instance.GetVaultSessionsViewByDateRange(CacheManager.Instance.CurrentSite.SiteId, businessStartDate,
                    businessEndDate);
        }


        /// <summary>
        ///     Updates the state of the backend session to associate it with the webordering guest user. It then builds the
        ///     WebOrdering specific Order item dto representations that are used by the WebOrdering ui.
        /// </summary>
        /// <param name="sessionManager"></param>
        /// <param name="session"></param>
        /// <param name="check"></param>
        /// <param name="webOrderingCheck"></param>
        public static void UpdateSessionProperties(this ISessionManager sessionManager, UserSession session,
            Check check, WebOrderingCheck webOrderingCheck)
        {
            // Update Web OrderingGuest as new owner 
            if (check.ServerId != Guid.Empty)
            {
                // Owners are replaced only when the check names a server. An empty ServerId leaves
                // the session's current owners in place.
                sessionManager.UpdateSessionOwners(session.SessionId, session.DeviceId,
                    new List<Guid> {check.ServerId});
            }

            session.NumberInParty = check.NumberInParty;
            // A check with no number stores 0, which the int lookup overload rejects, so such a
            // session can't later be found by number.
            session.TransactionId = check.CheckNumber ?? 0;
            session.ActiveOrderType = (int) check.OrderType;
            // The order type is cast to int and written to both the active order type and the
            // active destination type.
            session.ActiveDestinationType = (int)check.OrderType;
            session.GuestIdentifier = check.GuestIdentifier;
            session.GuestPhoneNumber = webOrderingCheck.GuestPhoneNumber;
        }

        /// <summary>
        ///     Maps properties to the webordering check
        /// </summary>
        /// <param name="sessionManager"></param>
        /// <param name="webOrderingCheck"></param>
        public static void MapSessionProperties(this ISessionManager sessionManager,
            WebOrderingCheck webOrderingCheck)
        {
            // This repeats the CheckId lookup with finalized sessions always included. Unlike
            // GetAndValidateCheckSession it does not throw when nothing matches; the check is then
            // left with its own values. Reading CheckId.Value throws InvalidOperationException
            // when CheckId is null.
            var active = sessionManager.GetUserSessions(true, true, false, true)
                .SingleOrDefault(x => x.Checks.Any(c => c.CheckId.Equals(webOrderingCheck.CheckId.Value)));
            if (active == null)
            {
                active = sessionManager.GetVaultSessions(DateTime.Now.Date, DateTime.Now.Date.AddYears(1))
                    .SingleOrDefault(x => x.Checks.Any(c => c.CheckId.Equals(webOrderingCheck.CheckId.Value)));
            }
            // ServerId is made non-null before the lookup result is used, so a check with no
            // session ends up with Guid.Empty. A found session overwrites it with its OwnerId.
            webOrderingCheck.ServerId = webOrderingCheck.ServerId ?? Guid.Empty;
            if (active != null)
            {
                // The phone comes from the session customer whose id matches the check's
                // CustomerId. If no customer matches, it falls back to the session-level guest
                // phone.
                var customer = active.Customers.FirstOrDefault(c => c.CustomerId == webOrderingCheck.CustomerId);
                webOrderingCheck.GuestPhoneNumber = customer != null ? customer.Phone : active.GuestPhoneNumber;
                webOrderingCheck.GuestName = active.GuestIdentifier;
                // A pickup time already on the check is kept. It is filled from the session's
                // master check only when null.
                webOrderingCheck.PickupTime = webOrderingCheck.PickupTime ?? active.MasterCheck.PickupTime;
                webOrderingCheck.ServerId = active.OwnerId;
            }
        }

        public static void SendPaymentReceivedMessages(this ISessionManager sessionManager, UserSession session,
            Guid deviceId, Guid checkId)
        {
            // The payment event carries only the check id beyond session, device and type.
            var checkEvent = new CheckChangedEventArgs(session,
                deviceId, CheckChangedEventType.PaymentReceived) {CheckId = checkId};
            sessionManager.SendOnCheckChangedMessage(session, deviceId, checkEvent);
        }

        public static void SendOrderItemAdjustmentAddedMessages(this ISessionManager sessionManager, UserSession session,
            Guid deviceId, IEnumerable<Guid> affectedOrderItemIds, List<OrderAdjustment> adjustments, Guid checkId)
        {
            // Items are resolved by id from the session's order first and from its checks later,
            // so each side's messages carry that side's copies. Four messages go out:
            // OrderItemsAdded with the adjustments, OrderCalculated, OrderItemAdjustmentAdded with
            // the adjustments, then ChecksCalculated.
            var orderItems = session.GetOrderItemsFromSessionOrderByIds(affectedOrderItemIds);

            SendOrderOrderItemChangedMessages(sessionManager,
                new OrderItemEventDetail<OrderChangedEventType>(session, deviceId,
                    OrderChangedEventType.OrderItemsAdded, orderItems,
                    adjustments));

            SendOrderOrderItemChangedMessages(sessionManager,
                new OrderItemEventDetail<OrderChangedEventType>(session, deviceId,
                    OrderChangedEventType.OrderCalculated, orderItems, checkId));

            var checkItems = session.GetOrderItemsFromSessionChecksByIds(affectedOrderItemIds);

            SendCheckOrderItemChangedMessages(sessionManager,
                new OrderItemEventDetail<CheckChangedEventType>(session, deviceId,
                    CheckChangedEventType.OrderItemAdjustmentAdded, checkItems,
                    adjustments));

            SendCheckOrderItemChangedMessages(sessionManager,
                new OrderItemEventDetail<CheckChangedEventType>(session, deviceId,
                    CheckChangedEventType.ChecksCalculated, checkItems, checkId));
        }

        public static void SendOrderItemAdjustmentsRemovedMessages(this ISessionManager sessionManager,
            UserSession originalSessionState, UserSession session, Guid deviceId,
            Guid affectedOrderItemId, Guid adjustmentId, List<OrderItem> outputOrderItems, Guid checkId)
        {
            // The affected item is looked up in the pre-operation state. Order-side messages are
            // sent only if the item was on the original order.
            var orderItemsBeforeOperation =
                originalSessionState.GetOrderItemsFromSessionOrderByIds(new[] {affectedOrderItemId});
            if (orderItemsBeforeOperation.FirstOrDefault() != null)
            {
                // AdjustmentDetailsUpdated is built from the items as they were before the
                // removal, and the following OrderCalculated from the current session. Listeners
                // therefore get the before and after views.
                SendOrderOrderItemChangedMessages(sessionManager,
                    new OrderItemEventDetail<OrderChangedEventType>(session, deviceId,
                        OrderChangedEventType.AdjustmentDetailsUpdated,
                        originalSessionState.GetOrderItemsFromSessionOrder(outputOrderItems), checkId));

                SendOrderOrderItemChangedMessages(sessionManager,
                    new OrderItemEventDetail<OrderChangedEventType>(session, deviceId,
                        OrderChangedEventType.OrderCalculated,
                        session.GetOrderItemsFromSessionOrder(outputOrderItems), checkId));
            }

            var checkItemsBeforeOperation =
                originalSessionState.GetOrderItemsFromSessionChecksByIds(new[] {affectedOrderItemId});
            if (checkItemsBeforeOperation.FirstOrDefault() != null)
            {
                // The removed adjustment is read from the pre-operation check item, since the
                // current session no longer holds it. If no adjustment has the given id, the list
                // sent holds one null entry.
                var adjustment = checkItemsBeforeOperation.FirstOrDefault().OrderItemAdjustments
                    .FirstOrDefault(a => a.AdjustmentId == adjustmentId);
                SendCheckOrderItemChangedMessages(sessionManager,
                    new OrderItemEventDetail<CheckChangedEventType>(session, deviceId,
                        CheckChangedEventType.AdjustmentDetailsUpdated,
                        originalSessionState.GetOrderItemsFromSessionChecks(outputOrderItems),
                        new List<OrderAdjustment>
                        { adjustment })
                    );
                SendCheckOrderItemChangedMessages(sessionManager,
                    new OrderItemEventDetail<CheckChangedEventType>(session, deviceId,
                        CheckChangedEventType.ChecksCalculated,
                        session.GetOrderItemsFromSessionChecks(outputOrderItems), checkId));
            }
        }

        public static void SendCheckOrderItemChangedMessages(this ISessionManager sessionManager,
            OrderItemEventDetail<CheckChangedEventType> eventDetails)
        {
            sessionManager.Log()
                .InfoFormat("SendOnCheckOrderItemChanged event fired {0}:{1}:{2}", eventDetails.Session,
                    eventDetails.DeviceId, eventDetails.EventType);

            // GratuityUpdated is never sent through here and goes through
            // SendGratuityUpdatedMessage instead. Null or empty OrderItems also suppress the send;
            // only the warning below is logged.
            if (eventDetails.EventType != CheckChangedEventType.GratuityUpdated &&
                !eventDetails.OrderItems.IsNullOrEmpty())
            {
                // Non-null adjustments choose the overload that carries them. Otherwise the
                // message carries the check id.
                if (eventDetails.OrderItemAdjustments != null)
                {
                    sessionManager.SendOnCheckChangedMessage(eventDetails.Session, eventDetails.DeviceId,
                        eventDetails.EventType, eventDetails.OrderItems, eventDetails.OrderItemAdjustments);
                    return;
                }

                sessionManager.SendOnCheckChangedMessage(eventDetails.Session, eventDetails.DeviceId,
                    eventDetails.EventType, eventDetails.OrderItems,eventDetails.CheckId);
                return;
            }

            sessionManager.Log()
                .WarnFormat("SendOnCheckOrderItemChanged not sent - either GratuityUpdated or empty OrderItems. {0}:{1}:{2}",
                    eventDetails.Session, eventDetails.DeviceId, eventDetails.EventType);
        }

        public static void SendGratuityUpdatedMessage(this ISessionManager sessionManager,
            OrderItemEventDetail<CheckChangedEventType> eventDetails)
        {
            // Only the session and device of the event details are used; their order items and
            // adjustments are not sent.
            var checkEvent = new CheckChangedEventArgs(eventDetails.Session, eventDetails.DeviceId,
                CheckChangedEventType.GratuityUpdated);
            sessionManager.SendOnCheckChangedMessage(eventDetails.Session, eventDetails.DeviceId,
                checkEvent);
        }

        public static void SendOrderOrderItemChangedMessages(this ISessionManager sessionManager,
            OrderItemEventDetail<OrderChangedEventType> eventDetails)
        {
            sessionManager.Log()
                .InfoFormat("SendOnOrderOrderItemChanged event fired {0}:{1}:{2}", eventDetails.Session,
                    eventDetails.DeviceId, eventDetails.EventType);
            // Unlike the check side, order messages are not filtered by event type or empty items.
            // They are sent even with no order items.
            if (eventDetails.OrderItemAdjustments == null)
            {
                sessionManager.SendOnOrderChangedMessage(eventDetails.Session, eventDetails.DeviceId,
                    eventDetails.EventType, eventDetails.OrderItems);
                return;
            }

            sessionManager.SendOnOrderChangedMessage(eventDetails.Session, eventDetails.DeviceId,
                eventDetails.EventType, eventDetails.OrderItems, eventDetails.OrderItemAdjustments);
        }

        public static void SendTipAdjusteddMessage(this ISessionManager sessionManager,
            UserSession session, Payment payment, string paymentStatus)
        {
            // ParentPaymentId and ApprovedTipAmount come from the parent payment. They default to
            // Guid.Empty and zero when the payment has no parent.
            var checkEvent = new CheckChangedEventArgs(session,
                payment.DeviceId, CheckChangedEventType.TipAdjusted)
            {
                CheckId = payment.CheckId,
                ParentPaymentId = payment.ParentPayment?.PaymentId ?? Guid.Empty,
                PaymentId = payment.PaymentId,
                PaymentStatus = paymentStatus,
                ApprovedTipAmount = payment.ParentPayment?.TipAmount ?? decimal.Zero
            };
            sessionManager.SendOnCheckChangedMessage(session, checkEvent);
        }

        public static void SendCheckLockedMessage(this ISessionManager sessionManager, UserSession session,
            Guid deviceId, Guid checkId, LockOriginator lockOriginator)
        {
            // The lock and unlock messages differ only in event type. Both carry the check id and
            // who originated the lock.
            var checkEvent = new CheckChangedEventArgs(session, deviceId,
                CheckChangedEventType.CheckLocked)
            {
                CheckId = checkId,
                LockOriginator = lockOriginator
            };
            sessionManager.SendOnCheckChangedMessage(session, checkEvent);
        }

         public static void SendCheckUnlockedMessage(this ISessionManager sessionManager, UserSession session,
            Guid deviceId, Guid checkId, LockOriginator lockOriginator)
        {
            var checkEvent = new CheckChangedEventArgs(session, deviceId,
                CheckChangedEventType.CheckUnlocked)
            {
                CheckId = checkId,
                LockOriginator = lockOriginator
            };
            sessionManager.SendOnCheckChangedMessage(session, checkEvent);
        }
    }
}
