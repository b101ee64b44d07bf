using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using log4net;
using Renrotec.Common.Events;
using Renrotec.Common.Session;
using Renrotec.DAL.Configuration;
using Renrotec.DAL.DTO;
using Renrotec.DAL.DTO.OrderItems;
using Renrotec.DAL.DTO.Payments;
using Renrotec.TaxEngine.Management;

namespace Renrotec.SessionManagement
{
    /// <summary>
    /// The in-memory store of the session manager: open sessions, archived, parked and pre-order
    /// sessions, paid-outs and the location-to-session map. Serialized with the manager.
    /// </summary>
    [Serializable]
    internal class SessionStore : IDisposable
    {
        private static readonly ILog Log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        private readonly Hashtable _sessionObjects = new Hashtable();
        private readonly Hashtable _archiveSessions = new Hashtable();
        private readonly Hashtable _parkedSessions = new Hashtable();
        private readonly Hashtable _preorderSessions = new Hashtable();
        internal readonly Hashtable _paidOuts = new Hashtable();
        internal readonly Hashtable _locationSessions = new Hashtable();

        /// <summary>
        /// Field events are not serialized, so subscribers are not saved with the store and must be
        /// attached again after it is loaded.
        /// </summary>
        [field: NonSerialized]
        public event SessionChangedEventHandler SessionChanged;

        [field: NonSerialized]
        public event ParkedSessionChangedEventHandler ParkedSessionChanged;

        [field: NonSerialized]
        public event OrderChangedEventHandler OrderChanged;

        [field: NonSerialized]
        public event CheckChangedEventHandler CheckChanged;

        /// <summary>
        /// Every table shares the one lock of the open-session table. Moves between tables, such as
        /// parking, are therefore atomic.
        /// </summary>
        private object SyncRoot { get { return _sessionObjects.SyncRoot; } }

        public Hashtable SessionObjects { get { return _sessionObjects; } }

        public Hashtable ArchiveSessions { get { return _archiveSessions; } }

        public Hashtable ParkedSessions { get { return _parkedSessions; } }

        public Hashtable PreOrderSessions { get { return _preorderSessions; } }

        /// <summary>
        /// Read without the lock; the value can be stale by the time it is used.
        /// </summary>
        public int Count { get { return _sessionObjects.Count; } }

        /// <summary>
        /// Null for an unknown id.
        /// </summary>
        public SessionObject this[Guid sessionId]
        {
            get
            {
                lock (SyncRoot)
                {
                    return _sessionObjects[sessionId] as SessionObject;
                }
            }
        }

        #region [ Sessions ]

        public bool Contains(Guid sessionId)
        {
            lock (SyncRoot)
            {
                return _sessionObjects.ContainsKey(sessionId);
            }
        }

        public bool Add(SessionObject session)
        {
            lock (SyncRoot)
            {
                // A null session or an id already open is refused and the stored session is kept.
                if (session == null || _sessionObjects.ContainsKey(session.SessionId))
                {
                    return false;
                }
                _sessionObjects.Add(session.SessionId, session);
            }
            Log.DebugFormat("Session {0} added to the store", session.SessionId);
            // Raised after the lock is released, so handlers that take snapshots do not run under
            // it. TotalCount may already include other changes.
            OnSessionChanged(new SessionChangedEventArgs(session.SessionId, session.DeviceId, session.LocationId) { Added = true, TotalCount = Count });
            return true;
        }

        /// <summary>
        /// Replaces the stored session with the given one, when the device may edit it.
        /// </summary>
        public bool Update(Guid deviceId, SessionObject obj)
        {
            lock (SyncRoot)
            {
                // IsEditable locks again through the indexer; Monitor locks are re-entrant, so
                // this thread does not block itself.
                if (obj == null || !_sessionObjects.ContainsKey(obj.SessionId) || !IsEditable(deviceId, obj.SessionId))
                {
                    return false;
                }
                // The stored object is replaced whole, not merged.
                _sessionObjects[obj.SessionId] = obj;
            }
            OnSessionChanged(new SessionChangedEventArgs(obj.SessionId, deviceId, obj.LocationId) { TotalCount = Count });
            return true;
        }

