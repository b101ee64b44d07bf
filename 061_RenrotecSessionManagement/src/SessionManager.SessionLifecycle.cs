/*
 * Manages the lifecycle of user sessions: devices are attached to the session at their location,
 * new local sessions are created on demand, sessions from elsewhere are taken in, and sessions are
 * closed, archived and queried at end of day. Sessions live in ObjectStore, and Listeners maps
 * device ids to the session ids they follow. Attaching, creating, adding foreign sessions and
 * deleting all run under _keySessionManager, while the end-of-day methods run under
 * _keySessionArchiving. Attaching first detaches the device, then either joins the location's
 * existing session or creates one. Session changes are announced by building RenrotecMessage trees
 * and passing them to PublishMessage.
 */
using CyvoFen.Framework.Core;
using OrderType = Renrotec.DAL.DTO.OrderType;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;
using System.Web;
using Renrotec.CacheManagement;
using log4net;
using Renrotec.Common.Session;
using Renrotec.Common.Events;
using Renrotec.Common.Messages;
using Renrotec.Common.Topic;
using Renrotec.CacheManagement;
using Renrotec.Common.Exceptions;
using Renrotec.Common.Messages;
using Renrotec.Common.Utils;
using Renrotec.CacheManagement;
using Renrotec.CacheManagement.CALSAVOJsonDAL;
using Renrotec.Common.Utilities;
using Renrotec.DAL;
using Renrotec.DAL.DTO.Configuration;
using Renrotec.DAL.DTO.Payments;
using Renrotec.DAL.DTO;
using MELVAVEL.DTOAdapter;
using NodaTime;
using Payment = Renrotec.DAL.DTO.Payments.Payment;
using UserSession = Renrotec.Common.Session.UserSession;

using Renrotec.Common.Exceptions.Resources;
using System.Threading;
using Unity;
using CyvoFen.OrderEntry.CalculationEngine;
using Renrotec.TransactionManagement;


namespace Renrotec.SessionManagement
{
    public partial class SessionManager : ISessionManager
    {
        /// <summary>
        /// Builds a high-priority SessionInAreaChanged message whose payload is a "Source" info
        /// carrying DeviceId and SessionId attributes, wrapping a container named after the event
        /// that holds a "Session" info with an Id attribute. SourceId is the device, and the scope
        /// is ExcludeMessageSource. LocationId is left empty, so the message refers to the session
        /// only by its id.
        /// </summary>
        private RenrotecMessage CreateSessionInAreaChangedContainerMessage(Guid deviceId, Guid sessionId)
        {
            Log.DebugFormat("Creating Session In Area Changed Message device={0}, session={1}", deviceId, sessionId);

            var message = new RenrotecMessage
            {
                SourceId = deviceId,
                SessionId = sessionId,
                LocationId = Guid.Empty,
                Event = RenrotecEvent.SessionInAreaChanged,
                Priority = MessagePriorityType.HighPriority,
                MessageScope = MessageScopeType.ExcludeMessageSource
            };

            // The outer "Source" info carries the identifying attributes, and the event container
            // is nested inside it below.
            var innerMessageInfo = new MessageInfo { Name = "Source", Value = string.Empty };
            innerMessageInfo.MessageAttrbutes.Add(new MessageInfoAttrib { Name = "DeviceId", Value = deviceId.ToString() });
            innerMessageInfo.MessageAttrbutes.Add(new MessageInfoAttrib { Name = "SessionId", Value = sessionId.ToString() });

            var innerMessageContainer = new MessageContainer { Name = RenrotecEvent.SessionInAreaChanged.ToString() };
            var msgInfo = new MessageInfo { Name = "Session", Value = sessionId.ToString() };
            var msgAttr = new MessageInfoAttrib { Name = "Id", Value = sessionId.ToString() };
            msgInfo.MessageAttrbutes.Add(msgAttr);
            innerMessageContainer.Children.Add(msgInfo);
            innerMessageInfo.Containers.Add(innerMessageContainer);

            // The final flag and the topic, event and priority are passed through to the shared
            // tree builder, which produces the payload that subscribers parse.
            message.Payload = RenrotecMessage.PrepareRenrotecMessageTree(RenrotecTopic.Session, RenrotecEvent.SessionInAreaChanged, MessagePriorityType.HighPriority,
                                                                 innerMessageInfo, true);

            return message;
        }

