using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.ServiceModel;
using Renrotec.DAL;
using Renrotec.DAL.DTO;
using Renrotec.DAL.DTO.OrderItems;
using Renrotec.DAL.DTO.Payments;
using Renrotec.Common.Events;
using Renrotec.Common.Exceptions;
using Renrotec.Common.Exceptions.Resources;
using Renrotec.Common.Session;
using Renrotec.Common.Topic;
using Renrotec.Common.Utils;

namespace Renrotec.SessionManagement
{
    /// <summary>
    /// The members of ISessionManager that hand on to the listeners, devices and session store,
    /// and the session payment, closing and reopening calls.
    /// </summary>
    public partial class SessionManager
    {
        private void OnSessionChanged(object sender, SessionChangedEventArgs e)
        {
            // Each change in the store takes a snapshot of the sessions unless the event asks to
            // skip it.
            Log.InfoFormat("OnSessionChanged Event:  SessionId = {0}; TotalCount = {1}", e.SessionId, e.TotalCount);
            // A suppressed event is only logged, so the change is not saved until a later
            // snapshot.
            if (!e.SuppressSnapshot)
            {
                SnapshotSession();
            }
            else
            {
                Log.Debug("OnSessionChanged Snapshot Suppressed");
            }
        }

        private void OnParkedSessionChanged(object sender, ParkedSessionChangedEventArgs e)
        {
            Log.InfoFormat("OnParkedSessionChanged Event:  SessionId = {0}; TotalCount = {1}", e.SessionId, e.TotalCount);
            // Parked-session changes take a snapshot on the same terms as open-session changes.
            if (!e.SuppressSnapshot)
            {
                SnapshotSession();
            }
            else
            {
                Log.Debug("OnParkedSessionChanged Snapshot Suppressed");
            }
        }

        #region [ Listeners and devices ]

        public bool AddListener(Guid deviceId, Guid sessionId)
        {
            return Listeners.Add(deviceId, sessionId);
        }

        public bool RemoveListener(Guid deviceId, Guid sessionId)
        {
            return Listeners.Remove(deviceId, sessionId);
        }

        /// <summary>
        /// Detaches the device: off every session it listens to and off its location.
        /// </summary>
        public bool RemoveListener(Guid deviceId)
        {
            // The location entry is dropped first, whatever the listener removal returns. The
            // result only reflects whether any listener entries were removed.
            Devices.RemoveLocation(deviceId);
            return Listeners.RemoveDevice(deviceId);
        }

        public List<Guid> GetListeners(Guid sessionId)
        {
            return Listeners.GetListeners(sessionId);
        }

        public List<Guid> GetAllListeners()
        {
            return Listeners.GetAllListeners();
        }

        public bool RegisterDevice(Guid deviceId, IPAddress ipAddr)
        {
            Devices.Add(deviceId, ipAddr);
            // Always true; the device is added whether or not it was known before.
            return true;
        }

        /// <summary>
        /// Registers this server's own device, under the first IPv4 address of the host.
        /// </summary>
        public Guid RegisterServerDevice()
        {
            var device = new DeviceDal().GetDeviceBySiteId(ApplicationSettings.ServerSite.SiteId);
            if (device == null)
            {
                // With no device for the server site, nothing is registered and Guid.Empty tells
                // the caller so.
                return Guid.Empty;
            }
            // The first IPv4 address of the host is used. A host with none falls back to loopback,
            // so the device is still registered.
            var ipAddr = Dns.GetHostAddresses(Dns.GetHostName()).FirstOrDefault(a => a.AddressFamily == AddressFamily.InterNetwork) ?? IPAddress.Loopback;
            RegisterDevice(device.DeviceId, ipAddr);
            return device.DeviceId;
        }

        public bool RemoveRegisteredDevice(Guid deviceId)
        {
            // False only for an unknown device; a known one is always removed.
            if (!Devices.Contains(deviceId))
            {
                return false;
            }
            Devices.Remove(deviceId);
            return true;
        }

        public IPAddress GetIPAddress(Guid deviceId)
        {
            return Devices.GetIPAddress(deviceId);
        }

        public Guid GetDeviceId(IPAddress ipAddr)
        {
            return Devices.GetDevice(ipAddr);
        }

        public Guid GetLocationByDevice(Guid deviceId)
        {
            return Devices.GetLocation(deviceId);
        }

        public IList<Guid> GetDevicesByLocation(Guid locationId)
        {
            return Devices.GetDevicesByLocationId(locationId);
        }

        public IList<LocationDevices> GetLocationDeviceList()
        {
            return Devices.GetLocationDeviceList();
        }

