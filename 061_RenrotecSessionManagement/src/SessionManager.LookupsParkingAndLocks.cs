/*
 * SessionManager finds user sessions in the shared ObjectStore by check, check number, location,
 * order, area, device or owner. It also parks and unparks sessions, records paid outs, merges
 * reference checks, takes and releases session locks, and submits orders. Most changing operations
 * first ask IsSessionEditable (or IsValidEditableSession) whether the calling device may edit the
 * session. After a change they either call SnapshotSession, raise a CheckChanged event, or publish
 * a topic message. These are lock changes, order submissions and customer display updates.
 * ObjectStore is the one piece of state that every method reads or writes, so a lookup here sees
 * the effects of an earlier park, lock or submit straight away.
 */
using OrderType = Renrotec.DAL.DTO.OrderType;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ServiceModel;
using Renrotec.Common.Events;
using Renrotec.Common.Session;
using Renrotec.Common.Utilities;
using Renrotec.DAL.DTO;
using Renrotec.DAL.DTO.Payments;
using Renrotec.DAL.Mapper.Payment;
using Renrotec.Common.Messages;
using Renrotec.Common.Topic;
using Renrotec.Common.Exceptions;
using Renrotec.Common.Exceptions.Resources;
using Renrotec.CacheManagement;
using Renrotec.TransactionManagement;
using Renrotec.Common.Utils;
using Renrotec.DAL.DTO.OrderItems;
using Renrotec.DAL.DTO.Table;
using Renrotec.TaxEngine.Management;
using CyvoFen.OrderEntry.CalculationEngine;
using log4net;
using System.Linq;
using Renrotec.Common;
using Renrotec.DAL;

namespace Renrotec.SessionManagement
{
    public partial class SessionManager : ISessionManager
    {
        /// <summary>
        /// Gets the session id from the store's check-id index, passing false as the second
        /// argument, where GetUserSessionIdByCheckId passes true. An empty id gives null. The `as`
        /// cast also gives null if the stored object is not a UserSession.
        /// </summary>
        public UserSession GetUserSessionByCheckId(Guid checkId)
        {
            Log.InfoFormat("Session Manager:  GetUserSessionByCheckId {0}", checkId);
            var sessionId = ObjectStore.GetSessionIdFromCheckId(checkId, false);
            if (ObjUtils.IsEmpty(sessionId))
            {
                Log.InfoFormat("Session Manager:  GetUserSessionByCheckId did not find a session for checkId {0}", checkId);
                return null;
            }

            return ObjectStore[sessionId] as UserSession;
        }

        /// <summary>
        /// Works like the check-id lookup, keyed on a nullable check number. The store call decides
        /// how a null number is treated.
        /// </summary>
        public UserSession GetUserSessionByCheckNumber(int? checkNumber)
        {
            Log.InfoFormat("Session Manager:  GetUserSessionByCheckNumber {0}", checkNumber);
            var sessionId = ObjectStore.GetSessionIdFromCheckNumber(checkNumber);
            if (ObjUtils.IsEmpty(sessionId))
            {
                Log.InfoFormat("Session Manager:  GetUserSessionByCheckNumber did not find a session for check number {0}", checkNumber);
                return null;
            }

            return ObjectStore[sessionId] as UserSession;
        }