        /// <summary>
        /// Builds a SessionInAreaChanged message for a training session with LocationId set and a
        /// container named "TrainingSession". The session id appears only as the Id attribute,
        /// because the Session info's own value is left empty.
        /// </summary>
        private RenrotecMessage CreateTrainingSessionMessage(Guid sessionId, Guid deviceId, Guid userId, Guid locationId)
        {
            var message = new RenrotecMessage
            {
                SourceId = deviceId,
                LocationId = locationId,
                Event = RenrotecEvent.SessionInAreaChanged,
                Priority = MessagePriorityType.HighPriority
            };

            var innerMessageInfo = new MessageInfo { Name = "Source", Value = string.Empty };
            var messageInfoAttrib = new MessageInfoAttrib { Name = "DeviceId", Value = Guid.NewGuid().ToString() };
            innerMessageInfo.MessageAttrbutes.Add(messageInfoAttrib);

            // Receivers identify this message by the container name "TrainingSession" rather than
            // by the event name.
            var innerMessageContainer = new MessageContainer { Name = "TrainingSession" };
            var msgInfo = new MessageInfo { Name = "Session", Value = string.Empty };
            var msgAttr = new MessageInfoAttrib { Name = "Id", Value = sessionId.ToString() };

            msgInfo.MessageAttrbutes.Add(msgAttr);
            innerMessageContainer.Children.Add(msgInfo);
            innerMessageInfo.Containers.Add(innerMessageContainer);

            message.Payload = RenrotecMessage.PrepareRenrotecMessageTree(
                RenrotecTopic.Session,
                RenrotecEvent.SessionInAreaChanged,
                MessagePriorityType.LowPriority,
                innerMessageInfo, true);

            return message;
        }

        /// <summary>
        /// For each check in the session, drops reference-only checks and, when a reports payment
        /// option is configured, books the gap between the check's expected total and what has
        /// already been settled as one Paid payment. For example, an expected total of 50 with paid
        /// tenders and revenue of 30 and no refunds gives settledAmount 30 and a payment of 20. If
        /// settledAmount exceeds the expected total, the amount comes out negative.
        /// </summary>
        private void MapReportsPaymentToOpenCheck(UserSession session)
        {
            // Iterates a read-only list so that RemoveCheck can change the session's checks inside
            // the loop.
            var openChecks = session.GetReadOnlyCheckList();

            decimal forwardBalance;
            foreach (var check in openChecks)
            {
                // Reference-only checks are removed from the session and skip the
                // balance step below.
                if (check.ForReferenceOnly)
                {
                    Log.DebugFormat("Removing external check ({0}) from User Session ({1})",
                                    check.CheckId, session.SessionId);
                    session.RemoveCheck(check);
                    continue;
                }

                //Map rems-pay finance entity to the check, to make the check open for manual payment
                if (ServerSystemSetting.ReportsPaymentOptionId != Guid.Empty)
                {
                    // Counts only Paid payments of type Tender or Revenue as money received toward
                    // the check.
                    forwardBalance =
                        check.AppliedPayments
                            .Where(p => p.PaymentStatus == AuthorizationStatus.Paid &&
                                        (p.TransactionType == TransactionType.Tender ||
                                         p.TransactionType == TransactionType.Revenue))
                            .Sum(p => p.Amount);
                    // Refunds count only when they have no parent payment or their parent
                    // transaction is not Closed. This keeps out refunds that belong to a parent
                    // payment that is already closed.
                    var refunds =
                        check.AppliedPayments.ToList().Where(
                            appliedPayment =>
                            appliedPayment.ParentPayment == null ||
                            appliedPayment.ParentPayment.TransactionStatus != TransactionState.Closed)
                            .Where(
                            p => p.PaymentStatus == AuthorizationStatus.Paid &&
                                 p.TransactionType == TransactionType.Refund)
                            .Sum(p => p.Amount);

                    var settledAmount = forwardBalance + refunds;

                    //there is a check balance which can be applied to the reports payment
                    var expectedTotal = check.GetExpectedCheckTotal();
                    // Equal totals mean the check is already settled, so no payment is added.
                    if (expectedTotal != settledAmount)
                    {
                        // The option lookup may return null. In that case the payment is still
                        // created, but without an option id or payment type.
                        var reportsPaymentOption =
                            _cacheManager.CALSAVOJson.CacheData.PaymentOptions.GetItemByPaymentOptionId(
                                ServerSystemSetting.ReportsPaymentOptionId);
                        var reportsPayment = new Payment
                            {
                                PaymentId = Guid.NewGuid(),
                                CheckNumber = check.CheckNumber.Value,
                                CheckId = check.CheckId,
                                UserId = SystemSettings.RenrotecSystemUserId,
                                SessionId = session.SessionId,
                                DeviceId = check.DeviceId,
                                BusinessDate = ApplicationSettings.GetCurrentBusinessDateAsDateTimeLocalPleaseDoNotUseThis(),
                                TransactionTimestamp = DateTime.Now,
                            };

                        if (reportsPaymentOption != null)
                        {
                            reportsPayment.PaymentOptionId = reportsPaymentOption.PaymentOptionId;
                            reportsPayment.PaymentType = (PaymentType) reportsPaymentOption.PaymentOptionType.EnumValue;
                        }
                        // The amount is the signed difference, so it can be positive or negative
                        // depending on which side is larger.
                        reportsPayment.Amount = expectedTotal - settledAmount;
                        reportsPayment.TransactionStatus = TransactionState.OrphanRefund;
                        reportsPayment.PaymentStatus = AuthorizationStatus.Paid;

                        // Goes through AddPayment with the session's own device rather than
                        // attaching the payment to the check directly, so the normal payment path
                        // applies.
                        AddPayment(session.SessionId, session.DeviceId, reportsPayment);
                        Log.DebugFormat("Open check {0} mapped to {1} payment.",
                                        check.CheckNumber, reportsPaymentOption?.PaymentOptionType.Name);
                    }
                }
            }
        }

