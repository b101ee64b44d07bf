/*
 * Reacts to order, check, listener and device changes, and provides card-on-file and check
 * operations on user sessions. Each change handler snapshots the session unless the event
 * suppresses it. The order and check handlers then recompute tax, refresh the modified timestamp,
 * and publish one message to the order-changed topic and a second one to the customer-display
 * topic. Mutating methods look the session up by id and throw a session-locked fault when the
 * device may not edit it. After changing the session they either snapshot it directly or call
 * OnCheckChanged, so the tax, timestamp and publishing steps follow. Query methods merge open
 * sessions from ObjectStore with parked sessions, or return a session's check list looked up by
 * session, device or location.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;
using System.Web;
using MELVAVEL.DTOAdapter.CALSAVOModels;
using Renrotec.CacheManagement;
using Renrotec.Common.Events;
using Renrotec.Common.Exceptions;
using Renrotec.Common.Exceptions.Resources;
using Renrotec.Common.Messages;
using Renrotec.Common.Session;
using Renrotec.Common.Topic;
using Renrotec.Common.Utilities;
using Renrotec.Common.Utils;
using Renrotec.Common.WCF;
using Renrotec.DAL.DTO;
using Renrotec.DAL.DTO.DataCards.CreditCards;
using Renrotec.DAL.DTO.OrderItems;
using Renrotec.DAL.DTO.Payments;
using Renrotec.DAL.DTO.Roles;
using Renrotec.FileUpdateQueue;
using Renrotec.TaxEngine.Management;
using Renrotec.TransactionManagement;
using log4net;
using NodaTime;
using Newtonsoft.Json;
using CyvoFen.OrderEntry.CalculationEngine;

namespace Renrotec.SessionManagement
{
    public partial class SessionManager : ISessionManager
    {
        /// <summary>
        /// Handles the Order Changed Event
        /// </summary>
        /// <param name="sender">Sender</param>
        /// <param name="e">Event Arguements</param>
        private void OnOrderChanged(object sender, OrderChangedEventArgs e)
        {
            // The banner lines only frame the event summary in the debug log and have no effect on
            // the handling that follows.
            Log.Debug("***************************************************************************");
            Log.Debug("***************************************************************************");
            Log.DebugFormat("OnOrderChanged Event:  SessionId = {0}; ActionPerformed = {1}; Items = {2}", e.SessionId, e.ActionPerformed, e.OrderItemIds);
            Log.Debug("***************************************************************************");
            Log.Debug("***************************************************************************");

            // A suppressed snapshot skips only this step; the tax update, timestamp update and
            // both publishes still run. The tax update here also receives the destination's
            // BroadcastLocalMessages flag, which OnCheckChanged does not pass.
            if(!e.SuppressSnapshot)
            {
                SnapshotSession();
            }
            else
            {
                Log.Debug("OnOrderChanged Snapshot Suppressed");
            }

            // Calculate Taxes
            UpdateTaxForSession(e.SessionId, e.DeviceId, e.Destination.BroadcastLocalMessages);

            // Update the session modified timestamp
            UpdateSessionModifiedTimestamp(e.SessionId, e.DeviceId);

            // create the message
            RenrotecMessage message = CreateOrderChangedMessage(e);

            // send the message
            PublishMessage(RenrotecTopic.CommonOrderChangedTopic, message);

            // Special Case, also publish to user display
            message = CreateOrderChangedMessageForCustomerDisplay(e);
            // The same event is published twice. The order-changed topic gets
            // CreateOrderChangedMessage's output, and the user-display topic gets a separate
            // message built for the customer display from the same event args.
            PublishMessage(RenrotecTopic.CommonUserDisplayChangedTopic, message);
        }

        /// <summary>
        /// On Check Changed
        /// </summary>
        /// <param name="sender">Sender</param>
        /// <param name="e">Event Arguements</param>
        private void OnCheckChanged(object sender, CheckChangedEventArgs e)
        {
            Log.Debug("***************************************************************************");
            Log.Debug("***************************************************************************");
            Log.DebugFormat("OnCheckChanged Event:  SessionId = {0}; ActionPerformed = {1}; Items = {2}", e.SessionId, e.ActionPerformed, e.OrderItemIds);
            Log.Debug("***************************************************************************");
            Log.Debug("***************************************************************************");

            // Follows the same sequence as OnOrderChanged: snapshot unless suppressed, then tax
            // update, timestamp update and publishing. Both AddCheck overloads, DeleteCheck and
            // AddGratuityToCheck call this handler directly with a null sender, so they depend on
            // these steps after they change a check.
            if(!e.SuppressSnapshot)
            {
                SnapshotSession();
            }
            else
            {
                Log.Debug("OnOrderChanged Snapshot Suppressed");
            }
            
            // Calculate Taxes
            UpdateTaxForSession(e.SessionId, e.DeviceId);

            // Update the session modified timestamp
            UpdateSessionModifiedTimestamp(e.SessionId, e.DeviceId);

            // Create the Renrotec Message
            RenrotecMessage message = CreateCheckChangedMessage(e);
            // The payload is written to the debug log before publishing, which makes the full
            // check-changed message visible when tracing.
            Log.Debug(message.Payload);

            // Publish the message
            PublishMessage(RenrotecTopic.CommonOrderChangedTopic, message);

            // Special Case, also publish to user display
            message = CreateCheckChangedMessageForCustomerDisplay(e);
            // After this assignment, message refers to the customer-display message, so the
            // SessionId recorded below is read from that message rather than the order-changed
            // one.
            PublishMessage(RenrotecTopic.CommonUserDisplayChangedTopic, message);

            // special handling
            if(CacheManager.Instance.DataTrigger != null && CacheManager.Instance.DataTrigger.OnCheckChanged)
            {
                // The session id is recorded only when the cached DataTrigger exists and has
                // OnCheckChanged set. A null DataTrigger skips this step without error because of
                // the short-circuit test.
                SessionDictionary.AddSessionId(message.SessionId);
            }
        }

        /// <summary>
        /// On Listeners Changed
        /// </summary>
        /// <param name="sender">Sender</param>
        /// <param name="e">Event Arguements</param>
        private void OnListenersChanged(object sender, ListenersChangedEventArgs e)
        {
            // Listener changes only log and snapshot; no tax update, timestamp change or message
            // follows.
            Log.InfoFormat("OnListenersChanged Event:  SessionId = {0}; ListenerCount = {1}", e.SessionId, e.TotalCount);

            if(!e.SuppressSnapshot)
            {
                SnapshotSession();
            }
            else
            {
                Log.Debug("OnListenersChanged Snapshot Suppressed");
            }
        }

        /// <summary>
        /// Handler for Device Changed Event
        /// </summary>
        /// <param name="sender">Sender</param>
        /// <param name="e">Event Arguements</param>
        private void OnDevicesChanged(object sender, DeviceLocationChangedEventArgs e)
        {
            // Device location changes snapshot the session unless suppressed and then publish one
            // message to the print topic. No tax or timestamp update is made here.
            Log.InfoFormat("OnDevicesChanged Event:  DeviceId = {0}; LocationId = {1}; EventType = {2}", e.DeviceId, e.LocationId, e.ActionPerformed);
            
            if(!e.SuppressSnapshot)
            {
                SnapshotSession();
            }
            else
            {
                Log.Debug("OnDevicesChanged Snapshot Suppressed");
            }

            // create message
            RenrotecMessage message = CreateDeviceLocationChangedMessage(e);
            PublishMessage(RenrotecTopic.CommonPrintTopic, message);
        }        

        /// <summary>
        /// Stores a copy of the given card as the session's card on file and saves the session. It
        /// returns false when the session id is unknown and throws a session-locked fault when the
        /// device may not edit the session. Otherwise it returns true.
        /// </summary>
        public bool SaveCreditCard(Guid sessionId, Guid deviceId, CreditCardFile creditCard)
        {
            bool result = false;

            // get the session
            UserSession session = GetUserSession(sessionId);
            if (session != null)
            {
                // validate current device has access to edit the session
                if (!IsSessionEditable(deviceId, sessionId))
                {
                    // Throw a fault exception with a RenrotecSessionLockedException
                    throw new FaultException<RenrotecSessionLockedException>(new RenrotecSessionLockedException(string.Format(CommonResource.session_invalid_device_permissions, deviceId)), CommonResource.faultreason_SessionLocked);
                }
                // set the card on file. NOTE: A copy of the dto is used so it can be detached from the underlying store
                // detach is required for serialization to take place
                session.SaveCardOnFile(creditCard.Copy());
                // Save the session
                SnapshotSession();

                result = true;
            }
            return result;
        }

        /// <summary>
        /// Removes the session's card on file only when its CreditCardFileId matches the given
        /// card's. An unknown session or a non-matching id returns false without snapshotting. A
        /// device that may not edit the session gets a session-locked fault.
        /// </summary>
        public bool DeleteCreditCard(Guid sessionId, Guid deviceId, CreditCardFile creditCard)
        {
            bool result = false;

            // get the session
            UserSession session = GetUserSession(sessionId);
            if (session != null)
            {
                // validate current device has access to edit the session
                if (!IsSessionEditable(deviceId, sessionId))
                {
                    // Throw a fault exception with a RenrotecSessionLockedException
                    throw new FaultException<RenrotecSessionLockedException>(new RenrotecSessionLockedException(string.Format(CommonResource.session_invalid_device_permissions, deviceId)), CommonResource.faultreason_SessionLocked);
                }

                if(creditCard.CreditCardFileId == session.CardOnFile.CreditCardFileId)
                {
                    session.RemoveCardOnFile();
                    // Save the session
                    SnapshotSession();
                    result = true;
                }                
            }
            return result;
        }

        /// <summary>
        /// Adds a caller-built check to the session. It first checks edit rights. For a check with
        /// a parent, it verifies that the parent exists and is not a sales check. It then fills
        /// parent-session, location, server and memo values from the session before handing the
        /// check to the session. Returns the session's AddCheck result, or false when the session
        /// id is unknown.
        /// </summary>
        public bool AddCheck(Guid sessionId, Guid deviceId, Check check)
        {
            bool result = false;

            // get the session
            UserSession session = GetUserSession(sessionId);
            if (session != null)
            {
                // validate current device has access to edit the session
                if (!IsSessionEditable(deviceId, sessionId))
                {
                    Log.ErrorFormat("Cannot add check, session locked. sessionId={0}, deviceId={1}",
                        session.SessionId,
                        deviceId);

                    // Throw a fault exception with a RenrotecSessionLockedException
                    throw new FaultException<RenrotecSessionLockedException>(new RenrotecSessionLockedException(string.Format(CommonResource.session_invalid_device_permissions, deviceId)), CommonResource.faultreason_SessionLocked);
                }
                // A null ParentCheckId and Guid.Empty both mean the check has no parent. The
                // parent is looked up first among the session's reference checks, then among its
                // regular checks.
                if (check.ParentCheckId != null && check.ParentCheckId != Guid.Empty)
                {
                    var parentCheck = session.GetReferenceCheckById(check.ParentCheckId.Value) ??
                                      session.GetCheckById(check.ParentCheckId.Value);

                    if (parentCheck == null)
                    {
                        throw new FaultException<RenrotecInvalidCheckException>(
                            new RenrotecInvalidCheckException(string.Format(CommonResource.check_not_found, deviceId)),
                            CommonResource.faultreason_InvalidCheck);
                    }
                    // A sales check cannot be the parent of another check; any other transaction
                    // type found by the lookup is accepted.
                    if (parentCheck.TransactionType == CheckTransactionType.Sales)
                    {
                        throw new FaultException<RenrotecInvalidCheckException>(
                            new RenrotecInvalidCheckException(string.Format(CommonResource.check_parent_type_not_valid, deviceId)),
                            CommonResource.faultreason_InvalidCheck);
                    }
                }

                // Only a check without a parent is tied directly to this session through
                // ParentUserSessionId. A child check keeps whatever value it arrived with.
                if (check.ParentCheckId == null || check.ParentCheckId == Guid.Empty)
                {
                    check.ParentUserSessionId = session.SessionId;
                }

                // Both location ids default to the session's location only when they are
                // Guid.Empty, so a location supplied by the caller is preserved.
                if (check.SourceLocationId == Guid.Empty)
                {
                    check.SourceLocationId = session.LocationId;
                }

                if (check.CreatedFromLocationId == Guid.Empty)
                {
                    check.CreatedFromLocationId = session.LocationId;
                }

                // ServerId and Memo are always overwritten with the session's owner and memo,
                // whatever the caller set on the check.
                check.ServerId = session.OwnerId;
                check.Memo = session.Memo;
                Log.DebugFormat("set check.ServerId = {0} for check : {1}", check.ServerId,
                    check.CheckNumber == null ? "null" : check.CheckNumber.ToString());

                // Add check to the parent session
                result = session.AddCheck(deviceId, check);

                // The notification needs three things: a successful add, a non-reference check,
                // and a session that is not location-shared-controlled. If any of them is missing,
                // this method itself triggers no snapshot, tax update or publishing.
                if (result && check.TransactionType != CheckTransactionType.Reference //Reference checks go through 'OnCheckChanged' anyway on confirmation
                    && session.SessionHandling != UserSessionHandling.LocationSharedControlled) //ControllerManager should send QueueCheck messages when Split is locationally controlled.  But never due to EditingCheck session change.
                {
                    // The event carries the new check's id and the QueueCheck type. The null
                    // sender is fine because OnCheckChanged never reads it.
                    OnCheckChanged(null, new CheckChangedEventArgs(session, deviceId, CheckChangedEventType.QueueCheck) { CheckId = check.CheckId });
                }
            }
            return result;
        }

        /// <summary>
        /// Creates a new check by id with the given order type and transaction type, numbering it
        /// as described below. Unlike the other overload, it does not test the session's handling
        /// mode before raising the change notification.
        /// </summary>
        public bool AddCheck(Guid sessionId, Guid deviceId, Guid checkId, OrderType orderType, CheckTransactionType checkTransType)
        {
            bool result = false;

            // get the session
            UserSession session = GetUserSession(sessionId);
            if (session != null)
            {
                // validate current device has access to edit the session
                if (!IsSessionEditable(deviceId, sessionId))
                {
                    Log.ErrorFormat("Cannot add check, session locked. sessionId={0}, deviceId={1}",
                        session.SessionId,
                        deviceId);

                    // Throw a fault exception with a RenrotecSessionLockedException
                    throw new FaultException<RenrotecSessionLockedException>(new RenrotecSessionLockedException(string.Format(CommonResource.session_invalid_device_permissions, deviceId)), CommonResource.faultreason_SessionLocked);
                }

                // When CheckCreatedCount is 0 and the master check has a number, that number is
                // reused; otherwise the transaction manager generates a new one. Example: with a
                // count of 0 and master number 42, the new check is 42; with a count of 1,
                // GenerateTransactionNumber supplies the number.
                int checkNumber = session.CheckCreatedCount == 0 && session.MasterCheck.CheckNumber != null ? session.MasterCheck.CheckNumber.Value : _transactionManager.GenerateTransactionNumber();

                // Add check with specified orderType to the parent session
                result = session.AddCheck(deviceId, checkId, checkNumber, orderType, checkTransType);
                // OnCheckChanged runs only when the session accepted the check and the transaction
                // type is not Reference. Otherwise nothing is snapshotted or published here.
                if (result && checkTransType != CheckTransactionType.Reference) //Reference checks go through 'OnCheckChanged' anyway on confirmation
                {
                    OnCheckChanged(null, new CheckChangedEventArgs(session, deviceId, CheckChangedEventType.QueueCheck) { CheckId = checkId });
                }
            }
            return result;
        }

        /// <summary>
        /// Generate the pay URL with expiration tick values and set to check.NSPayLink
        /// </summary>
        /// <param name="check"></param>
        public void UpdateNSPayLink(Check check)
        {
            var siteId = ApplicationSettings.SiteServerId;
            // The template is HTML-decoded first, so entity-encoded angle brackets in the stored
            // setting become the literal placeholders replaced below; for example,
            // &lt;CheckGuid&gt; becomes <CheckGuid>.
            var url = HttpUtility.HtmlDecode(ServerSystemSetting.QRCodeDataParameters);

            // With no template configured, the method returns early and leaves NSPayLink
            // unchanged.
            if (string.IsNullOrEmpty(url))
            {
                return;
            }
         
            int siteNumber;
            string tick;

            // The expiration value is the tick count of the local time one year ahead, written as
            // a decimal string.
            tick = DateTime.Now.AddYears(1).Ticks.ToString();
            // The site number comes from the cached site whose SiteId equals SiteServerId; if no
            // site matches, 0 is used.
            siteNumber = _cacheManager.CALSAVOJson.CacheData.Sites.FirstOrDefault(s => s.SiteId == siteId)?.Number ?? 0;

            // Placeholders are replaced by plain string substitution, so any placeholder absent
            // from the template is simply skipped. Guids are written in their default hyphenated
            // form.
            url = url.Replace("<SiteGuid>", siteId.ToString())
                              .Replace("<CheckGuid>", check.CheckId.ToString())
                              .Replace("<ExpirationTick>", tick)
                              .Replace("<AccountGuid>", DataServiceSettings.AccountId.ToString())
                              .Replace("<SiteNumber>", siteNumber.ToString());

            // The business-date and open-time placeholders are replaced only when the check has
            // those values; otherwise the placeholder text stays in the URL. The date is written
            // as year-month-day, and the open time as local date and time to the second, with no
            // offset.
            var businessDate = check.BusinessDate;
            if (businessDate != null)
                url = url.Replace("<BusinessDate>", businessDate.Value.ToString("yyyy-MM-dd"));

            var openTime = check.OpenDateTime;
            if (openTime != null)
                url = url.Replace("<CheckOpenDateTime>", openTime.Value.ToString("yyyy-MM-ddTHH:mm:ss"));

            // CheckTotal is always written as 0, and a check without a number also gets 0 for
            // CheckNumber.
            url = url.Replace("<CheckTotal>", "0")
                             .Replace("<CheckNumber>", (check.CheckNumber?.ToString()) ?? "0"); 

            // When shortening is enabled, the URL is replaced by the TinyUrlHelper result. Reading
            // Result blocks until that task completes.
            if (ServerSystemSetting.ShortenQRCodeDataParametersUrl)
            {
               url = TinyUrlHelper.GetTinyUrl(url).Result;    
            }
            // The link is only stored on the check; this method returns nothing and does not
            // snapshot the session.
            check.NSPayLink = url;
        }

        /// <summary>
        /// Removes an empty check from the session. It returns false for an unknown session or
        /// check id and throws a session-locked fault when the device may not edit. It throws an
        /// invalid-operation fault when the check still holds order items.
        /// </summary>
        public bool DeleteCheck(Guid sessionId, Guid deviceId, Guid checkId)
        {
            bool result = false;

            // get the session
            UserSession session = GetUserSession(sessionId);
            if (session != null)
            {
                // validate current device has access to edit the session
                if (!IsSessionEditable(deviceId, sessionId))
                {
                    Log.ErrorFormat("Cannot add check, session locked. sessionId={0}, deviceId={1}",
                        session.SessionId,
                        deviceId);

                    // Throw a fault exception with a RenrotecSessionLockedException
                    throw new FaultException<RenrotecSessionLockedException>(new RenrotecSessionLockedException(string.Format(CommonResource.session_invalid_device_permissions, deviceId)), CommonResource.faultreason_SessionLocked);
                }
                var check = session.GetCheckById(checkId);
                if (check != null)
                {
                    // Remove the check from the substructure dictionary
                    if (check.GetOrderItemList().Any())
                    {
                        Log.ErrorFormat("Check operation not allowed. Check #{0} contains order items.", check.CheckNumber);

                        throw new FaultException<RenrotecInvalidCheckOperationException>(
                            new RenrotecInvalidCheckOperationException(CommonResource.check_contains_order_items),
                            CommonResource.faultReason_InvalidCheckStateForDeleteOperation);
                    }
                    // OnCheckChanged runs with the DeleteCheck type only when RemoveCheck reports
                    // success, so a failed removal triggers no snapshot or publish.
                    result = session.RemoveCheck(deviceId, checkId);
                    if (result)
                    {
                        OnCheckChanged(null, new CheckChangedEventArgs(session, deviceId, CheckChangedEventType.DeleteCheck) { CheckId = checkId });
                    }
                }
            }
            return result;
        }

        public IEnumerable<UserSession> GetOpenUserSessions(bool includeTraining = false)
        {
            // Only includeTraining is chosen by the caller; the other three arguments to
            // ObjectStore.GetUserSessions are fixed. includeTraining defaults to false.
            return ObjectStore.GetUserSessions(false, true, includeTraining, true);
        }

        public IEnumerable<UserSession> GetActiveUserSessionsByOwnerIdOrTeamNumbers(Guid userId, List<int> teamNumbers)
        {
            // A session matches when the user is one of its owners or its TeamNumber is in the
            // list. teamNumbers is read for every session the user does not own, so callers pass
            // an empty list to match by owner only.
            var openSessions = from o in ObjectStore.GetOpenUserSessions() where o.Owners.Contains(userId) || teamNumbers.Contains(o.TeamNumber) select o;
            var parkedSessions = from o in GetParkedSessions() where o.Owners.Contains(userId) || teamNumbers.Contains(o.TeamNumber) select o;
            // Open sessions come first in the result, followed by parked ones, concatenated as
            // they are returned.
            var sessions = new List<UserSession>();
            sessions.AddRange(openSessions);
            sessions.AddRange(parkedSessions);
            return sessions;
        }

        public IEnumerable<UserSession> GetActiveUserSessions()
        {
            // Returns every open session followed by every parked session, with no filtering.
            var openSessions = ObjectStore.GetOpenUserSessions();
            var parkedSessions = GetParkedSessions();
            var sessions = new List<UserSession>();
            sessions.AddRange(openSessions);
            sessions.AddRange(parkedSessions);
            return sessions;
        }

        public IEnumerable<User> GetUsersWithActiveSessions()
        {
            var openSessions = ObjectStore.GetOpenUserSessions();
            var parkedSessions = GetParkedSessions();
            var sessions = new List<UserSession>();
            sessions.AddRange(openSessions);
            sessions.AddRange(parkedSessions);
            // Owner ids from all active sessions are flattened and made distinct. Users are then
            // picked from the cached user list, so an owner id missing from the cache yields no
            // user.
            var userIds = sessions.SelectMany(us => us.Owners).ToList().Distinct();

            // The result is a deferred query over the cache and is evaluated only when the caller
            // enumerates it.
            return _cacheManager.Users.Where(u => userIds.Contains(u.UserId));
        }

        public IEnumerable<UserSession> GetActiveUserSessionsByAssignedId(Guid userId)
        {
            // Matches on AssignedUsers rather than Owners, and merges open then parked sessions
            // like the other active-session queries.
            var openSessions = from o in ObjectStore.GetOpenUserSessions() where o.AssignedUsers.Contains(userId) select o;
            var parkedSessions = from o in GetParkedSessions() where o.AssignedUsers.Contains(userId) select o;
            var sessions = new List<UserSession>();
            sessions.AddRange(openSessions);
            sessions.AddRange(parkedSessions);
            return sessions;
        }

        public Check GetMasterCheck(Guid sessionId)
        {
            // get the session
            UserSession session = GetUserSession(sessionId);
            // An unknown session id yields null rather than a fault.
            if (session != null)
            {
                // return master check
                return session.MasterCheck;
            }
            return null;
        }

        public Check GetCheckById(Guid sessionId, Guid checkId)
        {
            Check result = null;

            // get the session
            UserSession session = GetUserSession(sessionId);
            // Null is returned both for an unknown session id and for a check id the session does
            // not hold.
            if (session != null)
            {
                // return the requested check
                result = session.GetCheckById(checkId);
            }
            return result;
        }

        /// <summary>
        /// Returns a list of checks for the user session.
        /// </summary>
        /// <param name="deviceId">The id of the device that made the request.</param>
        /// <returns>A collection of checks.</returns>
        public IList<Check> GetChecksByDeviceId(Guid deviceId)
        {
            UserSession session = GetUserSessionByDeviceId(deviceId);

            // Returns null when no session is associated with the device.
            if (session != null)
            {
                return session.Checks;
            }

            return null;
        }

        /// <summary>
        /// Returns a list of checks for the user session.
        /// </summary>
        /// <param name="sessionId">The id of the session that made the request.</param>
        /// <returns>A collection of checks.</returns>
        public IList<Check> GetChecksBySessionId(Guid sessionId)
        {
            IList<Check> result = null;
            UserSession session = GetUserSession(sessionId);

            // Null is returned both when the session is unknown and when it exists but its Checks
            // is null.
            if (session != null && session.Checks != null)
            {
                result = session.Checks;
            }

            return result;
        }

        /// <summary>
        /// Returns a list of checks for the user session.
        /// </summary>
        /// <param name="locationId">The id of the location that made the request.</param>
        /// <returns>A collection of checks.</returns>
        public IList<Check> GetChecksByLocationId(Guid locationId)
        {
            UserSession session = GetUserSessionByLocationId(locationId);

            // Returns null when no session is associated with the location.
            if (session != null)
            {
                return session.Checks;
            }

            return null;
        }

        /// <summary>
        /// Adds refund order items to a check through ObjectStore after confirming that the device
        /// may edit the session. The returned list holds the items ObjectStore reports as added,
        /// and may be empty. Every exception, including the faults thrown here, is logged and
        /// rethrown.
        /// </summary>
        public IEnumerable<OrderItem> AddRefundItemsToCheck(Guid sessionId, Guid deviceId, Guid checkId, List<OrderItem> items)
        {
            var orderItemList = new List<OrderItem>();

            try
            {
                // When IsValidEditableSession returns false, a session-locked fault is thrown.
                // When it passes but the session lookup returns null, an empty list is returned
                // and nothing is added.
                if (IsValidEditableSession(deviceId, sessionId))
                {
                    // get the session
                    var session = GetUserSession(sessionId);
                    if (session != null)
                    {
                        // The items are added before the check is looked up. An unknown checkId
                        // therefore throws the invalid-check fault only after ObjectStore has
                        // already been called.
                        var addedRefundItems = ObjectStore.AddCheckRefundOrderItems(sessionId, checkId, items);
                        if (addedRefundItems.Count > 0)
                        {
                            orderItemList.AddRange(addedRefundItems);
                        }

                        var checkToUpdate = session.GetCheckById(checkId);
                        if (checkToUpdate != null)
                        {
                            // A check without ParentUserSessionId is tied to this session, as
                            // AddCheck does for checks without a parent.
                            if (checkToUpdate.ParentUserSessionId == null || checkToUpdate.ParentUserSessionId == Guid.Empty)
                            {
                                checkToUpdate.ParentUserSessionId = session.SessionId;
                            }
                        }
                        else
                        {
                            throw new FaultException<RenrotecInvalidCheckException>(
                                new RenrotecInvalidCheckException(string.Format(CommonResource.check_not_found, checkId)),
                                CommonResource.faultreason_InvalidCheck);
                        }
                    }
                }
                else
                {
                    // Throw a fault exception with a RenrotecSessionLockedException
                    throw new FaultException<RenrotecSessionLockedException>(
                        new RenrotecSessionLockedException(string.Format(CommonResource.session_invalid_device_permissions, deviceId)),
                        CommonResource.faultreason_SessionLocked);
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex);
                // A bare rethrow keeps the original exception object and stack trace, so callers
                // still receive the specific FaultException types.
                throw;
            }

            return orderItemList;
        }

        /// <summary>
        /// Adds and applies a check gratuity to a check specified in a session.
        /// </summary>
        /// <param name="session">Session instance containing the id of the check that the gratuity is applied to</param>
        /// <param name="check">The check that the gratuity is being applied to</param>
        /// <param name="deviceId">The id of the device that made the request.</param>        
        /// <param name="gratuity">The gratuity to be applied</param>
        /// <param name="supressSocket">Whether to suppress the check changed notification</param>        
        public void AddGratuityToCheck(UserSession session, Check check, Guid deviceId, CheckGratuity gratuity, bool supressSocket)
        {
            Log.DebugFormat("AddGratuityToCheck called session={0}, check={1}, device={2}, checkGratuityId={3}, applyamount={4}", session.SessionId, check.CheckId, deviceId, gratuity.CheckGratuityId, gratuity.ApplyAmount);

            // The server site device is exempt from the edit-lock check; every other device must
            // be allowed to edit the session.
            if (deviceId != ApplicationSettings.ServerSiteDeviceId && !IsSessionEditable(deviceId, session.SessionId))
            {
                throw RenrotecExceptionWrapper.Throw<RenrotecSessionLockedException>(
                    new RenrotecSessionLockedException(CommonResource.faultreason_SessionLocked));
            }

            if (check == null)
            {
                throw RenrotecExceptionWrapper.Throw<RenrotecInvalidCheckException>(
                    new RenrotecInvalidCheckException(CommonResource.check_invalid_check));
            }

            // A missing or empty gratuity list on the master check is replaced with a new list
            // before the membership test below.
            if (session.MasterCheck.CheckGratuities.IsNullOrEmpty())
            {
                session.MasterCheck.CheckGratuities = new List<CheckGratuity>();
            }

            // add the gratuity to the master check if it's not already present.
            if (!session.MasterCheck.CheckGratuities.Any(cg => cg.CheckGratuityId == gratuity.CheckGratuityId))
            {
                // Gratuities added through this method are mirrored on the master check, with one
                // entry per CheckGratuityId.
                session.MasterCheck.CheckGratuities.Add(gratuity);
            }

            // Taxes, subtotal and notification are handled only the first time a gratuity id is
            // added to this check; a repeat call only logs. check.CheckGratuities is used as it
            // is, so it must already be a list here.
            if (!check.CheckGratuities.Any(cg => cg.CheckGratuityId == gratuity.CheckGratuityId))
            {
                check.CheckGratuities.Add(gratuity);

                // Eligible taxes are applied to the gratuity before UpdateSubtotal, so the
                // subtotal is recomputed with both the gratuity and its taxes on the check.
                _taxEngineManager.ApplyEligibleTaxes(gratuity, check, ApplicationSettings.SiteServerId);

                check.UpdateSubtotal();

                Log.DebugFormat("CheckGratuityId {0} added to check {1}", gratuity.CheckGratuityId, check.CheckId);
                
                var eventArgs = new CheckChangedEventArgs(session, deviceId, CheckChangedEventType.AddGratuity)
                {
                    CheckId = check.CheckId
                };

                // When supressSocket is true, the event args are built but OnCheckChanged is not
                // called. This method then makes no snapshot, tax update, timestamp update or
                // publish.
                if (!supressSocket)
                {
                    OnCheckChanged(null, eventArgs);
                }
            }
            else
            {
                Log.DebugFormat("CheckGratuityId {0} already exists in check {1}", gratuity.CheckGratuityId, check.CheckId);
            }
        }
    }
}