        public void Remove(Guid sessionId, bool quiet)
        {
            SessionObject session;
            lock (SyncRoot)
            {
                session = _sessionObjects[sessionId] as SessionObject;
                if (session == null)
                {
                    return;
                }
                _sessionObjects.Remove(sessionId);
                // Keys are copied before removal, since changing a Hashtable while enumerating it
                // throws. Every location mapped to the session is cleared.
                foreach (var locationId in _locationSessions.Keys.Cast<Guid>().Where(k => (Guid)_locationSessions[k] == sessionId).ToList())
                {
                    _locationSessions.Remove(locationId);
                }
            }
            Log.DebugFormat("Session {0} removed from the store", sessionId);
            // Quiet only skips the event; the session is removed either way.
            if (!quiet)
            {
                OnSessionChanged(new SessionChangedEventArgs(sessionId, session.DeviceId, session.LocationId) { Removed = true, TotalCount = Count });
            }
        }

        /// <summary>
        /// An unlocked session is editable from any device; a locked one only from its device.
        /// </summary>
        public bool IsEditable(Guid deviceId, Guid sessionId)
        {
            var session = this[sessionId];
            return session != null && (!session.Locked || session.DeviceId == deviceId);
        }

        public bool IsOwner(Guid deviceId, Guid sessionId)
        {
            var session = this[sessionId];
            return session != null && session.DeviceId == deviceId;
        }

        public List<SessionObject> GetOwnedItems(Guid deviceId)
        {
            lock (SyncRoot)
            {
                return _sessionObjects.Values.OfType<SessionObject>().Where(s => s.DeviceId == deviceId).ToList();
            }
        }

        public List<SessionObject> GetLocationItems(Guid locationId)
        {
            lock (SyncRoot)
            {
                return _sessionObjects.Values.OfType<SessionObject>().Where(s => s.LocationId == locationId).ToList();
            }
        }

        public List<UserSession> GetOpenUserSessions()
        {
            lock (SyncRoot)
            {
                return _sessionObjects.Values.OfType<UserSession>().ToList();
            }
        }

        public List<UserSession> GetUserSessions(bool includeArchive, bool includeParkedSessions)
        {
            return GetUserSessions(includeArchive, includeParkedSessions, true, true);
        }

        public List<UserSession> GetUserSessions(bool includeArchive, bool includeParkedSessions, bool includeTrainingSessions, bool includeActiveSessions)
        {
            var sessions = new List<UserSession>();
            lock (SyncRoot)
            {
                if (includeActiveSessions)
                {
                    sessions.AddRange(_sessionObjects.Values.OfType<UserSession>());
                }
                if (includeArchive)
                {
                    sessions.AddRange(_archiveSessions.Values.OfType<UserSession>());
                }
                if (includeParkedSessions)
                {
                    sessions.AddRange(_parkedSessions.Values.OfType<UserSession>());
                }
            }
            // The training filter runs on the copied list, outside the lock.
            return includeTrainingSessions ? sessions : sessions.Where(s => !s.IsTraining).ToList();
        }

        public List<Guid> GetSessionIdsWithLocationId(Guid locationId)
        {
            lock (SyncRoot)
            {
                // Uses each session's own LocationId, not the location map, so several ids can
                // come back.
                return _sessionObjects.Values.OfType<UserSession>().Where(s => s.LocationId == locationId).Select(s => s.SessionId).ToList();
            }
        }

        public void SetSessionIdForLocationId(Guid sessionId, Guid locationId)
        {
            lock (SyncRoot)
            {
                _locationSessions[locationId] = sessionId;
            }
        }

        /// <summary>
        /// Finds the session holding the check among the open sessions, and also among the
        /// archived ones when includeArchive is set. Guid.Empty when none holds it.
        /// </summary>
        public Guid GetSessionIdFromCheckId(Guid checkId, bool includeArchive)
        {
            // Open sessions are searched before archived ones and the first match wins. Reference
            // checks count too; parked sessions are never searched.
            var session = GetUserSessions(includeArchive, false)
                .FirstOrDefault(s => s.Checks.Any(c => c.CheckId == checkId) || s.ReferenceChecks.Any(c => c.CheckId == checkId));
            return session == null ? Guid.Empty : session.SessionId;
        }