        /// <summary>
        /// Publishes the list of pending update ids to the device on the SessionPrivate topic. Any
        /// failure is only logged, so callers are never told that the notification did not go out.
        /// </summary>
        public void SendPendingUpdateNotification(Guid deviceId, List<Guid> updates )
        {
            try
            {
                var message = CreatePendingUpdatesAvailableMessage(deviceId, updates);
                PublishMessage(RenrotecTopic.SessionPrivate, message);
            }
            catch( Exception ex)
            {
                Log.Error( ex );
            }
        }   

        /// <summary>
        /// Returns false when the session is unknown or the device may not edit it. Otherwise it
        /// returns whatever ObjectStore reports for cancelling the session's order items.
        /// </summary>
        public bool CancelOrder(Guid sessionId, Guid deviceId)
        {
            bool retVal = false;
            var userSession = GetUserSession(sessionId);

            if (userSession != null &&
                IsSessionEditable(deviceId, userSession.SessionId))
            {
                retVal = ObjectStore.CancelSessionOrderItems(deviceId, userSession.SessionId);
            }

            return retVal;
        }

        /// <summary>
        /// Attaches a device and returns the sessionId.  Locks the sessionManager on the deviceId with keySessionManager.
        /// </summary>
        /// <param name="deviceId"></param>
        /// <param name="locationId"></param>
        /// <param name="createSessionIfNull"></param>
        /// <returns></returns>
        public Guid AttachDevice(Guid deviceId, Guid locationId, bool createSessionIfNull)
        {
            return AttachDevice(deviceId, locationId, createSessionIfNull, ApplicationSettings.GetCurrentBusinessDate(), new List<Guid>());
        }

        /// <summary>
        /// Same as AttachDevice but forces session creation, using the given business date and
        /// assigned users.
        /// </summary>
        public Guid AttachDeviceAndCreateSession(Guid deviceId, Guid locationId, LocalDate businessDate, ICollection<Guid> assignedUsers)
        {
            return AttachDevice(deviceId, locationId, true, businessDate, assignedUsers);
        }



        /// <summary>
        /// Attaches a device and returns the sessionId.  Locks the sessionManager on the deviceId with keySessionManager.
        /// </summary>
        /// <param name="deviceId"></param>
        /// <param name="locationId"></param>
        /// <param name="createSessionIfNull"></param>
        /// <param name="businessDateIfCreateSession"></param>
        /// <param name="assignedUsersIfCreateSession"> </param>
        /// <returns></returns>
        private Guid AttachDevice(Guid deviceId, Guid locationId, bool createSessionIfNull, LocalDate businessDateIfCreateSession, ICollection<Guid> assignedUsersIfCreateSession)
        