        /// <summary>
        /// Several sessions can share one location, so this method first prunes the list and then
        /// settles which session the location points to. Example: three sessions with two deletable
        /// leaves one after pruning. The code then falls through to the single-session branch,
        /// which records that one with SetSessionIdForLocationId. If all three are deletable, none
        /// remain and the method returns null.
        /// </summary>
        public UserSession GetUserSessionByLocationId(Guid locationId)
        {
            Log.InfoFormat("Session Manager:  GetUserSessionByLocationId {0}", locationId);
            var sessionIds = ObjectStore.GetSessionIdsWithLocationId(locationId);

            // Pruning runs only when more than one session matches. A single match is never
            // deleted here, even if CanBeDeleted would allow it.
            if (sessionIds.Count > 1)
            {
                foreach (var sessionId in sessionIds)
                {
                    if ((ObjectStore[sessionId] as UserSession).CanBeDeleted())
                    {
                        Log.DebugFormat("Deleting userSession:{0} since CanBeDeleted is true and it currently has multiple sessions for this location in the object store.", sessionId);
                        DeleteUserSession(sessionId, true);
                    }
                }

                // The id list is read again after deletion because DeleteUserSession changes what
                // the store returns for this location.
                sessionIds = ObjectStore.GetSessionIdsWithLocationId(locationId);
                if (sessionIds.Any() && sessionIds.Count > 1)
                {
                    // If several undeletable sessions still remain, the first one the store
                    // returns becomes the location's session. No further ordering is applied.
                    var sessionId = sessionIds.First();
                    Log.DebugFormat("Returning the first session found sessionId:{0}", sessionId);
                    ObjectStore.SetSessionIdForLocationId(sessionId, locationId);
                    return ObjectStore[sessionId] as UserSession;
                }
            }

            // Each branch queries again instead of reusing the list. The no-match and one-match
            // checks therefore reflect the store as it stands at that moment.
            sessionIds = ObjectStore.GetSessionIdsWithLocationId(locationId);
            if (!sessionIds.Any())
            {
                Log.DebugFormat("Session not found for this location:{0} returning null", locationId);
                return null;
            }

            sessionIds = ObjectStore.GetSessionIdsWithLocationId(locationId);
            if (sessionIds.Count == 1)
            {
                var sessionId = sessionIds.First();
                Log.DebugFormat("One Session found for this location:{0} returning sessionId:{1}", locationId, sessionId);
                ObjectStore.SetSessionIdForLocationId(sessionId, locationId);
                return ObjectStore[sessionId] as UserSession;

            }
            // Reached only if the count changes between the repeated queries, because the branches
            // above cover zero, one and more than one.
            Log.ErrorFormat("Method should not have reached this point, possible coding error, locationId:{0}", locationId);
            return null;
        }

        /// <summary>
        /// Same pattern as the check lookups, but without logging. An unknown order id gives null.
        /// </summary>
        public UserSession GetUserSessionByOrderId(Guid orderId)
        {
            var sessionId = ObjectStore.GetSessionIdFromOrderId(orderId);
            if (ObjUtils.IsEmpty(sessionId))
            {
                return null;
            }
            return ObjectStore[sessionId] as UserSession;
        }

        /// <summary>
        /// Filters the cached locations to the area, then inner-joins the store's sessions on
        /// LocationId. A session appears once for each cached location row with its LocationId, and
        /// sessions at locations outside the area are dropped.
        /// </summary>
        public List<UserSession> GetOpenUserSessionsByArea(Guid areaId)
        {

            var locations = _cacheManager.Locations.Where(l => l.AreaId == areaId);
            return ObjectStore.GetUserSessions(false, false).Join(locations, us => us.LocationId, al => al.LocationId,
                                                           ((us, al) => us)).ToList();
        }

        /// <summary>
        /// Marks the stored object as locked by deviceId before the cast. The object is therefore
        /// changed even if it is not a UserSession, in which case null is returned. Callers treat
        /// null as "not locked".
        /// </summary>
        private UserSession GetUserSessionExclusive(Guid deviceId, Guid sessionId)
        {
            var obj = ObjectStore[sessionId];
            obj.DeviceId = deviceId;
            obj.Locked = true;
            return obj as UserSession;
        }

        /// <summary>
        /// Only clears Locked. DeviceId is not used and is left as the last holder on the stored
        /// object.
        /// </summary>
        private UserSession ReleaseUserSessionExclusive(Guid deviceId, Guid sessionId)
        {
            var obj = ObjectStore[sessionId];
            obj.Locked = false;
            return obj as UserSession;
        }


        public bool IsValidDevice(Guid deviceId)
        {
            // A device counts as valid if it is registered in Devices or is the application's own
            // system id.
            return Devices.Contains(deviceId) || deviceId == ApplicationSettings.SystemId;
        }

        public bool IsValidSession(Guid sessionId)
        {
            return ObjectStore.Contains(sessionId);
        }