        public Guid GetSessionIdFromCheckNumber(int? checkNumber)
        {
            // Lifted comparison: a null number matches a check whose number is also null.
            var session = GetOpenUserSessions().FirstOrDefault(s => s.Checks.Any(c => c.CheckNumber == checkNumber));
            return session == null ? Guid.Empty : session.SessionId;
        }

        public Guid GetSessionIdFromOrderId(Guid orderId)
        {
            var session = GetOpenUserSessions().FirstOrDefault(s => s.Order != null && s.Order.Id == orderId);
            return session == null ? Guid.Empty : session.SessionId;
        }

        #endregion

        #region [ Order items ]

        public List<OrderItem> AddSessionOrderItems(Guid deviceId, Guid sessionId, IEnumerable<OrderItem> additionalItems, bool bLockItems)
        {
            var session = this[sessionId] as UserSession;
            if (session == null || additionalItems == null)
            {
                return new List<OrderItem>();
            }
            var items = additionalItems.ToList();
            foreach (var item in items)
            {
                // Only empty ids get a new one. The caller's objects are changed in place and
                // returned.
                if (item.OrderItemId == Guid.Empty)
                {
                    item.OrderItemId = Guid.NewGuid();
                }
                item.OwnerId = deviceId;
                // Owner and lock flag are overwritten on every item, whatever the caller set.
                item.Locked = bLockItems;
            }
            session.Order.AddOrderItems(items);
            // Raised even when the list is empty.
            OnOrderChanged(new OrderChangedEventArgs(session, deviceId, OrderChangedEventType.ItemsAdded, items, true));
            return items;
        }

        public List<OrderItem> AddSessionOrderItems_Online(Guid sessionId, List<OrderItem> additionalItems)
        {
            // Guid.Empty stands as the device and items are added unlocked.
            return AddSessionOrderItems(Guid.Empty, sessionId, additionalItems, false);
        }

        public List<OrderItem> RemoveSessionOrderItems(Guid deviceId, Guid sessionId, List<Guid> deletedItems)
        {
            var session = this[sessionId] as UserSession;
            if (session == null || deletedItems == null)
            {
                return new List<OrderItem>();
            }
            // Ids not on the order are dropped before removal.
            return RemoveSessionOrderItems(deviceId, sessionId, deletedItems.Select(id => session.Order.GetOrderItem(id)).Where(oi => oi != null).ToList());
        }

        /// <summary>
        /// Removes the items the device may edit; returns the removed ones.
        /// </summary>
        public List<OrderItem> RemoveSessionOrderItems(Guid deviceId, Guid sessionId, List<OrderItem> deletedItems)
        {
            var removed = new List<OrderItem>();
            var session = this[sessionId] as UserSession;
            if (session == null || deletedItems == null)
            {
                return removed;
            }
            foreach (var item in deletedItems)
            {
                var existing = session.Order.GetOrderItem(item.OrderItemId);
                // An item counts only when the device may edit it and the order confirms the
                // removal.
                if (existing != null && existing.IsEditable(deviceId) && session.Order.RemoveOrderItem(existing))
                {
                    removed.Add(existing);
                }
            }
            if (removed.Count > 0)
            {
                OnOrderChanged(new OrderChangedEventArgs(session, deviceId, OrderChangedEventType.OrderItemsRemoved, removed, true));
            }
            return removed;
        }

        public bool CancelSessionOrderItems(Guid deviceId, Guid sessionId)
        {
            var session = this[sessionId] as UserSession;
            if (session == null)
            {
                return false;
            }
            // Only items the device may edit are cancelled. The event and true follow even when
            // none were.
            var cancelled = session.Order.GetOrderItemList().Where(oi => oi.IsEditable(deviceId)).ToList();
            session.Order.RemoveOrderItems(cancelled);
            OnOrderChanged(new OrderChangedEventArgs(session, deviceId, OrderChangedEventType.OrderCancelled, cancelled, true));
            return true;
        }

        public bool CancelSessionOrderItems_Online(Guid sessionId)
        {
            return CancelSessionOrderItems(Guid.Empty, sessionId);
        }

        /// <summary>
        /// The session's items: those of its order (the suspense list) and those on its checks.
        /// </summary>
        public IList<OrderItem> RetrieveSessionOrderItems(Guid sessionId)
        {
            var session = this[sessionId] as UserSession;
            // Order items come first, then the items of each check in check order.
            return session == null ? new List<OrderItem>() : session.Order.GetOrderItemList().Concat(session.Checks.SelectMany(c => c.GetOrderItemList())).ToList();
        }