        {
            lock (_keySessionManager)
            {
                try
                {
                    Log.InfoFormat("Session Manager:  AttachDevice for DeviceId = {0}, LocationId = {1}", deviceId, locationId);
                    // Detaching first means a device follows at most the session it is attached to
                    // here, rather than both an old and a new one.
                    var deviceWasPreviouslyAttached = DetachDevice(deviceId);

                    Thread.Sleep(1);

                    var sessionId = Guid.Empty;
                    Log.DebugFormat("DeviceId {0} was previously {1}", deviceId, deviceWasPreviouslyAttached ? "ATTACHED" : "NOT ATTACHED");

                    // Sessions are found by location, so every device attached to the same
                    // location joins one shared session.
                    var userSession = GetUserSessionByLocationId(locationId);
                    if (userSession == null)
                    {
                        if (createSessionIfNull)
                        {
                            // CreateUserSession calls Any() on this collection, so a null would
                            // throw there.
                            if (assignedUsersIfCreateSession == null)
                            {
                                Log.Warn("assignedUsersIfCreateSession is null, we are correcting setting it to an empty collection.");
                                assignedUsersIfCreateSession = new List<Guid>();
                            }
                            // CreateUserSession already registers deviceId as a listener, so in
                            // this branch only the customer displays are added below.
                            sessionId = CreateUserSession(deviceId, locationId, assignedUsersIfCreateSession, businessDateIfCreateSession);
                            var customerDisplayDeviceIds = GetCustomerDisplayDeviceIds(deviceId);
                            foreach (var customerDisplayDeviceId in customerDisplayDeviceIds)
                            {
                                AddListener(customerDisplayDeviceId, sessionId);
                            }

                            // We send a SessionCreated message to all Station Devices

                            Devices.NotifyListenersOnStartOrder(deviceId, locationId, sessionId);

                        }
                        else
                        {
                            Log.DebugFormat("AttachDevice - do not create createSessionIfNull = false, deviceId={0}, LocationId={1}", deviceId, locationId);
                        }
                    }
                    else
                    {
                        // On an existing session, the device and each of its customer displays are
                        // registered as listeners.
                        AddListener(deviceId, userSession.SessionId);
                        sessionId = userSession.SessionId;
                        var customerDisplayDeviceIds = GetCustomerDisplayDeviceIds(deviceId);
                        foreach (var customerDisplayDeviceId in customerDisplayDeviceIds)
                        {
                            AddListener(customerDisplayDeviceId, userSession.SessionId);
                        }
                    }

                    // The session is re-read by id so that both branches are handled alike. When
                    // sessionId is still empty, the training flag is simply not set.
                    userSession = GetUserSession(sessionId);
                    if (userSession != null && _cacheManager.IsTrainingLocation(locationId))
                    {
                        userSession.IsTraining = true;
                    }

                    // The customer display update is published even when no session was found or
                    // created, in which case it carries Guid.Empty.
                    var message = CreateSessionUpdatedMessageForCustomerDisplay(deviceId, locationId, sessionId, RenrotecEvent.NoAction, "", 0, 0);
                    PublishMessage(RenrotecTopic.CustomerDisplaySubscribeKey, message);


                    return sessionId;
                }
                catch (Exception ex)
                {
                    // The exception is logged and rethrown, so callers still see the failure.
                    Log.Error(ex);
                    throw;
                }
            }
        }

        /// <summary>
        /// Returns true straight away, without removing anything, when the device is itself a
        /// configured customer display. Otherwise it removes the listeners of the device's customer
        /// displays, then the device's own, and returns the result of removing the device's own
        /// listener.
        /// </summary>
        public bool DetachDevice(Guid deviceId)
        {
            Log.InfoFormat("Session Manager:  DetachDevice for DeviceId = {0}", deviceId);
            // The null-conditional chain with "== true" treats missing cache data or a missing
            // display list as "not a display".
            if (_cacheManager.CALSAVOJson.CacheData?.CustomerDisplays?.Any(d => d.DeviceId == deviceId) == true)
            {
                return true;
            }
            var customerDisplayDeviceIds = GetCustomerDisplayDeviceIds(deviceId);
            foreach (var customerDisplayDeviceId in customerDisplayDeviceIds)
            {
                RemoveListener(customerDisplayDeviceId);
            }
            return RemoveListener(deviceId);
        }