        public List<UserSession> GetParkedSessionsByHandling(List<UserSessionHandling> sessionHandlingTypes)
        {
            return ObjectStore.RetrieveParkedSessionsBySessionHandling(sessionHandlingTypes);
        }

        public List<UserSession> GetParkedSessions()
        {
            return ObjectStore.RetrieveParkedSessions();
        }

        /// <summary>
        /// Parking is followed by SnapshotSession, as the other store changes in this file are, so
        /// the parked state is captured straight away.
        /// </summary>
        public void ParkUserSession(Guid sessionId)
        {
            Log.DebugFormat("Calling objectStore.ParkUserSession sessionId:{0}", sessionId);
            ObjectStore.ParkUserSession(sessionId);
            Log.DebugFormat("Calling snapshotSession", new object[0]);
            SnapshotSession();
        }

        public void NotifyListenersOfParkedUserSession(Guid deviceId, Guid locationId, Guid sessionId)
        {
            // Parking reuses the end-of-order notification path, so listeners see a parked session
            // as its order ending at that device and location.
            Devices.NotifyListenersOnEndOrder(deviceId, locationId, sessionId);
        }

        /// <summary>
        /// Returns false without side effects when the session is not parked. Otherwise the session
        /// is unparked before CloseSession runs.
        /// </summary>
        public bool CloseParkedSession(Guid sessionId, bool notifyLastLocation)
        {
            var userSession = GetParkedUserSession(sessionId);
            var isClosed = false;
            if (userSession != null)
            {
                // The last location is passed through only when notifyLastLocation is set.
                // Otherwise Guid.Empty is passed as the location to notify.
                UnparkUserSessionWithoutLocation(sessionId, notifyLastLocation ? userSession.LocationId : Guid.Empty);
                isClosed = CloseSession(sessionId, true, false);

                Log.DebugFormat("Parked session {0} closed: {1}", sessionId, isClosed);
            }

            return isClosed;
        }

        public UserSession GetParkedUserSession(Guid sessionId)
        {
            return ObjectStore.RetrieveParkedSessionBySessionId(sessionId);
        }

        /// <summary>
        /// Moves a parked session to a location and device, then optionally sets its owner. If the
        /// inner steps fail, the session is parked again and the error is logged but not rethrown.
        /// The owner update and the snapshot are then skipped, and the method returns false.
        /// </summary>
        public bool UnparkUserSession(Guid sessionId, Guid deviceId, Guid locationId, Guid ownerId)
        {
            // The outer handler only logs and rethrows. It therefore covers failures in the owner
            // update and the snapshot, which are not rolled back.
            try
            {
                try
                {
                    Log.DebugFormat("Calling objectStore.UnParkUserSession sessionId:{0} locationId:{1}", sessionId, locationId);
                    // The unpark comes before UpdateSessionLocation, so a failure in either step
                    // leads to the re-park below, which puts the session back in the parked list.
                    ObjectStore.UnparkUserSession(sessionId, locationId);
                    Log.DebugFormat("Calling UpdateSessionLocation sessionId:{0} locationId: {1}", sessionId, locationId);
                    UpdateSessionLocation(sessionId, deviceId, locationId);
                }
                catch (Exception ex)
                {
                    Log.Error(ex);
                    //Rollback....
                    ObjectStore.ParkUserSession(sessionId);
                    return false;
                }

                // An empty ownerId leaves the session's owners as they are. Otherwise the owner
                // list passed on holds just this one owner.
                if (ownerId != Guid.Empty)
                {
                    Log.DebugFormat("Calling updateSessionOwners", new object[0]);
                    UpdateSessionOwners(sessionId, deviceId, new List<Guid>() { ownerId });
                }

                SnapshotSession();
                return true;
            }
            catch (Exception ex)
            {
                Log.Error(ex);
                throw;
            }
        }