        public IEnumerable<OrderItem> UpdateSessionOrder(Guid deviceId, Guid sessionId, Order order)
        {
            return UpdateItems(deviceId, sessionId, order == null ? null : order.OrderItems, null, true);
        }

        public IEnumerable<OrderItem> UpdateSessionOrder(Guid deviceId, Guid sessionId, List<OrderItem> updatedItems)
        {
            return UpdateItems(deviceId, sessionId, updatedItems, null, true);
        }

        public IEnumerable<OrderItem> UpdateSessionOrder(Guid deviceId, Guid sessionId, List<OrderItem> updatedItems, bool bLockItems)
        {
            return UpdateItems(deviceId, sessionId, updatedItems, bLockItems, true);
        }

        /// <summary>
        /// Updates the items and applies the taxes they are eligible for to the session's order.
        /// </summary>
        public IEnumerable<OrderItem> UpdateSessionOrderItemProperties(Guid deviceId, Guid sessionId, List<OrderItem> updatedItems, bool bLockItems,
            bool broadcastLocalMessages, OrderEntryConfiguration configuration, ITaxEngineManager taxEngineManager)
        {
            var session = this[sessionId] as UserSession;
            // Taxes apply only to items actually updated, not to every item sent.
            var updated = UpdateItems(deviceId, sessionId, updatedItems, bLockItems, broadcastLocalMessages);
            if (session != null && taxEngineManager != null)
            {
                foreach (var item in updated)
                {
                    taxEngineManager.ApplyEligibleTaxes(configuration, item, session.Order, session.SiteId);
                }
            }
            return updated;
        }

        private List<OrderItem> UpdateItems(Guid deviceId, Guid sessionId, IEnumerable<OrderItem> updatedItems, bool? bLockItems, bool broadcastLocalMessages)
        {
            var updated = new List<OrderItem>();
            var session = this[sessionId] as UserSession;
            if (session == null || updatedItems == null)
            {
                return updated;
            }
            // Copied first, so the loop is not disturbed when the caller passes a collection the
            // order changes.
            foreach (var item in updatedItems.ToList())
            {
                var existing = session.Order.GetOrderItem(item.OrderItemId);
                if (existing == null || !existing.IsEditable(deviceId))
                {
                    continue;
                }
                // With no lock flag, Locked and OwnerId stay as the caller sent them.
                if (bLockItems.HasValue)
                {
                    item.Locked = bLockItems.Value;
                    item.OwnerId = deviceId;
                }
                // The incoming object replaces the stored one rather than being merged into it.
                session.Order.RemoveOrderItem(existing);
                session.Order.AddOrderItem(item);
                updated.Add(item);
            }
            if (updated.Count > 0)
            {
                OnOrderChanged(new OrderChangedEventArgs(session, deviceId, OrderChangedEventType.OrderUpdate, updated, broadcastLocalMessages));
            }
            return updated;
        }

        public IEnumerable<OrderItem> ExpediteOrderItemProperties(Guid deviceId, Guid sessionId, Guid userId, List<Guid> expeditedItems, Guid expediteReasonId)
        {
            // A factory, so each item gets its own details object and its own RequestedOn.
            return SetExpediteDetails(deviceId, sessionId, expeditedItems, OrderChangedEventType.ItemsExpedited,
                () => new ExpediteDetails { ExpediteReason = new ExpediteReason { ExpediteReasonId = expediteReasonId }, RequestedOn = DateTime.Now, UserId = userId });
        }

        public IEnumerable<OrderItem> UnExpediteOrderItemProperties(Guid deviceId, Guid sessionId, List<Guid> expeditedItems)
        {
            // Null clears the expedite details.
            return SetExpediteDetails(deviceId, sessionId, expeditedItems, OrderChangedEventType.ItemsUnexpedited, () => null);
        }