        /// <summary>
        /// Gives an incoming session a free location for its order type and stores it. If no free
        /// location exists, it throws a fault saying the session limit is reached. If the session
        /// id is already stored, it throws an invalid-location fault, and in that case the session
        /// object has already been given the new location ids.
        /// </summary>
        public Guid AddForeignSessionAttachToLocation(UserSession userSession, OrderType orderType)
        {
            Log.DebugFormat("AddForeignSessionAttachToLocation sessionId={0}, orderType={1}", userSession.SessionId, orderType);
            lock (_keySessionManager)
            {
                var location = GetUnassignedLocationByOrderType(orderType);
                if (location != null)
                {
                    // The session, its master check and every check all get the same source
                    // location, so location-based lookups find this session.
                    userSession.LocationId = location.LocationId;
                    userSession.MasterCheck.SourceLocationId = location.LocationId;
                    VerifyTransactionAndMasterCheckNumbers(userSession);
                    foreach (var check1 in userSession.Checks)
                    {
                        check1.SourceLocationId = location.LocationId;
                    }
                    if (!ObjectStore.Contains(userSession.SessionId))
                    {
                        Log.DebugFormat("AddForeignSessionAttachToLocation, Assign location {0} to user session {1}", location.LocationId, userSession.SessionId);
                        return AddUserSession(userSession);
                    }

                    // Send response that we already have a local user session for that location.
                    var ex = new RenrotecWebUserSessionException(CommonResource.location_already_contains_web_usersession);
                    throw new FaultException<RenrotecWebUserSessionException>(ex, CommonResource.faultreason_InvalidLocation);
                }

                // Send response that we have already reached the maximum user session count for this order type.
                var ex2 = new RenrotecMaxWebUserSessionCountExceeded(string.Format(CommonResource.exceeded_max_usersession_count, orderType));
                throw new FaultException<RenrotecMaxWebUserSessionCountExceeded>(ex2, CommonResource.faultreason_LocationUserSessionLimit);
            }
        }

        /// <summary>
        /// Reconciles the master check number with the transaction id. Equal values return at once.
        /// A null check number takes the transaction id, and a zero transaction id takes a non-zero
        /// check number. Two positive, different values are only logged. For example, CheckNumber 0
        /// with TransactionId 5 matches none of these cases and throws, and so does a null
        /// CheckNumber with TransactionId 0.
        /// </summary>
        private void VerifyTransactionAndMasterCheckNumbers(UserSession userSession)
        {
            // A lifted comparison, so a null CheckNumber never equals a TransactionId here.
            if (userSession.MasterCheck.CheckNumber == userSession.TransactionId)
            {
                return;
            }
            if (userSession.MasterCheck.CheckNumber == null && userSession.TransactionId != 0)
            {
                Log.DebugFormat("UserSession detected with masterchecknumber={0} transactionId={1} ", "null", userSession.TransactionId);
                userSession.MasterCheck.CheckNumber = userSession.TransactionId;
                return;
            }

            if (userSession.TransactionId == 0 && userSession.MasterCheck.CheckNumber != null &&
                userSession.MasterCheck.CheckNumber.Value != 0)
            {
                Log.DebugFormat("UserSession detected with masterchecknumber={0} transactionId={1} ", userSession.MasterCheck.CheckNumber.Value, userSession.TransactionId);
                userSession.TransactionId = userSession.MasterCheck.CheckNumber.Value;
                return;
            }

            if (userSession.MasterCheck.CheckNumber > 0 && userSession.TransactionId > 0)
            {
                Log.DebugFormat("UserSession detected with masterchecknumber={0} transactionId={1} ", userSession.MasterCheck.CheckNumber.Value, userSession.TransactionId);
                return;
            }

            throw new Exception("CheckNumber and TransactionId cannot both be null or 0 when adding a foreign session");
        }