        #endregion

        #region [ Locks ]

        public bool IsSessionEditableByDevice(Guid deviceId, Guid sessionId)
        {
            return IsSessionEditable(deviceId, sessionId);
        }

        public bool LockItemRequest(Guid sessionId, Guid deviceId, List<Guid> orderItemIds)
        {
            var session = GetUserSession(sessionId);
            // An unknown session gives false rather than a fault, unlike the payment calls.
            return session != null && session.LockOrderItems(deviceId, orderItemIds);
        }

        public bool ReleaseLockItemRequest(Guid sessionId, Guid deviceId, List<Guid> orderItemIds)
        {
            var session = GetUserSession(sessionId);
            return session != null && session.ReleaseOrderItemsLock(deviceId, orderItemIds);
        }

        #endregion

        #region [ Payments ]

        public bool AddPayment(Guid sessionId, Guid deviceId, Payment paymentItem)
        {
            // Same store call as UpdateSessionPendingPayment; only the event type differs,
            // PaymentReceived here.
            return ChangePayment(sessionId, deviceId, paymentItem, s => s.AddUpdatePendingPayment(paymentItem), CheckChangedEventType.PaymentReceived);
        }

        public bool UpdatePayment(Guid deviceId, Payment info)
        {
            // The session is found from the payment's check among open sessions only. When none
            // holds it, Guid.Empty is passed on.
            return UpdateSessionPayment(GetSessionIdOfPayment(info), deviceId, info);
        }

        public bool UpdateSessionPayment(Guid sessionId, Guid deviceId, Payment info)
        {
            return ChangePayment(sessionId, deviceId, info, s => s.UpdatePayment(info), CheckChangedEventType.UpdateCheck);
        }

        public bool UpdatePendingPayment(Guid deviceId, Payment info)
        {
            return UpdateSessionPendingPayment(GetSessionIdOfPayment(info), deviceId, info);
        }

        public bool UpdateSessionPendingPayment(Guid sessionId, Guid deviceId, Payment info)
        {
            return ChangePayment(sessionId, deviceId, info, s => s.AddUpdatePendingPayment(info), CheckChangedEventType.UpdateCheck);
        }

        public bool RemovePendingPayment(Guid deviceId, Payment info)
        {
            return RemoveSessionPendingPayment(GetSessionIdOfPayment(info), deviceId, info);
        }

        public bool RemoveSessionPendingPayment(Guid sessionId, Guid deviceId, Payment info)
        {
            return ChangePayment(sessionId, deviceId, info, s => s.RemovePayment(info), CheckChangedEventType.UpdateCheck);
        }

        private Guid GetSessionIdOfPayment(Payment info)
        {
            // False keeps archived sessions out of the search, so payments on closed sessions are
            // not found here.
            return ObjectStore.GetSessionIdFromCheckId(info.CheckId, false);
        }

        private bool ChangePayment(Guid sessionId, Guid deviceId, Payment payment, Func<UserSession, bool> change, CheckChangedEventType eventType)
        {
            var userSession = GetUserSession(sessionId);
            if (userSession == null)
            {
                // An unknown session is a fault to the client, not a false result.
                throw new FaultException<RenrotecInvalidSessionException>(
                    new RenrotecInvalidSessionException(string.Format(CommonResource.session_invalid_session, sessionId)), CommonResource.faultreason_InvalidSession);
            }
            IsValidEditableSession(deviceId, sessionId);

            var result = change(userSession);
            // The check-changed event goes out only when the session reports the change as made.
            // It carries both the check and the payment ids.
            if (result)
            {
                OnCheckChanged(this, new CheckChangedEventArgs(userSession, deviceId, eventType) { CheckId = payment.CheckId, PaymentId = payment.PaymentId });
            }
            return result;
        }

        #endregion

        #region [ Messages ]

        public void SendOnOrderChangedMessage(UserSession session, Guid deviceId, OrderChangedEventType eventType, List<OrderItem> affectedItems)
        {
            // This overload always marks the event for local broadcast.
            OnOrderChanged(this, new OrderChangedEventArgs(session, deviceId, eventType, affectedItems, true));
        }

        public void SendOnOrderChangedMessage(UserSession session, Guid deviceId, OrderChangedEventType eventType, List<OrderItem> affectedItems, List<OrderAdjustment> adjustments)
        {
            OnOrderChanged(this, new OrderChangedEventArgs(session, deviceId, eventType, affectedItems, adjustments));
        }