        private List<OrderItem> SetExpediteDetails(Guid deviceId, Guid sessionId, List<Guid> itemIds, OrderChangedEventType eventType, Func<ExpediteDetails> details)
        {
            var changed = new List<OrderItem>();
            var session = this[sessionId] as UserSession;
            if (session == null || itemIds == null)
            {
                return changed;
            }
            // Expediting ignores item locks and ownership; unknown ids are skipped.
            foreach (var item in itemIds.Select(id => session.Order.GetOrderItem(id)).Where(oi => oi != null))
            {
                item.ExpediteDetails = details();
                changed.Add(item);
            }
            if (changed.Count > 0)
            {
                OnOrderChanged(new OrderChangedEventArgs(session, deviceId, eventType, changed, true));
            }
            return changed;
        }

        #endregion

        #region [ Checks ]

        public List<OrderItem> AddCheckRefundOrderItems(Guid sessionId, Guid checkId, List<OrderItem> items)
        {
            var session = this[sessionId] as UserSession;
            // When the session refuses the refund items, an empty list comes back and nothing is
            // raised.
            if (session == null || items == null || !session.AddRefundItemsToCheck(checkId, items))
            {
                return new List<OrderItem>();
            }
            return items;
        }

        public void TransferSuspenseListToMasterCheck(Guid sessionId)
        {
            var session = this[sessionId] as UserSession;
            if (session != null)
            {
                session.TransferSuspenseListToMasterCheck();
            }
        }

        public void TransferSuspenseListToMasterCheck(Guid sessionId, IList<OrderItem> items)
        {
            var session = this[sessionId] as UserSession;
            if (session != null)
            {
                session.TransferSuspenseListToMasterCheck(items);
            }
        }

        /// <summary>
        /// Sets the order type of the listed items on the check and applies their eligible taxes.
        /// True when at least one item changed.
        /// </summary>
        public bool UpdateCheckItemOrderType(Guid sessionId, Guid checkId, List<Guid> items, Renrotec.DAL.DTO.OrderType type,
            OrderEntryConfiguration configuration, ITaxEngineManager taxEngineManager)
        {
            var session = this[sessionId] as UserSession;
            var check = session == null ? null : session.GetCheckById(checkId);
            if (check == null || items == null)
            {
                return false;
            }
            // Ids not on this check are ignored. No event is raised here.
            var changed = check.OrderItems.Where(oi => items.Contains(oi.OrderItemId)).ToList();
            foreach (var item in changed)
            {
                item.OrderType = type;
                if (taxEngineManager != null)
                {
                    taxEngineManager.ApplyEligibleTaxes(configuration, item, check, session.SiteId);
                }
            }
            return changed.Count > 0;
        }

        /// <summary>
        /// Keeps the given check as a reference check of the session, replacing an earlier copy.
        /// </summary>
        public void LoadReferenceCheck(Guid sessionId, Check check)
        {
            var session = this[sessionId] as UserSession;
            if (session == null || check == null)
            {
                return;
            }
            // An earlier copy with the same check id is replaced, so each check is kept once.
            session.ReferenceChecks.RemoveAll(c => c.CheckId == check.CheckId);
            session.ReferenceChecks.Add(check);
        }

        /// <summary>
        /// Moves the checks holding a deposit from one session to another.
        /// </summary>
        public bool MoveDepositChecks(Guid sourceSessionId, Guid destinationSessionId)
        {
            var source = this[sourceSessionId] as UserSession;
            var destination = this[destinationSessionId] as UserSession;
            if (source == null || destination == null)
            {
                return false;
            }
            // Copied first, because the loop removes checks from the source list.
            var depositChecks = source.Checks.Where(c => c.HasDepositOrderItem).ToList();
            foreach (var check in depositChecks)
            {
                source.RemoveCheck(check);
                destination.AddCheck(check);
                // Only the destination is notified, under its own device; the source gets no
                // event.
                OnCheckChanged(new CheckChangedEventArgs(destination, destination.DeviceId, CheckChangedEventType.CheckAdded) { CheckId = check.CheckId });
            }
            return depositChecks.Count > 0;
        }

        #endregion

        #region [ Parked sessions ]