        /// <summary>
        /// Stores an incoming session under this site with no location, so it is not tied to any
        /// device's location until it is later localized. If the session id already exists, it
        /// throws an invalid-location fault.
        /// </summary>
        public Guid AddForeignSession(UserSession userSession, OrderType orderType)
        {
            Log.DebugFormat("AddForeignSession sessionId = {0}, orderType = {1}", userSession.SessionId, orderType);
            lock (_keySessionManager)
            {
                // We will de-localize this session when it's picked up by a FoodStation device in area.
                userSession.SiteId = ApplicationSettings.SiteServerId;

                // This is the first time we will know about the remote session so don't verify if it is valid.
                // When the session is re-localized the user can then go through a validation when attached via SessionService.
                userSession.LocationId = Guid.Empty;
                userSession.MasterCheck.SourceLocationId = Guid.Empty;


                // Runs before the store check, so a session whose numbers cannot be reconciled
                // throws before anything is stored.
                VerifyTransactionAndMasterCheckNumbers(userSession);

                if (!ObjectStore.Contains(userSession.SessionId))
                {
                    Log.DebugFormat("AddForeignSession, User Session {0}", userSession.SessionId);
                    return AddUserSession(userSession);
                }

                // This will never happen since the Task creation always creates a new unique Session GUID.
                // Send response that we already have a local user session for that user session GUID.
                var ex = new RenrotecWebUserSessionException(CommonResource.location_already_contains_web_usersession);
                throw new FaultException<RenrotecWebUserSessionException>(ex, CommonResource.faultreason_InvalidLocation);
            }
        }


        /// <summary>
        /// Stores the foreign session, then marks its handling as Parked and parks it. An exception
        /// from AddForeignSession stops it before parking. When it completes, it returns true.
        /// </summary>
        public bool AddForeignSessionAndPark(UserSession userSession, OrderType orderType)
        {
            AddForeignSession(userSession, orderType);
            SetUserSessionHandling(userSession, UserSessionHandling.Parked);
            ParkUserSession(userSession.SessionId);
            return true;
        }

        /// <summary>
        /// Start Local User Session - Called on startOrder
        /// </summary>
        public Guid CreateUserSession(Guid deviceId, Guid locationId, ICollection<Guid> assignedUsers, LocalDate businessDate)
        {
            lock (_keySessionManager)
            {
                try
                {
                    lock (_createSessionLock)
                    {
                        // The day part is worked out from the local clock, while the business date
                        // comes from the caller.
                        var session = UserSession.Create(deviceId, locationId, GetDayPartId(DateTime.Now), businessDate, _transactionManager.GenerateTransactionNumber());
                        if (_cacheManager.IsTrainingLocation(locationId))
                        {
                            session.IsTraining = true;
                        }
                        if (ApplicationSettings.ServerSite != null)
                        {
                            session.SiteId = ApplicationSettings.ServerSite.SiteId;
                        }
                        var defaultOrderType = GetDefaultOrderTypeOfLocation(locationId);
                        // A location with no default order type gets -1 as both destination type
                        // and order type.
                        session.ActiveDestinationType = defaultOrderType ?? -1;
                        session.ActiveOrderType = session.ActiveDestinationType;
                        // OriginatingSiteId copies SiteId, which stays unset when there is no
                        // server site configured.
                        session.OriginatingSiteId = session.SiteId;
                        // An empty list leaves the session with no assigned users set.
                        if (assignedUsers.Any())
                        {
                            session.SetAssignedUsers(assignedUsers);
                        }
                        // Registers the device as a listener only when the store accepts the
                        // session. Otherwise it returns Guid.Empty.
                        if (session != null && ObjectStore.Add(session))
                        {
                            AddListener(deviceId, session.SessionId);

                            return session.SessionId;
                        }

                        return Guid.Empty;
                    }
                }
                catch (Exception ex)
                {
                    Log.Error(ex);
                    throw;
                }
            }
        }

        /// <summary>
        /// Prepares for end of day by snapshotting, unparking every parked session, and closing
        /// each open session that has no open checks. Returns false as soon as any open session
        /// still has open checks, but it goes on to close the others.
        /// </summary>
        public bool PrepArchiveToStore(Guid deviceId)
        {
            lock (_keySessionArchiving)
            {
                SnapshotSession();
                // The ids are copied into a list first, so the unpark loop does not enumerate the
                // parked collection while unparking may change it.
                var parkedSessions = ObjectStore.RetrieveParkedSessions()
                    .Select(s => s.SessionId).ToList();
                Log.DebugFormat("Parked sessions: {0}", parkedSessions.Count());
                foreach( var parkedSessionId in parkedSessions )
                {
                    // Unparking with Guid.Empty as the location makes these sessions open again,
                    // so the loop below can close them.
                    UnparkUserSessionWithoutLocation(parkedSessionId, Guid.Empty);
                }
                var canEOD = true;
                var openSessions = ObjectStore.GetOpenUserSessions();
                foreach (var openSession in openSessions)
                {
                    if (openSession != null)
                    {
                        if (!openSession.HasOpenChecks)
                        {
                            CloseSession(openSession.SessionId, true, false);
                        }
                        else
                        {
                            canEOD = false;
                        }
                    }
                }
                return canEOD;
            }
        }

