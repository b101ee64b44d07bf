/*
 * Exposes WCF order operations that act on checks inside a user session: adding refund and deposit
 * items, renaming guests, changing the split method, submitting to the kitchen, parking and
 * unparking sessions, and building or listing combos and programs. Most operations validate the
 * session and device first. They then fetch the user session from RenrotecServices.SessionMgr and
 * the check inside it, and hand the real work to the order, session, combo, location or qualifier
 * managers held by the class. Bad input is reported as typed FaultExceptions, and several methods
 * log any exception and rethrow it. SubmitCheckBySessionId runs with a registered server device
 * instead of a client device: it can unpark a parked session, hold the location lock around the
 * kitchen submission, print a receipt and park the session again.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.ServiceModel;
using System.Threading.Tasks;
using Renrotec.CacheManagement;
using Renrotec.DAL;
using Renrotec.DAL.DTO;
using Renrotec.DAL.DTO.Configuration;
using Renrotec.DAL.DTO.OrderItems;
using Renrotec.DAL.DTO.Payments;
using Renrotec.OrderManagement;
using Renrotec.OrderManagement.Data;
using Renrotec.PrintEngine.PrintManagement;
using Renrotec.SessionManagement;
using Renrotec.Common.Exceptions;
using Renrotec.Common.Exceptions.Resources;
using Renrotec.Common.Session;
using Renrotec.Common.Utilities;
using Renrotec.Common.Utils;
using Renrotec.Common.WCF;
using Renrotec.WebServices.WCF;
using Renrotec.WebServices.Performance;
using log4net;
using Renrotec.WebServices.Data;
using Audit.WCF;
using CyvoFen.OrderEntry.ScannerManagement;
using MenuItemType = Renrotec.DAL.DTO.MenuItemType;
using SessionStore = Renrotec.OrderManagement.Data.SessionStore;

namespace Renrotec.WebServices
{
    /// <summary>
    /// Provides an implementation for <see cref="IOrderService"/>
    /// </summary>
    public partial class OrderService : IOrderService
    {
        /// <summary>
        /// Adds refund items to the check.
        /// </summary>
        /// <param name="sessionId"></param>
        /// <param name="deviceId"></param>
        /// <param name="checkId"></param>
        /// <param name="items"></param>
        /// <returns></returns>
        [AuditBehavior]
        public List<AddRefundItemsToCheckResponse> AddRefundItemsToCheck(Guid sessionId, Guid deviceId, Guid checkId, List<OrderItem> items, Guid? userId)
        {
            // items.Count is read here, before the try block, so a null items list throws at this
            // point and never reaches the catch below that logs errors.
            Log.DebugFormat("AddRefundItemToCheck called:  SessionId = {0}, DeviceID = {1}, CheckID = {2}, ItemCount = {3}", sessionId, deviceId, checkId, items.Count);

            // The list is created before the try, but it is returned only after processing
            // succeeds; any exception is rethrown, so a caller never gets a partly filled list.
            var response = new List<AddRefundItemsToCheckResponse>();
            try
            {
                // The session and device are validated before the check id, so an invalid session
                // faults before an empty check id is ever looked at.
                Validators.ValidateSessionAndDeviceWithThrowExceptionOption(sessionId, deviceId);
                // An empty check id raises an invalid-check fault whose message is formatted with
                // the device id, not the check id.
                if (ObjUtils.IsEmpty(checkId))
                {
                    throw new FaultException<RenrotecInvalidCheckException>(
                        new RenrotecInvalidCheckException(
                            string.Format(CommonResource.check_invalid_check, deviceId)),
                        CommonResource.faultreason_InvalidCheck);
                }

                // The order manager decides which items are actually added. The response is built
                // from the list it returns, so its count and ids may differ from the items passed
                // in.
                List<OrderItem> itemsToAdd = _orderManager.ProcessOrderItemRefunds(sessionId, deviceId, checkId, items);
                foreach (OrderItem oi in itemsToAdd)
                {
                    // Each response entry copies only the menu item id, the order item id, the
                    // taxable flag and the tax from the processed item.
                    response.Add(new AddRefundItemsToCheckResponse { MenuItemId = oi.MenuItemId, OrderItemId = oi.OrderItemId, IsTaxable = oi.IsTaxable, Tax = oi.Tax });
                }
            }
            catch (Exception ex)
            {
                // The error is logged and rethrown with a bare throw, which keeps the stack trace.
                // FaultExceptions raised above therefore reach the WCF client unchanged.
                Log.Error(ex);
                throw;
            }

            return response;
        }

        /// <summary>
        /// Adds a deposit item to the check.
        /// </summary>
        /// <param name="sessionId"></param>
        /// <param name="deviceId"></param>
        /// <param name="checkId"></param>
        /// <param name="userId"></param>
        /// <returns></returns>
        /// <exception cref="Exception"></exception>
        public bool AddDepositItemToCheck(Guid sessionId, Guid deviceId, Guid checkId, OrderItem item, Guid? userId)
        {
            Log.DebugFormat("AddDepositItemToCheck called:  SessionId = {0}, DeviceID = {1}, CheckID = {2}, OrderItemId = {3}", sessionId, deviceId, checkId, item.OrderItemId);

            var result = false;
            try
            {
                Validators.ValidateSessionAndDeviceWithThrowExceptionOption(sessionId, deviceId);
                if (ObjUtils.IsEmpty(checkId))
                {
                    throw new FaultException<RenrotecInvalidCheckException>(
                        new RenrotecInvalidCheckException(
                            string.Format(CommonResource.check_invalid_check, deviceId)),
                        CommonResource.faultreason_InvalidCheck);
                }

                // Only items typed DepositMenuItem are accepted. Any other type faults as an
                // invalid order item before the session is touched.
                if (item.MenuItemType != MenuItemType.DepositMenuItem) 
                {                       
                    throw new FaultException<RenrotecInvalidOrderItemsException>(new RenrotecInvalidOrderItemsException(CommonResource.orderitem_invalid_menuitemtype), CommonResource.faultreason_InvalidOrderItem);
                }

                // The single item is wrapped in a list because both AddOrderItems and
                // SubmitDepositOrder take lists.
                var items = new List<OrderItem>() { item };

                // The deposit order is submitted only when AddOrderItems reports true; result is
                // then set to true whenever no exception was thrown.
                if (RenrotecServices.SessionMgr.AddOrderItems(sessionId, deviceId, items))
                {
                    SubmitDepositOrder(sessionId, deviceId, checkId, userId, items);
                }
                result = true;
            }
            catch (Exception ex)
            {
                Log.Error(ex);
                throw;
            }

            return result;
        }


        /// <summary>
        /// Adds a deposit refund item to the check.
        /// </summary>
        /// <param name="sessionId"></param>
        /// <param name="deviceId"></param>
        /// <param name="checkId"></param>
        /// <param name="userId"></param>
        /// <returns></returns>
        /// <exception cref="Exception"></exception>
        public bool AddDepositRefundItemToCheck(Guid sessionId, Guid deviceId, Guid checkId, OrderItem item, Guid? userId)
        {
            Log.DebugFormat("AddDepositRefundItemToCheck called:  SessionId = {0}, DeviceID = {1}, CheckID = {2}, OrderItemId = {3}", sessionId, deviceId, checkId, item.OrderItemId);

            var result = false;
            try
            {
                Validators.ValidateSessionAndDeviceWithThrowExceptionOption(sessionId, deviceId);
                if (ObjUtils.IsEmpty(checkId)) 
                {
                    throw new FaultException<RenrotecInvalidCheckException>(
                        new RenrotecInvalidCheckException(
                            string.Format(CommonResource.check_invalid_check, deviceId)),
                        CommonResource.faultreason_InvalidCheck);
                }

                // This refund variant loads the check itself, unlike AddDepositItemToCheck,
                // because it has to confirm that the check exists and is a refund check before the
                // item is added.
                var check = RenrotecServices.SessionMgr.GetUserSession(sessionId).GetCheckById(checkId);
                if (check == null)
                {
                    throw new FaultException<RenrotecInvalidCheckException>(
                        new RenrotecInvalidCheckException(
                            string.Format(CommonResource.check_invalid_check, deviceId)),
                        CommonResource.faultreason_InvalidCheck);
                }
                // An empty id, a missing check and a non-refund check all raise the same
                // invalid-check fault with the same message, so the fault alone does not tell the
                // client which rule failed.
                if (check.TransactionType != CheckTransactionType.Refund)
                {
                    throw new FaultException<RenrotecInvalidCheckException>(
                        new RenrotecInvalidCheckException(
                            string.Format(CommonResource.check_invalid_check, deviceId)),
                        CommonResource.faultreason_InvalidCheck);
                }

                // The item type is checked only after every check rule has passed, and it must be
                // DepositRefundMenuItem.
                if (item.MenuItemType != MenuItemType.DepositRefundMenuItem)
                {                       
                    throw new FaultException<RenrotecInvalidOrderItemsException>(new RenrotecInvalidOrderItemsException(CommonResource.orderitem_invalid_menuitemtype), CommonResource.faultreason_InvalidOrderItem);
                }

                var items = new List<OrderItem>() { item };

                if (RenrotecServices.SessionMgr.AddOrderItems(sessionId, deviceId, items))
                {
                    SubmitDepositOrder(sessionId, deviceId, checkId, userId, items);
                }
                result = true;
            }
            catch (Exception ex)
            {
                Log.Error(ex);
                throw;
            }

            return result;
        }


        /// <summary>
        /// Updates the session guestIdentifier and phone number.
        /// </summary>
        /// <param name="sessionId"></param>
        /// <param name="deviceId"></param>
        /// <param name="identifier"></param>
        /// <param name="phoneNumber"></param>
        public void UpdateGuestIdentifier(Guid sessionId, Guid deviceId, string identifier, string phoneNumber)
        {
            Log.DebugFormat("UpdateGuestIdentifier called: DeviceId={0}, SessionId={1} identifier={2}", deviceId, sessionId, identifier);

            try
            {
                // The session is fetched once and passed to the validator. The identifier and
                // phone number are then written straight onto the session object, with no separate
                // update call.
                var userSession = RenrotecServices.SessionMgr.GetUserSession(sessionId);
                Validators.ValidateSessionAndDeviceWithThrowExceptionOption(userSession, deviceId);                
                if (userSession != null)
                {
                    userSession.GuestIdentifier = identifier;
                    userSession.GuestPhoneNumber = phoneNumber;
                }
                else
                {
                    // A null session raises an invalid-user-session fault whose message names the
                    // session id.
                    throw new FaultException<RenrotecInvalidUserSessionException>(
                        new RenrotecInvalidUserSessionException(
                            string.Format(CommonResource.user_session_not_found, sessionId)),
                        CommonResource.faultreason_InvalidUserSession);
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex);
                throw;
            }
        }

        /// <summary>
        /// Updates the guest name of a given check session.
        /// </summary>
        /// <param name="sessionId"></param>
        /// <param name="deviceId"></param>
        /// <param name="checkId"></param>
        /// <param name="guestName"></param>
        public bool UpdateCheckGuestName(Guid sessionId, Guid deviceId, Guid checkId, string guestName)
        {
            Log.DebugFormat("UpdateCheckGuestName called:  DeviceID = {0}, CheckID = {1}, New GuestName = {2}", deviceId, checkId, guestName);

            var result = false;
            try
            {
                var userSession = RenrotecServices.SessionMgr.GetUserSession(sessionId);
                Validators.ValidateSessionAndDeviceWithThrowExceptionOption(userSession, deviceId);
                if (ObjUtils.IsEmpty(checkId))
                {
                    throw new FaultException<RenrotecInvalidCheckException>(
                        new RenrotecInvalidCheckException(
                            string.Format(CommonResource.check_invalid_check, deviceId)),
                        CommonResource.faultreason_InvalidCheck);
                }
                // The check comes from the session that was already validated. A missing check
                // raises check_not_found formatted with the check id, while an empty id above uses
                // check_invalid_check formatted with the device id.
                var check = userSession.GetCheckById(checkId);
                if (check == null)
                {
                        throw new FaultException<RenrotecInvalidCheckException>(
                        new RenrotecInvalidCheckException(
                            string.Format(CommonResource.check_not_found, checkId)),
                        CommonResource.faultreason_InvalidCheck);

                }
                // The PrintAltName payment setting is read again on every call and stored on the
                // check, so the check's flag always matches the setting as it was at the last
                // rename.
                check.UseAltGuestName = PaymentSettings.GetPaymentSetting<bool>("PrintAltName");
                // The name is split only when alternate names are enabled and the text contains
                // "(" and has a ")" after its first character. Otherwise the whole string becomes
                // GuestName and any earlier alternate name is cleared.
                if (check.UseAltGuestName && guestName.IndexOf("(") > -1 && guestName.IndexOf(")") > 0)
                {
                    // Group 1 captures the text between the first "(" and the next ")". For "Patio
                    // (VIP)" the alternate name becomes "VIP".
                    string newAltGuestName = System.Text.RegularExpressions.Regex.Match(guestName, @"\(([^)]*)\)").Groups[1].Value;
                    int bracketIndexOpen = guestName.IndexOf("(");
                    int bracketIndexClosed = guestName.IndexOf(")");
                    // The main name joins, with one space, the trimmed text before the first "("
                    // and the trimmed text after the first ")". For "Patio (VIP)", "(" is at index
                    // 6 and ")" at index 10, so the parts are "Patio" and "" and the result is
                    // "Patio " with a trailing space.
                    string newGuestName = string.Format("{0} {1}", guestName.Substring(0, bracketIndexOpen).Trim(), guestName.Substring(bracketIndexClosed + 1).Trim());
                    check.GuestName = newGuestName;
                    check.GuestAltName = newAltGuestName;
                }
                else
                {
                    check.GuestName = guestName;
                    check.GuestAltName = string.Empty;
                }

                // The check object was changed in place above. UpdateCheck is then asked to store
                // it, and its boolean is what this method returns.
                result = userSession.UpdateCheck(check);
            }
            catch (Exception ex)
            {
                Log.Error(ex);
                throw;
            }

            return result;
        }

        /// <summary>
        /// Updates the Check Payment Split method 
        /// </summary>
        /// <param name="sessionId"></param>
        /// <param name="deviceId"></param>
        /// <param name="checkId"></param>
        /// <param name="splitType"></param>
        public bool UpdateSplitPaymentMethod(Guid sessionId, Guid deviceId, Guid checkId, PaymentSplitType splitType)
        {
            Log.DebugFormat("UpdateCheckPaymentSplitType called:  SessionId = {0}, DeviceID = {1}, CheckID = {2}, New SplitType = {3}", sessionId, deviceId, checkId, splitType);

            var result = false;
            try
            {
                var userSession = RenrotecServices.SessionMgr.GetUserSession(sessionId);
                Validators.ValidateSessionAndDeviceWithThrowExceptionOption(userSession, deviceId);
                if (ObjUtils.IsEmpty(checkId))
                {
                    throw new FaultException<RenrotecInvalidCheckException>(
                        new RenrotecInvalidCheckException(
                            string.Format(CommonResource.check_invalid_check, deviceId)),
                        CommonResource.faultreason_InvalidCheck);
                }
                // The empty-id and missing-check rules are the same as in UpdateCheckGuestName,
                // including the check_not_found message that names the check id.
                var check = userSession.GetCheckById(checkId);
                if (check == null)
                {
                    throw new FaultException<RenrotecInvalidCheckException>(
                        new RenrotecInvalidCheckException(
                            string.Format(CommonResource.check_not_found, checkId)),
                        CommonResource.faultreason_InvalidCheck);

                }

                // Only the split method is changed before the check is stored again. The return
                // value comes from UpdateCheck, not from the assignment.
                check.SplitPaymentMethod = splitType;
                result = userSession.UpdateCheck(check);
            }
            catch (Exception ex)
            {
                Log.Error(ex);
                throw;
            }

            return result;
        }


        /// <summary>
        /// Finishes a scheduled order outside of a device context: a parked session is unparked,
        /// submitted to the kitchen, its receipt printed and the session is parked again.
        /// </summary>
        /// <param name="sessionId"></param>
        public void SubmitCheckBySessionId(Guid sessionId)
        {
            Log.DebugFormat("SubmitCheckBySessionId called: sessionId = {0}", sessionId);

            // The lookup and the server-device registration happen outside the try, so failures
            // here propagate without the "not found" debug log written in the catch below.
            var sessionResult = SearchManager.FindSessionBySessionId(sessionId, true);
            var unparkedSession = false;
            // No client device is passed in, so this registered server device id is used as the
            // device for every lock, submit and print call that follows.
            var serverDeviceId = _orderManager.RegisterServerDevice();

            try
            {
                // Sessions in the live user store, the PMS store or the completed store are
                // rejected. Any other store, including ParkedSession, goes on to the parked check
                // below.
                var badStoreBuckets = new[]
                {
                    SessionStore.UserSession,
                    SessionStore.PmsSession,
                    SessionStore.Completed,
                };

                if (badStoreBuckets.Contains(sessionResult.SessionStore))
                {
                    var msg = string.Format("Session {0} found in an invalid store bucket:{1}", 
                        sessionId, sessionResult.SessionStore);
                    Log.Debug(msg);

                    // This fault is thrown inside the try, so the catch below also logs it under
                    // the "not found" message before rethrowing it.
                    throw new FaultException<RenrotecInvalidSessionException>(
                        new RenrotecInvalidSessionException(msg),
                        CommonResource.faultreason_InvalidSession);
                }

                Log.DebugFormat("Found userSession {0}: {1}", sessionId, sessionResult.SessionStore);

                // Only a parked session is unparked, and it is unparked without a location
                // (Guid.Empty). On success the session is looked up again because the earlier
                // result still describes the parked store. The unparkedSession flag then skips the
                // lock steps and causes the session to be parked again at the end.
                if (sessionResult.SessionStore == SessionStore.ParkedSession)
                {
                    //Try to unpark
                    if (_sessionManager.UnparkUserSessionWithoutLocation(sessionId, Guid.Empty))
                    {
                        //Parked sessions need to return to the parked store
                        //if they were unparked here. 
                        sessionResult = SearchManager.FindSessionBySessionId(sessionId, true);
                        unparkedSession = true;
                    }
                }
            }
            catch (Exception ex)
            {
                // The catch only logs at debug level and rethrows. No lock has been taken and no
                // park state has changed at this point, so there is nothing to undo.
                var msg = string.Format("Session was not found for session:{0}, {1}", sessionId, ex);
                Log.Debug(msg);
                throw;
            }

            // Work goes on if the session counts any order items, or if any check holds an item
            // whose SentForPrepOn is unset. For example, a session with OrderItemCount 0 whose
            // only check has one item with SentForPrepOn null is still submitted.
            var hasValidSessionItems = sessionResult.UserSession.OrderItemCount > 0 || sessionResult.UserSession.Checks.Any(c => c.OrderItems.Any(oi => !oi.SentForPrepOn.HasValue));
            if (hasValidSessionItems)
            {
                // The location lock applies only when the session handling is not LeaveParked and
                // the session has a location. A session with LocationId Guid.Empty always takes
                // the ScheduledOrderPrinter branch further down.
                var isLocationLocked = sessionResult.UserSession.SessionHandling != UserSessionHandling.LeaveParked && 
                    sessionResult.UserSession.LocationId != Guid.Empty;

                // When the session was unparked by this call, no lock is forced or released.
                // Otherwise the server device takes the location lock by force before submitting,
                // and releases it on both the failure path and the success path below.
                if (isLocationLocked && !unparkedSession)
                {
                    Log.DebugFormat("Release location lock, sessionId={0}, deviceId={1}, locationId={2}", sessionId, serverDeviceId, sessionResult.UserSession.LocationId);
                    _adminService.ForceLocationLock(sessionId, serverDeviceId, sessionResult.UserSession.LocationId);
                }

                Guid checkId;
                try
                {
                    // The returned check id is used for printing. In the locked branch, a
                    // Guid.Empty id suppresses the print-after-send receipt.
                    checkId = _orderManager.SubmitScheduledSessionToKitchen(sessionResult.UserSession, serverDeviceId);
                }
                catch
                {
                    // If the submission throws, the forced lock is released before the exception
                    // is rethrown, so the location is not left held by the server device.
                    if (isLocationLocked && !unparkedSession)
                    {
                        Log.DebugFormat("Release location lock, sessionId={0}, deviceId={1}, locationId={2}", sessionId, serverDeviceId, sessionResult.UserSession.LocationId);
                        _adminService.ReleaseLocationLock(sessionId, serverDeviceId, sessionResult.UserSession.LocationId);
                    }
                    throw;
                }

                // On the locked path, the lock is released before any receipt is printed, and the
                // print decision depends on the location's own settings.
                if (isLocationLocked)
                {
                    if (!unparkedSession)
                    {
                        Log.DebugFormat("Release location lock, sessionId={0}, deviceId={1}, locationId={2}", sessionId, serverDeviceId, sessionResult.UserSession.LocationId);
                        _adminService.ReleaseLocationLock(sessionId, serverDeviceId, sessionResult.UserSession.LocationId);
                    }

                    // The location is looked up by id in the cache. A receipt is printed only when
                    // the location is found, PrintAfterSend is on and a real check id came back.
                    // Print errors are logged and swallowed, so a printer failure does not turn a
                    // completed submission into a fault for the caller.
                    var location = _cacheManager.Locations.FirstOrDefault(l => l.LocationId == sessionResult.UserSession.LocationId);
                    if (location != null && location.PrintAfterSend && checkId != Guid.Empty)
                    {
                        Log.DebugFormat("SubmitCheckBySessionId Print after send: sessionId = {0}, deviceId = {1}, checkId = {2}", sessionResult.UserSession.SessionId, serverDeviceId, checkId);

                        try
                        {
                            PrintEngineManager.Instance.PrintOrderReceipt(sessionResult.UserSession, serverDeviceId, checkId);
                        }
                        catch (Exception ex)
                        {
                            Log.Error(ex);
                        }
                    }
                }
                else
                {
                    // Sessions without a lock print to the printer id stored under
                    // Kitchen/ScheduledOrderPrinter. An empty setting only logs an error, and a
                    // value that Guid.Parse cannot read throws into the catch, where it is also
                    // only logged.
                    try
                    {
                        // Locations with location lock turned off, print receipts from back office via ScheduledOrderPrinter
                        var kitchenPrinterId = SystemSettings.Instance.GetSettingValue("Kitchen", "ScheduledOrderPrinter");
                        if (!string.IsNullOrEmpty(kitchenPrinterId))
                            PrintEngineManager.Instance.PrintOrderReceipt(sessionResult.UserSession, serverDeviceId, checkId,
                                false, true, false, 0M, Guid.Parse(kitchenPrinterId), Guid.Empty);
                        else
                            Log.ErrorFormat("No ScheduledOrderPrinter defined. UNABLE TO PRINT SCHEDULED ORDER RECEIPT FOR CHECK ID {0}", checkId);
                    }
                    catch (Exception ex)
                    {
                        Log.ErrorFormat("Exception: UNABLE TO PRINT SCHEDULED ORDER RECEIPT FOR CHECK ID {0}. {1}", checkId, ex);
                    }
                }
            }
            else
            {
                Log.Info("No session items found. Exiting.");
            }

            // Only a session that this call unparked is parked again. This runs both after a
            // submission and when no items were found.
            if (unparkedSession)
            {
                Log.DebugFormat("Repark session {0}", sessionId);
                _sessionManager.ParkUserSession(sessionId);
            }
        }

        /// <summary>
        /// Submits a check to the kitchen.
        /// </summary>
        /// <param name="sessionId"></param>
        /// <param name="deviceId"></param>
        /// <param name="checkId"></param>
        /// <returns></returns>
        [AuditBehavior]
        public bool SubmitCheck(Guid sessionId, Guid deviceId, Guid checkId)
        {
            Log.DebugFormat("SubmitCheck called. sessionId = {0}, deviceId = {1}, checkId = {2}", sessionId, deviceId, checkId);

            // SubmitCheck has no try/catch of its own, so exceptions from validation or from the
            // order manager reach the caller without the error logging the other methods do.
            var userSession = RenrotecServices.SessionMgr.GetUserSession(sessionId);
            Validators.ValidateSessionAndDeviceWithThrowExceptionOption(userSession, deviceId);
            return _orderManager.SubmitCheck(userSession, deviceId, checkId);
        }

        /// <summary>
        /// Groups a session's check items by seat id into their own checks.
        /// </summary>
        /// <param name="sessionId"></param>
        /// <param name="checkIds"></param>
        public List<Check> OrganizeCheckItemsBySeat(Guid sessionId, List<Guid> checkIds)
        {
            Log.DebugFormat("OrganizeCheckItemsBySeat called. sessionId = {0}, checkIds = {1}", 
                sessionId, string.Join<Guid>(", ", checkIds));

            // The user and device ids come from OrderEntryInstanceContext rather than from
            // parameters. After the items are reorganized, the session is fetched again, so the
            // returned checks show the new split by seat.
            _orderManager.OrganizeCheckItemsBySeat(sessionId, OrderEntryInstanceContext.UserId,
                OrderEntryInstanceContext.DeviceId, checkIds);

            return _orderManager.GetUserSession(sessionId).Checks;
        }

        /// <summary>
        /// Parks and attaches a session to a location. Sets state of session.
        /// </summary>
        /// <param name="sessionId"></param>
        /// <param name="deviceId"></param>
        /// <param name="setSessionStateParked"></param>
        /// <returns></returns>
        public Guid ParkSession(Guid sessionId, Guid deviceId, bool setSessionStateParked)
        {
            // Only the device is validated here; the session id is passed on without a session
            // check.
            Validators.ValidateDeviceWithThrowExceptionOption(deviceId);

            // The device's location is read before the session is parked. The device is then
            // attached to that same location again with an empty session id, and the location id
            // returned by AttachToLocation is passed back to the caller.
            var locationId = _sessionManager.GetLocationByDevice(deviceId);
            _orderManager.ParkSession(sessionId, setSessionStateParked);
            var newLocationId = _locationService.AttachToLocation(Guid.Empty, deviceId, locationId);
            return newLocationId;
        }

        /// <summary>
        /// Unparks a session and attaches to new location.
        /// </summary>
        /// <param name="sessionId"></param>
        /// <param name="deviceId"></param>
        /// <param name="locationId">Location to attach</param>
        /// <param name="ownerId"></param>
        /// <returns></returns>
        public async Task<Guid> UnparkSession(Guid sessionId, Guid deviceId, Guid locationId, Guid ownerId)
        {

            // This turns the shared response into a bare session id. Guid.Empty comes back when
            // the response is null or carries no session id, for example when the location is
            // unknown or the unpark did not happen.
            var result = await UnparkSessionShared(sessionId, deviceId, locationId, ownerId);
            return result?.SessionId ?? Guid.Empty;

        }

        /// <summary>
        /// UnparkSession2 returns the full response from the shared routine instead of reducing it
        /// to an id.
        /// </summary>
        public async Task<UnparkSessionResponse> UnparkSession2(Guid sessionId, Guid deviceId, Guid locationId, Guid ownerId)
        {

            var result = await UnparkSessionShared(sessionId, deviceId, locationId, ownerId);
            return result;
        }

        private async Task<UnparkSessionResponse> UnparkSessionShared(Guid sessionId, Guid deviceId, Guid locationId, Guid ownerId)
        {
            var response = new UnparkSessionResponse();

            Validators.ValidateSessionAndDeviceWithThrowExceptionOption(sessionId, deviceId);

            // Only active cached locations match. An unknown or inactive location gives an empty
            // response rather than a fault.
            var location = _cacheManager.Locations.FirstOrDefault(l => l.IsActive && l.LocationId == locationId);

            if (location != null)
            {
                // 061 answers whether the session was unparked; the response then names it.
                if (_sessionManager.UnparkUserSession(sessionId, deviceId, location.LocationId, ownerId))
                    response.SessionId = sessionId;
            }

            return response;

        }


        /// <summary>
        /// Creates a combo order item from the order items passed in.
        /// </summary>
        /// <param name="sessionId"></param>
        /// <param name="deviceId"></param>
        /// <param name="checkId"></param>
        /// <param name="dayPartId"></param>
        /// <param name="comboId"></param>
        /// <param name="orderItemIds"></param>
        /// <param name="userId"></param>
        /// <param name="seatNumber"></param>
        /// <returns></returns>
        public bool CreateComboWithOrderItemsAndAddToCheck(Guid sessionId, Guid deviceId, Guid checkId, Guid dayPartId, Guid comboId, List<Guid> orderItemIds, Guid? userId, int seatNumber = 0, bool doNotValidate = false)
        {
            Log.DebugFormat("CreateComboWithOrderItemsAndAddToCheck called: sessionId {0}, deviceId {1}, checkId {2}, dayPartId {3}, comboId {4}, orderItemIds {5}, userId {6}, seatNumber {7}, doNotValidate {8}", sessionId, deviceId, checkId, dayPartId, comboId, string.Join<Guid>(", ", orderItemIds.ToArray()), (userId.HasValue ? userId.Value : Guid.Empty), seatNumber, doNotValidate);

            // The session is fetched twice, once from SessionMgr and once from the order manager.
            // The selected ids are first run through GenerateSingleOrderItemsFromQuantity, and
            // only the ids it returns are used to build the combo.
            Validators.ValidateSessionAndDeviceWithThrowExceptionOption(sessionId, deviceId);

            var userSession = RenrotecServices.SessionMgr.GetUserSession(sessionId);
            var userDefinedComboItemIds = _orderManager.GenerateSingleOrderItemsFromQuantity(_orderManager.GetUserSession(sessionId), deviceId, userSession.GetCheckById(checkId), orderItemIds, userId);

            List<OrderItem> orderItems = _comboManager.CreateComboFromOrderItems(userSession, checkId, dayPartId, deviceId, userId, comboId, userDefinedComboItemIds, seatNumber, doNotValidate);
            // The combo items are added to the check under ApplicationSettings.SiteServerId. The
            // method returns true whenever nothing has thrown.
            _comboManager.AddComboOrderItemToCheck(sessionId, deviceId, checkId, ApplicationSettings.SiteServerId, orderItems, userId);
            return true;
        }

        /// <summary>
        /// Ungroups the combo.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="deviceId">The device id.</param>
        /// <param name="checkId">The check id.</param>
        /// <param name="orderItemId">The order item id representing the combo menu item.</param>
        /// <returns></returns>
        public bool UngroupCombo(Guid sessionId, Guid deviceId, Guid checkId, Guid orderItemId)
        {
            Log.DebugFormat("UngroupCombo called: sessionId {0}, deviceId {1}, checkId {2}, orderItemId {3}", sessionId, deviceId, checkId, orderItemId);

            Validators.ValidateSessionAndDeviceWithThrowExceptionOption(sessionId, deviceId);

            var userSession = RenrotecServices.SessionMgr.GetUserSession(sessionId);
            // This overload is given the check id. UngroupUnsentCombo below calls the overload
            // that takes only the order item id.
            _comboManager.UngroupCombo(userSession, deviceId, checkId, orderItemId);

            return true;
        }

        public bool UngroupUnsentCombo(Guid sessionId, Guid deviceId, Guid orderItemId)
        {
            Log.DebugFormat("UngroupCombo called: sessionId {0}, deviceId {1}, orderItemId {2}", sessionId, deviceId, orderItemId);

            Validators.ValidateSessionAndDeviceWithThrowExceptionOption(sessionId, deviceId);

            var userSession = RenrotecServices.SessionMgr.GetUserSession(sessionId);
            // No check id is passed here; the combo manager finds the combo item from the session
            // and order item id alone.
            _comboManager.UngroupCombo(userSession, deviceId, orderItemId);

            return true;
        }

        /// <summary>
        /// Finds combos available for the order items of the specified check.
        /// Use the groupBySeat parameter to split combos along seat groupings.
        /// </summary>
        /// <param name="sessionId"></param>
        /// <param name="deviceId"></param>
        /// <param name="checkId"></param>
        /// <param name="groupBySeat">Whether or not seat groupings should form separate combos</param>
        /// <returns></returns>
        public List<AvailableCombo> GetAvailableCombos(Guid sessionId, Guid deviceId, Guid checkId, bool groupBySeat = false)
        {
            Log.DebugFormat("GetAvailableCombos called: sessionId {0}, deviceId {1}, checkId {2}", sessionId, deviceId, checkId);

            Validators.ValidateSessionAndDeviceWithThrowExceptionOption(sessionId, deviceId);

            // combos stays null when the check has no available items, so callers get null rather
            // than an empty list. GetAvailableProgramsWithCombo copes with this by using
            // ?.ForEach.
            List<AvailableCombo> combos = null;
            var userSession = RenrotecServices.SessionMgr.GetUserSession(sessionId);

            List<OrderItem> availableOrderItems = _comboManager.GetAvailableOrderItems(userSession, checkId, null);
            if (availableOrderItems.Count > 0)
            {
                combos = _comboManager.AvailableCombosFromOrderItems(availableOrderItems, groupBySeat);
            }

            if (combos != null)
            {
                // The loop walks a snapshot because RemoveAll changes combos while it runs. A
                // failed validation removes every entry that shares that ComboId, not just the one
                // that failed, and entries already removed are still visited from the snapshot.
                foreach (AvailableCombo availableCombo in combos.ToList())
                {
                    if (!_comboManager.ValidateAvailableCombo(sessionId, deviceId, checkId, availableCombo))
                    {
                        // When finding available combos for programs, exclude combos that will break the rule...
                        combos.RemoveAll(c => c.ComboId == availableCombo.ComboId);
                    }
                }
            }

            return combos;
        }

        public List<Guid> GetAvailableProgramIdsForComboMenuItemId(Guid comboMenuItemId)
        {
            // This passes straight through to the qualifier engine, with no session or device
            // validation.
            return _qualifierEngine.GetAvailableProgramIdsForComboMenuItemId(comboMenuItemId);
        }

        /// <summary>
        /// Gets the available programs for the specified session id.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <returns>Available programs.</returns>
        public List<AvailableProgram> GetAvailablePrograms(Guid sessionId, Guid deviceId, Guid checkId)
        {
            // The session and device are validated first, then the ids are checked for emptiness.
            // A missing session or check is raised through RenrotecExceptionWrapper, and programs
            // are computed from the check's items with no combos.
            Validators.ValidateSessionAndDeviceWithThrowExceptionOption(sessionId, deviceId);

            if (sessionId == Guid.Empty) throw new ArgumentNullException("sessionId");
            if (checkId == Guid.Empty) throw new ArgumentNullException("checkId");

            var userSession = RenrotecServices.SessionMgr.GetUserSession(sessionId);
            if (userSession == null) throw RenrotecExceptionWrapper.Throw(new RenrotecInvalidSessionException(CommonResource.session_invalid_session));

            var check = userSession.GetCheckById(checkId);
            if (check == null) throw RenrotecExceptionWrapper.Throw(new RenrotecInvalidCheckException(CommonResource.check_invalid_check));

            return _qualifierEngine.GetAvailableProgramsForOrderItems(check.OrderItems, null);
        }

        public List<AvailableProgram> GetAvailableProgramsWithCombo(Guid sessionId, Guid deviceId, Guid checkId)
        {
            // Here the empty-id checks run before validation, and only the device is validated.
            // The session is checked only by the null lookup that follows.
            if (sessionId == Guid.Empty) throw new ArgumentNullException("sessionId");
            if (checkId == Guid.Empty) throw new ArgumentNullException("checkId");
            Validators.ValidateDeviceWithThrowExceptionOption(deviceId);

            var userSession = RenrotecServices.SessionMgr.GetUserSession(sessionId);
            if (userSession == null) throw RenrotecExceptionWrapper.Throw(new RenrotecInvalidSessionException(CommonResource.session_invalid_session));

            var check = userSession.GetCheckById(checkId);
            if (check == null) throw RenrotecExceptionWrapper.Throw(new RenrotecInvalidCheckException(CommonResource.check_invalid_check));

            // This reuses GetAvailableCombos, which validates the session and device again and may
            // return null.
            List<AvailableCombo>  availableCombos = GetAvailableCombos(sessionId, deviceId, checkId);
            // Only combos with auto-combo enabled have their qualifiers filtered by price
            // qualifier against this check; other combos pass through unchanged. The filtered list
            // is then given to the qualifier engine together with the check's items.
            availableCombos?.ForEach(availableCombo =>
            {
                if (availableCombo.IsAutoComboEnabled)
                {
                    _comboManager.FilterComboQualifiersByPriceQualifier(availableCombo, check);
                }
            });

            var availablePrograms = _qualifierEngine.GetAvailableProgramsForOrderItems(check.OrderItems, availableCombos);
            return availablePrograms;
        }
    }
}