        public void ParkUserSession(Guid sessionId)
        {
            UserSession session;
            lock (SyncRoot)
            {
                // Only user sessions can be parked; any other object or unknown id leaves nothing
                // changed.
                session = _sessionObjects[sessionId] as UserSession;
                if (session == null)
                {
                    return;
                }
                _sessionObjects.Remove(sessionId);
                session.SessionState = UserSessionState.Parked;
                _parkedSessions[sessionId] = session;
            }
            // Only the parked-session event is raised, although the session also left the open
            // table.
            OnParkedSessionChanged(new ParkedSessionChangedEventArgs(sessionId, session.DeviceId, session.LocationId) { Added = true, TotalCount = _parkedSessions.Count });
        }

        /// <summary>
        /// Returns the parked session to the open sessions; locationId is the location notified.
        /// </summary>
        public void UnparkUserSession(Guid sessionId, Guid locationId)
        {
            UserSession session;
            lock (SyncRoot)
            {
                session = _parkedSessions[sessionId] as UserSession;
                if (session == null)
                {
                    return;
                }
                _parkedSessions.Remove(sessionId);
                session.SessionState = UserSessionState.Active;
                // Overwrites any open session with the same id.
                _sessionObjects[sessionId] = session;
            }
            // The given location is only reported. The session's own LocationId is left unchanged.
            OnParkedSessionChanged(new ParkedSessionChangedEventArgs(sessionId, session.DeviceId, locationId) { Removed = true, TotalCount = _parkedSessions.Count });
        }

        public List<UserSession> RetrieveParkedSessions()
        {
            lock (SyncRoot)
            {
                return _parkedSessions.Values.OfType<UserSession>().ToList();
            }
        }

        public List<UserSession> RetrieveParkedSessionsBySessionHandling(List<UserSessionHandling> sessionHandlingTypes)
        {
            return RetrieveParkedSessions().Where(s => sessionHandlingTypes.Contains(s.SessionHandling)).ToList();
        }

        public UserSession RetrieveParkedSessionBySessionId(Guid sessionId)
        {
            lock (SyncRoot)
            {
                return _parkedSessions[sessionId] as UserSession;
            }
        }

        #endregion

        #region [ Paid outs ]

        public List<PaidOut> RetrievePaidOutItems()
        {
            lock (SyncRoot)
            {
                return _paidOuts.Values.OfType<PaidOut>().ToList();
            }
        }

        public void CapturePaidOut(PaidOut paidOut)
        {
            lock (SyncRoot)
            {
                // Keyed by payment id; a second paid-out with the same id replaces the first.
                _paidOuts[paidOut.PaymentId] = paidOut;
            }
        }

        public void ClearPaidOuts(ICollection paidOutIds)
        {
            lock (SyncRoot)
            {
                // Ids not present are skipped.
                foreach (var id in paidOutIds)
                {
                    _paidOuts.Remove(id);
                }
            }
        }

        public void ClearPaidOuts()
        {
            lock (SyncRoot)
            {
                _paidOuts.Clear();
            }
        }

        #endregion

        #region [ Pre-orders and archive ]

        /// <summary>
        /// Moves the open session into the pre-orders under the next pre-order number, which
        /// becomes its transaction id.
        /// </summary>
        public int AddSessionToPreOrder(Guid sessionId, string customerName)
        {
            lock (SyncRoot)
            {
                var session = _sessionObjects[sessionId] as UserSession;
                if (session == null)
                {
                    return -1;
                }
                // Next number is the highest pre-order transaction id plus one: ids 3 and 7 give
                // 8, none give 1. The session also stays among the open sessions. A missing
                // session gives -1.
                session.TransactionId = _preorderSessions.Values.OfType<UserSession>().Select(s => s.TransactionId).DefaultIfEmpty(0).Max() + 1;
                // Re-entrant lock; the overload takes the same lock on this thread.
                return AddSessionToPreOrder(session, customerName);
            }
        }

        /// <summary>
        /// Keeps the session as a pre-order under its own transaction id.
        /// </summary>
        public int AddSessionToPreOrder(UserSession session, string customerName)
        {
            lock (SyncRoot)
            {
                session.CustomerName = customerName;
                // Keyed by session id, so adding the same session again replaces it. Transaction
                // ids are not checked for clashes here.
                _preorderSessions[session.SessionId] = session;
                return session.TransactionId;
            }
        }

        public List<UserSession> RetrievePreOrderByCustomerName(string customerName)
        {
            // Names compare ordinally, ignoring case.
            return RetrievePreOrderItems().Where(s => string.Equals(s.CustomerName, customerName, StringComparison.OrdinalIgnoreCase)).ToList();
        }