        //This will unPark a session so that it will not display in the Pick Up window.  This is used when an Order To Go order is submitted.
        //The session is unparked, orderType is converted to Normal and the order is sent to the kitchen.  This will allow the session to clear normally after the kitchen marks the order as completed
        public bool UnparkUserSessionWithoutLocation(Guid sessionId, Guid notifyLocationId)
        {
            // Exceptions from the store pass straight to the caller. The method never returns
            // false.
            ObjectStore.UnparkUserSession(sessionId, notifyLocationId);
            return true;
        }

        public List<PaidOut> GetPaidOuts()
        {
            return ObjectStore.RetrievePaidOutItems();
        }

        /// <summary>
        /// Validates the paid out, fills in the server-side fields, stores it and snapshots. It
        /// returns the same instance it was given, now changed.
        /// </summary>
        public PaidOut CapturePaidOut(PaidOut paidOut)
        {
            // Only an exact zero is rejected. Negative amounts pass through.
            if (paidOut.Amount == decimal.Zero)
            {
                throw new InvalidOperationException("Cannot accept zero value paid out.");
            }

            if (paidOut.UserId == null)
            {
                throw new FaultException<RenrotecInvalidUserException>(new RenrotecInvalidUserException(CommonResource.admin_invalid_user), CommonResource.faultreason_InvalidUser);
            }

            // A caller-supplied PaymentId is kept. A new one is generated only when the id is
            // empty, so resubmitting the same object keeps its id.
            if (paidOut.PaymentId == Guid.Empty)
            {
                paidOut.PaymentId = Guid.NewGuid();
            }

            // The timestamp, transaction number and business date are overwritten on every call,
            // whatever the caller sent.
            paidOut.TransactionTimestamp = DateTime.Now;
            paidOut.PaymentNumber = _transactionManager.GenerateTransactionNumber();
            paidOut.BusinessDate = ApplicationSettings.GetCurrentBusinessDateAsDateTimeLocalPleaseDoNotUseThis();
            ObjectStore.CapturePaidOut(paidOut);
            SnapshotSession();

            return paidOut;
        }

        /// <summary>
        /// This overload passes true to SnapshotSession, while the parameterless ClearPaidOuts
        /// below uses the default.
        /// </summary>
        public void ClearPaidOuts(ICollection paidOutIds)
        {
            ObjectStore.ClearPaidOuts(paidOutIds);
            SnapshotSession(true);
        }

        public void ClearPaidOuts()
        {
            ObjectStore.ClearPaidOuts();
            SnapshotSession();
        }

        /// <summary>
        /// Returns false only when no session exists for sessionId. A null check throws at once,
        /// and a session the device may not edit raises a SessionLocked fault.
        /// </summary>
        public bool LoadReferenceCheck(Guid sessionId, Guid deviceId, Check check)
        {
            if (check == null)
            {
                throw new ArgumentNullException("check is null");
            }

            bool success = false;

            var session = GetUserSession(sessionId);
            if (session != null)
            {
                if (IsSessionEditable(deviceId, session.SessionId))
                {
                    var paymentOptionDal = new PaymentOptionDal();

                    // Copy from v1 - Check to see if the CheckTender has a PaymentOptionId value, if not look it up from the PaymentType of the CheckTender
                    foreach (var payment in check.AppliedPayments)
                    {
                        // Payments without a PaymentOptionId are resolved through their
                        // PaymentType. If no option matches, the id stays empty and the check is
                        // still loaded.
                        if (payment.PaymentOptionId == Guid.Empty)
                        {
                            var po = paymentOptionDal.SelectRecordByPaymentType((int)payment.PaymentType);
                            if (po != null)
                            {
                                payment.PaymentOptionId = po.PaymentOptionId;
                            }
                        }
                    }

                    // The store load happens after the payment ids are filled in, so the stored
                    // check carries the resolved option ids.
                    ObjectStore.LoadReferenceCheck(session.SessionId, check);
                    var orderItems = check.GetOrderItemList();
                    if (orderItems != null && orderItems.Count > 0)
                    {
                        // The event is raised only when the check has order items. It uses the
                        // session's DeviceId, not the deviceId argument.
                        CheckChangedEventArgs evtArgs = new CheckChangedEventArgs(session, session.DeviceId, CheckChangedEventType.CheckLinked, orderItems.ToList())
                                                            {CheckId = check.CheckId};
                        OnCheckChanged(null, evtArgs);
                    }

                    // Gratuities are merged into the master check after the store load. They are
                    // matched by CheckGratuityId, so loading the same check twice does not
                    // duplicate them.
                    if (!check.CheckGratuities.IsNullOrEmpty())
                    {
                        if (session.MasterCheck.CheckGratuities.IsNullOrEmpty())
                        {
                            // A null or empty list is replaced by a new list before the merge.
                            session.MasterCheck.CheckGratuities = new List<CheckGratuity>();
                        }

                        foreach (var cg in check.CheckGratuities) {
                            if (!session.MasterCheck.CheckGratuities.Any(mcg => mcg.CheckGratuityId == cg.CheckGratuityId))
                            {
                                session.MasterCheck.CheckGratuities.Add(cg);
                            }
                        }
                    }
                    success = true;
                }
                else
                {
                    throw new FaultException<RenrotecSessionLockedException>(new RenrotecSessionLockedException(String.Format(CommonResource.session_invalid_device_permissions, deviceId)), CommonResource.faultreason_SessionLocked);
                }
            }

            return success;
        }