        public void SendOnCheckChangedMessage(UserSession session, Guid deviceId, CheckChangedEventType eventType, List<OrderItem> affectedItems, Guid checkId)
        {
            OnCheckChanged(this, new CheckChangedEventArgs(session, deviceId, eventType, affectedItems) { CheckId = checkId });
        }

        public void SendOnCheckChangedMessage(UserSession session, Guid deviceId, CheckChangedEventType eventType, List<OrderItem> affectedItems, List<OrderAdjustment> adjustments)
        {
            OnCheckChanged(this, new CheckChangedEventArgs(session, deviceId, eventType, affectedItems) { Adjustments = adjustments });
        }

        public void SendOnCheckChangedMessage(UserSession session, Guid deviceId, CheckChangedEventArgs args)
        {
            OnCheckChanged(this, args);
        }

        public void SendOnCheckChangedMessage(UserSession session, CheckChangedEventArgs args)
        {
            OnCheckChanged(this, args);
        }

        #endregion

        #region [ Session lifecycle ]

        public void SaveSessionData()
        {
            // Saves run under the snapshot-file lock, so a periodic save never overlaps another
            // save taking the same lock.
            lock (_keySessionSnapshotToFile)
            {
                _persistence.SavePeriodicFile(this);
            }
        }

        public void UpdateSessionLocation(Guid sessionId, Guid deviceId, Guid locationId)
        {
            var session = GetUserSession(sessionId);
            if (session == null)
            {
                // An unknown session is ignored without a result.
                return;
            }
            session.LocationId = locationId;
            // The store map holds one session per location; this one replaces any earlier session
            // at that location.
            ObjectStore.SetSessionIdForLocationId(sessionId, locationId);
            UpdateSessionModifiedTimestamp(sessionId, deviceId);
            SnapshotSession();
        }

        /// <summary>
        /// Closes the session from a device: one with a balance still due closes only when
        /// finalizeWithBalanceDue is set.
        /// </summary>
        public bool Close(Guid sessionId, Guid deviceId, bool removeExternalSessions, bool finalizeWithBalanceDue)
        {
            IsValidEditableSession(deviceId, sessionId);
            var session = GetUserSession(sessionId);
            // A session with a balance due stays open unless finalizeWithBalanceDue is set.
            if (session == null || (session.HasRemainingBalance && !finalizeWithBalanceDue))
            {
                return false;
            }
            if (removeExternalSessions)
            {
                // Reference checks are dropped before archiving, so the archived session does not
                // carry them.
                session.ReferenceChecks.Clear();
            }
            // Not quiet, so the store raises its removal event and SessionChanged is published.
            return CloseSession(sessionId, false);
        }

        /// <summary>
        /// Moves the session to the archive and off the open sessions and listeners.
        /// </summary>
        public bool CloseSession(Guid sessionId, bool quiet, bool isEODTriggered = false)
        {
            var session = GetUserSession(sessionId);
            if (session == null)
            {
                return false;
            }
            // Archiving comes before removal, so the session is never in neither table. For a
            // moment it is in both.
            PrepUserSessionForArchive(session, isEODTriggered);
            session.EndTime = DateTime.Now;
            // This also sets the session state to Archived, which is what sends it back to the
            // archive on reload.
            ObjectStore.AddSessionToArchive(session);
            Listeners.Remove(sessionId, quiet);
            // The store removal also clears every location entry that pointed at this session.
            ObjectStore.Remove(sessionId, quiet);
            if (!quiet)
            {
                // Device and location come from the session object, which is still held after
                // removal from the store.
                PublishMessage(RenrotecTopic.SessionChanged, CreateSessionClosedMessage(session.DeviceId, session.LocationId, sessionId));
            }
            return true;
        }

        /// <summary>
        /// Brings an archived session back to the open sessions at the given location.
        /// </summary>
        public UserSession ReopenSession(Guid sessionId, Guid locationId, Guid deviceId, Guid userId)
        {
            // Hashtable returns null for a missing key, so an unknown id gives null.
            var session = ObjectStore.ArchiveSessions[sessionId] as UserSession;
            if (session == null)
            {
                return null;
            }
            // The session leaves the archive before it is added back, so it is not held in both.
            ObjectStore.ClearArchiveSessions(new[] { sessionId });
            // Must replace the Archived state; otherwise reloading saved data would put it back
            // into the archive.
            session.SessionState = UserSessionState.Active;
            session.LocationId = locationId;
            session.DeviceId = deviceId;
            session.SetSessionOwnerSafe(userId);
            ObjectStore.Add(session);
            // Set after Add, so the location points at the reopened session.
            ObjectStore.SetSessionIdForLocationId(sessionId, locationId);
            return session;
        }

        #endregion
    }
}