        /// unparks prior to business day startup date when
        /// session is parked with out a close date.
        public void UnparkSessionsPriorToBusinessDayStartTime(DateTime endOfDayProcessTime)
        {
            lock (_keySessionArchiving)
            {
               
                var parkedSessions = ObjectStore.RetrieveParkedSessions();
                foreach (var session in parkedSessions.ToList())
                {
                    if(UserSessionShouldBeClosedDuringEndOfDay(session, endOfDayProcessTime))
                    {
                        UnparkUserSessionWithoutLocation(session.SessionId, Guid.Empty);
                    }
                }
            }

        }

        /// <summary>
        /// Closes open sessions that have no open checks and that fall before the end-of-day time.
        /// The isEODTriggered parameter is not read here.
        /// </summary>
        public void ClosePaidSessionsPriorToBusinessDayStartTime(DateTime endOfDayProcessTime, bool isEODTriggered = false)
        {
            lock (_keySessionArchiving)
            {
                var openSessions = ObjectStore.GetOpenUserSessions();
                foreach (var openSession in openSessions)
                {
                    if (openSession != null)
                    {
                        if (!openSession.HasOpenChecks && UserSessionShouldBeClosedDuringEndOfDay(openSession, endOfDayProcessTime))
                        {
                            CloseSession(openSession.SessionId, true, false);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Picks the business date in this order: with manual open/close enabled, the current
        /// business date is used. Otherwise it is taken from the master check's close time, then
        /// from its pickup time, and finally it falls back to the current business date.
        /// </summary>
        public LocalDate GetBusinessDate(UserSession userSession)
        {
            if (ServerSystemSetting.IsAllowManualOpenCloseEnabled)
            {
                return ApplicationSettings.GetCurrentBusinessDate();
            }

            if (userSession.MasterCheck.CloseDateTime.HasValue)
            {
                return
                    ApplicationSettings
                    .GetConfiguredBusinessDate(userSession.MasterCheck.CloseDateTime.Value);
            }

            if (userSession.MasterCheck.PickupTime.HasValue)
            {
                return
                    ApplicationSettings
                    .GetConfiguredBusinessDate(userSession.MasterCheck.PickupTime.Value);
            }
            return ApplicationSettings.GetCurrentBusinessDate();
        }

        /// <summary>
        /// The comparison is strict, so a paid-out stamped exactly at the start of the day belongs
        /// to the new day.
        /// </summary>
        public List<PaidOut> GetPaidOutsPriorToBusinessDayStartTime(DateTime currentBusinessDayStartDateTime)
        {
            return GetPaidOuts().Where(o => o.TransactionTimestamp < currentBusinessDayStartDateTime).ToList();
        }

        /// <summary>
        /// A closed master check qualifies when it closed before endOfDayProcessTime. An unclosed
        /// one qualifies when the session was created before that time. For example, a session
        /// closed after the cutoff returns false even if it was created earlier.
        /// </summary>
        private bool UserSessionShouldBeClosedDuringEndOfDay(UserSession userSession, DateTime endOfDayProcessTime)
        {
           if(userSession.MasterCheck.CloseDateTime.HasValue)
           {
               if (userSession.MasterCheck.CloseDateTime.Value < endOfDayProcessTime)
               {
                   return true;
               }
           }

           if (!userSession.MasterCheck.CloseDateTime.HasValue && userSession.CreatedDate < endOfDayProcessTime)
           {
               return true;
           }

           return false;
        }

        /// <summary>
        /// Clears all archived sessions and then persists the emptied state with a snapshot.
        /// </summary>
        public void ClearArchiveSessions()
        {
            ObjectStore.ClearArchiveSessions();
            SnapshotSession();
        }

        /// <summary>
        /// Clears only the listed archived sessions, and also the pre-orders when asked. The
        /// snapshot variant it uses differs from the one in the parameterless overload.
        /// </summary>
        public void ClearArchiveSessions(ICollection userSessionIds, bool clearPreOrders = false)
        {
            ObjectStore.ClearArchiveSessions(userSessionIds);
            if (clearPreOrders)
            {
                ObjectStore.ClearPreOrders();
            }
            SnapshotSession(true);
        }

        /// <summary>
        /// Removes the session's listeners before the session itself, under _keySessionManager. It
        /// returns true whether or not anything was found.
        /// </summary>
        public bool DeleteUserSession(Guid sessionId, bool quiet)
        {
            lock (_keySessionManager)
            {
                Listeners.Remove(sessionId, quiet);
                ObjectStore.Remove(sessionId, quiet);
            }

            return true;
        }

        /// <summary>
        /// Applies the end-of-day rule to all sessions, including archived ones.
        /// </summary>
        public List<UserSession> GetAllSessionsThatShouldBeClosedDuringEndOfDay(DateTime endOfDayProcessTime)
        {
            return GetAllSessions().Where(userSession => UserSessionShouldBeClosedDuringEndOfDay(userSession, endOfDayProcessTime)).ToList();

        }
        public List<UserSession> GetAllSessions()
        {
            return ObjectStore.GetUserSessions(true, true);
        }

        public List<UserSession> GetAllSessions(bool includeArchive)
        {
            return ObjectStore.GetUserSessions(includeArchive, true);
        }


        /// <summary>
        /// Passes all four filters straight through to ObjectStore.
        /// </summary>
        public List<UserSession> GetUserSessions(bool includeArchive,
                                                                bool includeParkedSessions,
                                                                bool includeTrainingSessions,
                                                                bool includeActiveSessions = true)
        {
            return ObjectStore.GetUserSessions(includeArchive, includeParkedSessions, includeTrainingSessions, includeActiveSessions);
        }

        /// <summary>
        /// Returns null when the id is unknown or the stored object is not a UserSession.
        /// </summary>
        public UserSession GetUserSession(Guid sessionId)
        {
            return ObjectStore[sessionId] as UserSession;
        }

        /// <summary>
        /// Scans all sessions including the archive, rather than using the direct keyed lookup that
        /// GetUserSession uses.
        /// </summary>
        public UserSession GetUserSessionFromToday(Guid sessionId)
        {
            return GetAllSessions(true).FirstOrDefault(o => o.SessionId == sessionId);


        }

        /// <summary>
        /// Starts from the cached sessions for that date. When the date is the current business
        /// date, it also appends every session held in ObjectStore, including archived ones.
        /// </summary>
        public List<UserSession> GetUserSessionsforBusinessDate(DateTime businessDate)
        {
            var userSessions = _cacheManager.GetSessionsByBusinessDate(businessDate);
            if (ApplicationSettings.GetCurrentBusinessDateAsDateTimeLocalPleaseDoNotUseThis().Date == businessDate.Date)
            {
                userSessions.AddRange(GetAllSessions().ToArray());
            }
            // TrimExcess only shrinks the list's spare capacity and does not change its contents.
            userSessions.TrimExcess();
            return userSessions;
        }

        /// <summary>
        /// Turns the LocalDate into local midnight so the DateTime overload's date comparison and
        /// cache lookup apply.
        /// </summary>
        public List<UserSession> GetUserSessionsforBusinessDate(LocalDate businessDate)
        {
            return GetUserSessionsforBusinessDate(businessDate.AtMidnight().ToDateTimeLocal());
        }

        /// <summary>
        /// A device may map to several sessions, and all of them are logged. Only the first is
        /// returned, and it returns null when there is none or the first id is empty.
        /// </summary>
        public UserSession GetUserSessionByDeviceId(Guid deviceId)
        {
            Log.InfoFormat("Session Manager:  GetUserSessionByDeviceId {0}", deviceId);
            var sessionIds = Listeners.GetSessionIds(deviceId);

            foreach (var id in sessionIds)
            {
                Log.DebugFormat("Session ID {0} For Device ID {1}", id, deviceId );
            }

            if (sessionIds.Count == 0 || sessionIds[0].IsEmpty())
            {
                Log.InfoFormat("Session Manager:  GetUserSessionByDeviceId did not find a session for deviceId {0}", deviceId);
                return null;
            }
            return ObjectStore[sessionIds[0]] as UserSession;
        }
    }
}