        #region Lock Session

        /// <summary>
        /// The lock is granted only when the device may already edit the session. A refused request
        /// returns false and publishes nothing.
        /// </summary>
        public bool LockSessionRequest(Guid deviceId, Guid sessionId)
        {
            var lockedBySender = false;
            if (IsSessionEditable(deviceId, sessionId))
            {
                var session = GetUserSessionExclusive(deviceId, sessionId);
                if (session != null)
                {
                    lockedBySender = true;

                    var submitOrderMessage = CreateSessionLockingMessage(deviceId, session.LocationId, session.SessionId, SessionLockAction.LockAcquire);
                    PublishMessage(RenrotecTopic.POSSessionLock, submitOrderMessage);
                }
            }

            return lockedBySender;
        }

        /// <summary>
        /// Takes the lock whether or not the caller could edit the session. A lock held by someone
        /// else is released first, then reassigned to deviceId.
        /// </summary>
        public bool LockSessionForce(Guid deviceId, Guid sessionId)
        {
            var lockedBySender = false;
            var currentSession = ObjectStore[sessionId] as UserSession;
            if (!IsSessionEditable(deviceId, sessionId))
            {
                // currentSession.DeviceId is passed, but ReleaseUserSessionExclusive ignores the
                // device and only clears Locked.
                ReleaseUserSessionExclusive(currentSession.DeviceId, sessionId);
            }

            var session = GetUserSessionExclusive(deviceId, sessionId);
            if (session != null)
            {
                lockedBySender = true;

                // The forcing device is added as a listener on the session. The normal lock
                // request does not do this.
                AddListener(deviceId, sessionId);

                var submitOrderMessage = CreateSessionLockingMessage(deviceId, session.LocationId, session.SessionId, SessionLockAction.LockOverrideAcquire);
                PublishMessage(RenrotecTopic.POSSessionLock, submitOrderMessage);
            }

            return lockedBySender;
        }

        /// <summary>
        /// Only a device that may edit the session can release it. The return value is true when
        /// the release step returned a UserSession.
        /// </summary>
        public bool ReleaseLockSessionRequest(Guid deviceId, Guid sessionId)
        {
            var lockedBySender = false;
            if (IsSessionEditable(deviceId, sessionId))
            {
                lockedBySender = ReleaseUserSessionExclusive(deviceId, sessionId) != null;
                if (lockedBySender)
                {
                    // The session is fetched again to get the LocationId for the LockRelease
                    // message.
                    var session = GetUserSession(sessionId);

                    var submitOrderMessage = CreateSessionLockingMessage(deviceId, session.LocationId, session.SessionId, SessionLockAction.LockRelease);
                    PublishMessage(RenrotecTopic.POSSessionLock, submitOrderMessage);
                }
            }

            return lockedBySender;
        }

        #endregion Lock Session