        public UserSession RetrievePreOrderById(int id)
        {
            // When several pre-orders share an id, the first found is returned.
            return RetrievePreOrderItems().FirstOrDefault(s => s.TransactionId == id);
        }

        public UserSession RetrievePreOrderBySessionId(Guid sessionId)
        {
            lock (SyncRoot)
            {
                return _preorderSessions[sessionId] as UserSession;
            }
        }

        public List<UserSession> RetrievePreOrderItems()
        {
            lock (SyncRoot)
            {
                return _preorderSessions.Values.OfType<UserSession>().ToList();
            }
        }

        public void RemovePreOrder(Guid sessionId)
        {
            lock (SyncRoot)
            {
                _preorderSessions.Remove(sessionId);
            }
        }

        public void ClearPreOrders()
        {
            lock (SyncRoot)
            {
                _preorderSessions.Clear();
            }
        }

        public bool AddSessionToArchive(UserSession session)
        {
            if (session == null)
            {
                return false;
            }
            lock (SyncRoot)
            {
                // The state decides the table the session returns to on reload. It stays in the
                // open table until removed separately.
                session.SessionState = UserSessionState.Archived;
                _archiveSessions[session.SessionId] = session;
            }
            return true;
        }

        public void ClearArchiveSessions()
        {
            lock (SyncRoot)
            {
                _archiveSessions.Clear();
            }
        }

        public void ClearArchiveSessions(ICollection userSessionIds)
        {
            lock (SyncRoot)
            {
                foreach (var id in userSessionIds)
                {
                    _archiveSessions.Remove(id);
                }
            }
        }

        #endregion

        /// <summary>
        /// Refills the store from saved data; each session goes back to the list its state names.
        /// </summary>
        public void LoadData(PersistentData data)
        {
            lock (SyncRoot)
            {
                // Missing lists count as empty. Tables are not cleared first, so entries with the
                // same ids are replaced. Any state but Archived or Parked goes to the open
                // sessions. The location map is not rebuilt.
                foreach (var session in data.UserSessions ?? new List<UserSession>())
                {
                    if (session.SessionState == UserSessionState.Archived)
                    {
                        _archiveSessions[session.SessionId] = session;
                    }
                    else if (session.SessionState == UserSessionState.Parked)
                    {
                        _parkedSessions[session.SessionId] = session;
                    }
                    else
                    {
                        _sessionObjects[session.SessionId] = session;
                    }
                }
                foreach (var preOrder in data.PreOrders ?? new List<UserSession>())
                {
                    _preorderSessions[preOrder.SessionId] = preOrder;
                }
                foreach (var paidOut in data.PaidOuts ?? new List<PaidOut>())
                {
                    _paidOuts[paidOut.PaymentId] = paidOut;
                }
            }
        }

        public void LogStatistics(string message)
        {
            // Counts are read without the lock.
            Log.InfoFormat("{0} Sessions: {1}; Archived: {2}; Parked: {3}; PreOrders: {4}; PaidOuts: {5}",
                message, _sessionObjects.Count, _archiveSessions.Count, _parkedSessions.Count, _preorderSessions.Count, _paidOuts.Count);
        }

        public void Dispose()
        {
            lock (SyncRoot)
            {
                // Only open sessions are disposed; archived, parked, pre-order and paid-out
                // entries stay.
                foreach (var session in _sessionObjects.Values.OfType<SessionObject>())
                {
                    session.Dispose();
                }
                _sessionObjects.Clear();
                _locationSessions.Clear();
            }
        }

        private void OnSessionChanged(SessionChangedEventArgs e)
        {
            // Handlers run on the calling thread; callers raise events after leaving the lock.
            SessionChanged?.Invoke(this, e);
        }

        private void OnParkedSessionChanged(ParkedSessionChangedEventArgs e)
        {
            ParkedSessionChanged?.Invoke(this, e);
        }

        private void OnOrderChanged(OrderChangedEventArgs e)
        {
            OrderChanged?.Invoke(this, e);
        }

        private void OnCheckChanged(CheckChangedEventArgs e)
        {
            CheckChanged?.Invoke(this, e);
        }
    }
}