        /// <summary>
        /// Handle an order submitted event by creating a master check, if it doesn't exist, and posting the event message to the kitchen.
        /// </summary>
        /// <param name="sessionId">Session context.</param>
        /// <param name="deviceId">The device submitting the order.</param>
        /// <param name="items">Items the order includes.</param>
        /// <param name="broadcast">Whether to send a notification.</param>
        public Check SubmitOrder(Guid sessionId, Guid deviceId, IList<OrderItem> items, bool broadcast)
        {
            Log.DebugFormat("Session Manager: SubmitOrder called: sessionId = {0}, deviceId = {1}", sessionId, deviceId);

            // The session is read before the empty-id check. The same instance is later used for
            // the broadcast messages.
            var session = GetUserSession(sessionId);
            Check check = null;

            try
            {
                if (ObjUtils.IsEmpty(sessionId))
                {
                    throw new FaultException<RenrotecDeviceNotAttachedException>(new RenrotecDeviceNotAttachedException(String.Format(CommonResource.session_invalid_device, deviceId)), CommonResource.faultreason_InvalidSession);
                }

                if (IsSessionEditable(deviceId, sessionId))
                {
                    // The given items are moved from the suspense list into the master check. The
                    // session is then fetched again so the returned check reflects that move.
                    ObjectStore.TransferSuspenseListToMasterCheck(sessionId, items);
                    check = GetUserSession(sessionId).MasterCheck;

                    if (broadcast)
                    {
                        var submitOrderMessage = CreateOrderSubmittedMessage(session.SessionId, deviceId, check.OrderType, session);
                        // The message carries a clone of the session, so subscribers get a copy
                        // and not the live stored object.
                        submitOrderMessage.UserSessionData = (UserSession)session.Clone();
                        PublishMessage(RenrotecTopic.OrderSubmitted, submitOrderMessage);

                        //On Order Activated, Notify Customer Display that things have changed
                        submitOrderMessage = CreateSessionUpdatedMessageForCustomerDisplay(session.DeviceId, session.LocationId, session.SessionId, RenrotecEvent.LeanOnCDLightChanged, "", 0, 0);
                        PublishMessage(RenrotecTopic.POSCDSessionChanged, submitOrderMessage);
                    }
                }
            }
            catch (Exception ex)
            {
                Log.ErrorFormat("Session Manager: SubmitOrder Exception: {0}", ex);
                throw;
            }

            // Checked again after the work. If the device could not edit at the start, check is
            // still null and this fault is thrown instead of returning null.
            if (!IsSessionEditable(deviceId, sessionId))
            {
                throw new FaultException<RenrotecSessionLockedException>(new RenrotecSessionLockedException(String.Format(CommonResource.session_invalid_device_permissions, deviceId)), CommonResource.faultreason_SessionLocked);
            }

            return check;
        }

        /// <summary>
        /// Handle an order submitted event by creating a master check, if it doesn't exist, and posting the event message to the kitchen.
        /// </summary>
        /// <param name="sessionId">Session context.</param>
        /// <param name="deviceId">The device submitting the order.</param>
        /// <param name="type">Order type set on the master check.</param>
        /// <param name="guestName">Guest name set on the master check.</param>
        /// <param name="check">The master check of the session.</param>
        public bool TrySubmitOrder(Guid sessionId, Guid deviceId, OrderType type, string guestName, out Check check)
        {
            Log.DebugFormat("Session Manager: TrySubmitOrder called: sessionId = {0}, deviceId = {1}", sessionId, deviceId);

            var session = GetUserSession(sessionId);
            // The out check stays null on every failure path.
            check = null;
            var success = false;

            try
            {
                // This fault is thrown inside the try and caught below. It shows up only as a
                // false result and a log entry, unless the later editability check throws.
                if (ObjUtils.IsEmpty(sessionId))
                {
                    throw new FaultException<RenrotecDeviceNotAttachedException>(new RenrotecDeviceNotAttachedException(String.Format(CommonResource.session_invalid_device, deviceId)), CommonResource.faultreason_InvalidSession);
                }

                if (IsSessionEditable(deviceId, sessionId))
                {
                    // Unlike SubmitOrder, no item list is passed, and the order type and guest
                    // name are written onto the master check afterward.
                    ObjectStore.TransferSuspenseListToMasterCheck(sessionId);
                    check = GetUserSession(sessionId).MasterCheck;
                    check.OrderType = type;
                    check.GuestName = guestName;

                    Log.DebugFormat("Publishing Order Submitted Message ONLY.", new object[0]);
                    // -1 is the value that means no order type has been chosen yet. Only then does
                    // the session take the submitted type, and a type already set is kept.
                    if (session.ActiveOrderType == -1)
                    {
                        session.ActiveOrderType = (int)type;
                    }

                    // Sessions handled as NoReceiptPrintNoKDSMessages still get their items
                    // transferred and report success, but no order-submitted or customer display
                    // messages are published.
                    if (session.SessionHandling != UserSessionHandling.NoReceiptPrintNoKDSMessages)
                    {
                        var submitOrderMessage = CreateOrderSubmittedMessage(session.SessionId, deviceId, type, session);
                        submitOrderMessage.UserSessionData = (UserSession)session.Clone();
                        PublishMessage(RenrotecTopic.OrderSubmitted, submitOrderMessage);

                        //On Order Activated, Notify Customer Display that things have changed
                        submitOrderMessage = CreateSessionUpdatedMessageForCustomerDisplay(session.DeviceId, session.LocationId, session.SessionId, RenrotecEvent.LeanOnCDLightChanged, "", 0, 0);
                        PublishMessage(RenrotecTopic.POSCDSessionChanged, submitOrderMessage);
                    }

                    success = true;
                }
            }
            catch (Exception ex)
            {
                // Any exception, not only faults, turns into a false result here instead of
                // reaching the caller.
                success = false;
                Log.ErrorFormat("Session Manager: TrySubmitOrder Exception: {0}", ex);
            }

            // As in SubmitOrder, a device that cannot edit the session gets a SessionLocked fault,
            // even after a failure that was caught above.
            if (!IsSessionEditable(deviceId, sessionId))
            {
                throw new FaultException<RenrotecSessionLockedException>(new RenrotecSessionLockedException(String.Format(CommonResource.session_invalid_device_permissions, deviceId)), CommonResource.faultreason_SessionLocked);
            }

            return success;
        }

        /// <summary>
        /// Returns null when the session is not valid and editable for the device, when the session
        /// or check is missing, or when the store reports that no update happened. Otherwise it
        /// returns the updated items from the check, selected by id.
        /// </summary>
        public IEnumerable<OrderItem> UpdateCheckOrderItems(Guid sessionId, Guid deviceId, Guid checkId, List<Guid> items, OrderType type)
        {
            List<OrderItem> orderItems = null;
            try
            {
                if (this.IsValidEditableSession(deviceId, sessionId))
                {

                    var session = GetUserSession(sessionId);
                    // The store performs the order type change using the current configuration and
                    // the tax engine, so item amounts may be recalculated there.
                    if (session != null && ObjectStore.UpdateCheckItemOrderType(sessionId, checkId, items, type, _currentConfiguration, TaxEngineManager))
                    {
                        // The event carries only the items whose ids were requested. Ids not found
                        // on the check are silently left out.
                        this.OnCheckChanged(null, new CheckChangedEventArgs(session, deviceId, CheckChangedEventType.BatchAmended, session.GetCheckById(checkId).GetOrderItemList().Where(x => items.Contains(x.OrderItemId)).ToList()) { CheckId = checkId });
                        var check = session.GetCheckById(checkId);
                        if (check != null)
                        {
                            orderItems = check.GetOrderItemList().Where(x => items.Contains(x.OrderItemId)).ToList();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex);
                throw;
            }
            return orderItems;
        }

        /// <summary>
        /// Unlike the overload above, this one applies the updates without checking the device's
        /// editability.
        /// </summary>
        public void UpdateCheckOrderItems(Guid sessionId, Guid deviceId, Guid checkId, List<OrderItem> updatedItems)
        {
            var session = GetUserSession(sessionId);
            if (session != null)
            {
                var check = session.GetCheckById(checkId);

                if (check != null)
                {
                    // The master check is updated only if the check update returned true, because
                    // && stops early. The subtotal and event follow only when both updates report
                    // true.
                    if (check.Update(updatedItems) && session.MasterCheck.Update(updatedItems))
                    {
                        // Only the target check's subtotal is recalculated here.
                        check.UpdateSubtotal();
                        this.OnCheckChanged(null, new CheckChangedEventArgs(session, deviceId, CheckChangedEventType.BatchAmended, updatedItems) { CheckId = checkId });
                    }
                }
            }
        }

        public bool UpdateSession(Guid deviceId, SessionObject obj)
        {
            return ObjectStore.Update(deviceId, obj);
        }

        public bool IsSessionOwner(Guid deviceId, Guid sessionId)
        {
            return ObjectStore.IsOwner(deviceId, sessionId);
        }

        public List<UserSession> GetUserSessionsByLocation(Guid locationId)
        {
            // The location's session objects are converted to UserSession one by one through
            // GenericSessionToUserSession.
            return GetLocationItems(locationId).ConvertAll(new Converter<SessionObject, UserSession>(GenericSessionToUserSession));
        }

        public List<UserSession> GetUserSessionsByLocation(List<Guid> locationIds)
        {
            var results = new List<SessionObject>();

            foreach (var locationId in locationIds)
            {
                // Results are simply appended, so a location id listed twice contributes its
                // sessions twice.
                results.AddRange(GetLocationItems(locationId));
            }

            // TrimExcess shrinks the list's spare capacity before conversion. It does not remove
            // entries.
            results.TrimExcess();

            return results.ConvertAll(new Converter<SessionObject, UserSession>(GenericSessionToUserSession));
        }

        public List<UserSession> GetUserSessionsByDevices(Guid deviceId)
        {
            // Uses the sessions owned by the device, not those it currently holds locked.
            return GetOwnedItems(deviceId).ConvertAll(new Converter<SessionObject, UserSession>(GenericSessionToUserSession));
        }

        public List<UserSession> GetUserSessionsByDevices(List<Guid> deviceIds)
        {
            var results = new List<SessionObject>();

            foreach (var deviceId in deviceIds)
            {
                // As with locations, a repeated device id adds its owned sessions again.
                results.AddRange(GetOwnedItems(deviceId));
            }

            results.TrimExcess();

            return results.ConvertAll(new Converter<SessionObject, UserSession>(GenericSessionToUserSession));
        }

        public Guid GetSessionIdFromDeviceId(Guid deviceId)
        {
            // Returns Guid.Empty both when the device has no session and when that session's id is
            // empty.
            var userSession = GetUserSessionByDeviceId(deviceId);
            if (userSession != null && !ObjUtils.IsEmpty(userSession.SessionId))
            {
                return userSession.SessionId;
            }
            return Guid.Empty;
        }

        public UserSession GetUserSessionIdFromCheckId(Guid checkId)
        {
            // Returns the session itself, not an id, by delegating to GetUserSessionByCheckId.
            return GetUserSessionByCheckId(checkId);
        }

        public Guid GetUserSessionIdByCheckId(Guid checkId)
        {
            Log.InfoFormat("Session Manager:  GetUserIdSessionByCheckId {0}", checkId);
            // Passes true to the store lookup, where GetUserSessionByCheckId passes false. An
            // empty result becomes Guid.Empty.
            var sessionId = ObjectStore.GetSessionIdFromCheckId(checkId, true);
            if (!ObjUtils.IsEmpty(sessionId))
            {
                return sessionId;
            }
            Log.InfoFormat("Session Manager:  GetUserIdSessionByCheckId did not find a session for checkId {0}", checkId);
            return Guid.Empty;
        }

        public UserSession GetUserSessionFromCheckNumber(int? checkNumber)
        {
            // Delegates unchanged to GetUserSessionByCheckNumber.
            return GetUserSessionByCheckNumber(checkNumber);
        }
    }
}
