/*
 * Closes out point-of-sale user sessions and takes in orders that arrive from outside.
 * FinalizeActiveSessionBySessionIdAsync looks up a live or parked session and locks a live one. It
 * checks the balance and deposit rules, sends unsent items to the kitchen, collects the items
 * whose stock should be restored, cancels approved card preauthorizations and removes the stored
 * card. It then fills team users, unlocks and closes, and puts stock back only after a successful
 * close. SubmitOnlineApiOrder and ReceiveOnlineOrder normalize an incoming UserSession, merge
 * check items into the master check, then route it to a pre-order or a parked, scheduled take-out
 * or delivery session. The redeem and coupon methods reject a null session and forward to other
 * members.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;
using System.Threading.Tasks;
using Renrotec.Common.Session;
using Renrotec.Common.Utils;
using Renrotec.DAL;
using Renrotec.DAL.DTO;
using Renrotec.DAL.DTO.Customer;
using Renrotec.DAL.DTO.DataCards.CreditCards;
using Renrotec.DAL.DTO.OrderItems;
using Renrotec.DAL.DTO.Payments;
using Renrotec.DAL.DTO.Teams;
using Renrotec.Common.Exceptions;
using Renrotec.Common.Exceptions.Resources;
using Renrotec.OnlineOrderManagement;
using Renrotec.OrderManagement.Data;
using Renrotec.PaymentManagement;
using Renrotec.SessionManagement;
using AdjustmentType = Renrotec.DAL.DTO.AdjustmentType;
using OrderType = Renrotec.DAL.DTO.OrderType;

namespace Renrotec.OrderManagement
{
    public partial class OrderManager : IOrderManager
    {
        /// <summary>
        /// Returns whatever the close call reports. It throws if the session is in neither store,
        /// has open checks (unless finalizeWithBalanceDue), has a deposit, still holds items when
        /// clearExistingOrder is false, or if any card preauthorization cannot be cancelled.
        /// finalizeWithBalanceDue also skips the kitchen merge and is handed on to Close.
        /// </summary>
        public bool FinalizeActiveSessionBySessionIdAsync(Guid sessionId, Guid deviceId, Guid userId,
            bool clearExistingOrder = true,
            bool finalizeWithBalanceDue = false)
        {
            Log.DebugFormat("CloseActiveSessionBySessionId sessionId={0}, deviceId={1}, userId={2}", sessionId, deviceId, userId);
            // Stays false unless the close call returns true, and that value alone decides whether
            // stock levels are restored after the try block.
            var result = false;
            // Set when the session is found only in the parking lot; it skips locking and selects
            // CloseParkedSession instead of Close.
            var isParkedSession = false;
            // True only when this call took the lock, so the finally block releases a lock it
            // acquired and never one held by someone else.
            var isUserSessionLocked = false;
            // Filled inside the try but applied only after it, once the session closed, so a
            // failed finalize leaves stock untouched.
            var increaseStockLevelItems = new List<OrderItem>();            
            try
            {
                // The live session store is tried first; a miss falls back to the parked store
                // before the session is judged invalid.
                var userSession = sessionManager.GetUserSession(sessionId);
                if (userSession == null)
                {
                    Log.InfoFormat("User session not found for sessionId={0}, will check the parking lot", sessionId);
                    userSession = sessionManager.GetParkedUserSession(sessionId);
                    isParkedSession = true;
                    if (userSession == null)
                    {
                        // Neither store knows the session id, so nothing is locked yet and the
                        // finally block has nothing to release.
                        throw new FaultException<RenrotecInvalidSessionException>(
                            new RenrotecInvalidSessionException(CommonResource.session_invalid_session),
                            new FaultReason(CommonResource.session_invalid_session));
                    }
                }

                // Parked sessions are closed without taking the lock.
                if (!isParkedSession)
                {
                    // -- Lock session if not locked (if it was already locked, isUserSessionLocked will be false)
                    isUserSessionLocked = ToggleSessionLock(sessionId, deviceId, userId, true);
                }

                // Open checks block the close unless the caller explicitly allows finalizing with
                // a balance due.
                if (!finalizeWithBalanceDue && userSession.HasOpenChecks)
                {
                    Log.DebugFormat("Can't finalize session with open check. Check log/renrotec_json.log for detail.");
                    // The full check list goes to the JSON log so the blocking open check can be
                    // inspected afterwards.
                    JsonLog.Debug(userSession.Checks);
                    throw new FaultException<RenrotecUnpaidBalanceException>(
                            new RenrotecUnpaidBalanceException(CommonResource.check_cannot_close_with_open_balance),
                            new FaultReason(CommonResource.faultreason_UnpaidBalance));
                }

                // A deposit blocks finalizing regardless of either flag.
                if (userSession.HasDeposit)
                {
                    // A plain Exception rather than a FaultException; it still passes through the
                    // catch below, which logs and rethrows it.
                    throw new Exception(CommonResource.faultreason_session_has_deposit);
                }
                
                //Merge backend send orders
                if (!finalizeWithBalanceDue && userSession.HasUnsentOrderItems && userSession.HasChecks &&
                    userSession.BalanceDue() == decimal.Zero)
                {
                    //First Scheduled orders
                    if (userSession.IsScheduledOrder)
                    {
                        // -- Merging unsent order items in scheduled orders
                        UpdateLocalScheduler(userSession, deviceId, true);
                    }

                    // Reached only when not finalizing with balance due, when there are unsent
                    // items and checks, and when the balance due is exactly zero. Scheduled
                    // sessions are first merged into the local scheduler above.
                    SubmitScheduledSessionToKitchen(userSession, deviceId);
                }

                // When the caller asks not to clear the order, any item still on the order aborts
                // the finalize. This is checked after the kitchen submission above.
                if (!clearExistingOrder && userSession.Order.OrderItems != null && userSession.Order.OrderItems.Any())
                {
                    throw new Exception(CommonResource.faultreason_session_has_order);
                }

                //When navigating to Order Screen from Track Online Orders screen with all actions as Accept or pick 
                //we are clearing the master check orders and preparing the stock back because user are pass the flag as true 
                if (clearExistingOrder && userSession.Order.OrderItems != null && userSession.Order.OrderItems.Any())
                {
                    // Each eligible item is queued for a stock increase unless one of its
                    // adjustments has a NoSale reason. Example: an item with two adjustments whose
                    // second reason is NoSale is skipped; an item with no adjustments is always
                    // queued.
                    foreach (var orderItem in userSession.Order.OrderItems.GetItemsEligibleForStockLevelmaintenance())
                    {
                        if (orderItem != null)
                        {
                            var isNoSaleAdjustment = false;
                            if (orderItem.OrderItemAdjustments.Any())
                            {
                                foreach (var orderAdjustment in orderItem.OrderItemAdjustments)
                                {
                                    // A separate data-layer instance is opened and disposed for
                                    // each adjustment lookup. A null reason result fails the
                                    // NoSale test through the null-conditional.
                                    using (var adjustmentReasonDataLayer = new AdjustmentReasonDal())
                                    {
                                        var adjustmentReasons =
                                            adjustmentReasonDataLayer.GetAdjustmentReasonsById(
                                                orderAdjustment.AdjustmentReasonId);
                                        if (adjustmentReasons?.AdjustmentType == AdjustmentType.NoSale)
                                        {
                                            isNoSaleAdjustment = true;
                                            // The first NoSale adjustment is enough to exclude the
                                            // item, so the remaining adjustments are not looked
                                            // up.
                                            break;
                                        }
                                    }
                                }

                                if (!isNoSaleAdjustment)
                                {
                                    increaseStockLevelItems.Add(orderItem);
                                }
                            }
                            else
                            {
                                increaseStockLevelItems.Add(orderItem);
                            }
                        }
                    }
                }
                
                // --Cancel Preauth CC memeber transactions
                var isPreAuthCancelled = Task.Run(() => ClearCreditCardTransactionsAsync(userSession, deviceId)).GetAwaiter().GetResult();
                // The line above runs the async cancellation on the thread pool and blocks on its
                // result. A false result means at least one authorization stayed open, so the
                // finalize aborts before the card-on-file removal and the close.
                if (!isPreAuthCancelled)
                {
                    throw new FaultException<RenrotecInvalidStateException>(new RenrotecInvalidStateException(CommonResource.void_authorization_error), CommonResource.faultreason_InvalidState);
                }
                
                // The boolean result is ignored, so a failed vault removal does not stop the
                // session from closing.
                DeleteSessionCardOnFile(userSession, deviceId);

                // An empty team-user list is filled from the team manager by TeamNumber, copying
                // only UserId and Proration; a non-empty list is left as is.
                if (!userSession.TeamUsers.Any())
                {
                    foreach (var teamUser in _teamManager.GetTeamUsers(userSession.TeamNumber))
                    {
                        userSession.TeamUsers.Add(new TeamUser
                        {
                            UserId = teamUser.UserId,
                            Proration = teamUser.Proration
                        });
                    }
                }

                // -- Unlock session if locked and we have not already failed to lock
                if (isUserSessionLocked && ToggleSessionLock(sessionId, deviceId, userId, false))
                {
                    // Clearing the flag after a successful unlock stops the finally block from
                    // unlocking twice. If the unlock returns false, the flag stays set and the
                    // finally block tries again.
                    isUserSessionLocked = false;
                }

                //Close Operations
                if (isParkedSession)
                {
                    // Parked sessions are closed through the parking-lot API; the second argument
                    // is the same true passed to the live Close.
                    result = sessionManager.CloseParkedSession(sessionId, true);
                }
                else
                {
                    // Live sessions close with the device id and the balance-due flag, so Close
                    // can apply its own rule for unpaid checks.
                    result = sessionManager.Close(userSession.SessionId, deviceId, true, finalizeWithBalanceDue);
                }
            }
            catch (Exception ex)
            {
                // Logged and rethrown; the stock-restore step after the try is never reached on
                // this path.
                Log.Error(ex);
                throw;
            }
            finally
            {
                // Runs on every exit path, including the exceptions thrown above, and releases the
                // lock only if this call still holds it.
                if (isUserSessionLocked && ToggleSessionLock(sessionId, deviceId, userId, false))
                {
                    isUserSessionLocked = false;
                }
            }
            

           

            //if session closed successfully then increase the stock
            if (result && increaseStockLevelItems.Any())
            {
                // --Reset the stock for backend close order
                sessionManager.IncreaseStockLevels(increaseStockLevelItems);
            }
            // When result is true and items were collected, they were just passed to
            // IncreaseStockLevels, so stock is restored only for sessions that actually closed.
            return result;
        }
  
        /// <summary>
        /// Rejects a null session, then awaits CancelSessionCreditCardAuthorizationAsync. Any
        /// exception is logged and rethrown, so the caller sees either the bool or the original
        /// exception.
        /// </summary>
        private async Task<bool> ClearCreditCardTransactionsAsync(UserSession us, Guid deviceId)
        {
            if (us == null)
            {
                throw new FaultException<RenrotecInvalidSessionException>(
                    new RenrotecInvalidSessionException(string.Format(CommonResource.session_invalid_session, us.SessionId)),
                    new FaultReason(CommonResource.faultreason_InvalidSession));
            }

            try
            {
                var isChecksCancelled = await CancelSessionCreditCardAuthorizationAsync(us, deviceId);

                return isChecksCancelled;
            }
            catch (Exception ex)
            {
                Log.Error(ex);
                throw;
            }
        }
        
        
        /// <summary>
        /// Returns true when the session is null or has no approved authorizations. It cancels
        /// authorizations one at a time and stops at the first failure. Example: with three
        /// authorizations where the second is declined, the first is marked cancelled, the third is
        /// never attempted, and false is returned.
        /// </summary>
        private async Task<bool> CancelSessionCreditCardAuthorizationAsync(UserSession us, Guid deviceId)
        {
            bool result = true;
            if (us != null)
            {
                // One manager instance serves every cancellation in the loop.
                CreditCardManager cm = CreditCardManager.CreateInstance();

                foreach (var authorizedPayment in us.GetApprovedCreditCardAuthorizationList())
                {
                    //Construct a new CreditCardTransaction/PrePayment object to keep from trampling the system object
                    Payment request = new Payment
                    {
                        PaymentId = Guid.NewGuid(),
                        PaymentNumber = authorizedPayment.PaymentNumber,
                        ParentPaymentId = authorizedPayment.PaymentId,
                        ReferenceCode = authorizedPayment.ReferenceCode,
                        CheckId = authorizedPayment.CheckId,
                        SessionId = us.SessionId,
                        Amount = authorizedPayment.Amount,
                        TipAmount = authorizedPayment.TipAmount,
                        DeviceId = deviceId
                    };

                    // The request is a fresh Payment with a new PaymentId, linked to the
                    // authorization by ParentPaymentId, so the session's own payment object is not
                    // passed to the processor.
                    var response = await cm.CancelPreAuthorizationAsync(request);

                    // Only a non-null response with Approved status counts as success; a null
                    // response is treated as a failure.
                    if (response != null && response.PaymentStatus == AuthorizationStatus.Approved)
                    {
                        // After logging, the session's authorization record is updated from the
                        // response, so the session reflects the cancellation before it is closed.
                        Log.DebugFormat(
                            "[Credit Card Authorization Cancelled] PaymentNumber = {0}, References Payment: {1}, PaymentStatus: {2}, TransactionStatus: {3}",
                            response.PaymentNumber,
                            response.ParentPaymentId ?? Guid.Empty,
                            response.PaymentStatus,
                            response.TransactionStatus);

                        //Change status on RenroTec credit card record
                        us.UpdateAuthorizationState(response);
                    }
                    else
                    {
                        // The warning logs fields of the request, because the response may be null
                        // here.
                        Log.WarnFormat(
                            "[Failed Cancellation of Credit Card Authorization] PaymentNumber = {0}, References Payment: {1}, PaymentStatus: {2}, TransactionStatus: {3}",
                            request.PaymentNumber,
                            request.ParentPaymentId ?? Guid.Empty,
                            request.PaymentStatus,
                            request.TransactionStatus);
                        // One failure makes the whole result false, and the loop stops so no
                        // further cancellations are sent.
                        result = false;
                        break;
                    }
                }
            }
            return result;
        }
        
        /// <summary>
        /// Returns true when there is no session or no card on file. The card is removed from the
        /// session only after the vault reports deletion, so the session and the vault stay
        /// consistent when removal fails.
        /// </summary>
        private bool DeleteSessionCardOnFile(UserSession us, Guid deviceId)
        {
            //Delete card on file if it's deleted from the Payment screen
            var isDeleted = true;
            if (us != null)
            {
                CreditCardManager cm = CreditCardManager.CreateInstance();
                if (us.HasCardOnFile())
                {
                    isDeleted = cm.RemoveCreditCardFromVault(us.SessionId, deviceId,
                        new CreditCardFileQuerySpec
                        {
                            PayerId = us.CardOnFile.PayerId,
                            Span = us.CardOnFile.Span
                        });
                    if (isDeleted)
                    {
                        us.RemoveCardOnFile();
                    }
                }
            }

            return isDeleted;
        }
        
        /// <summary>
        /// The device and location passed to the listeners are read from the session object fetched
        /// before it is parked. The Parked state is set on that object only when sessionStateParked
        /// is true.
        /// </summary>
        public void ParkSession(Guid sessionId, bool sessionStateParked = false)
        {
            Log.DebugFormat("ParkSession called sessionId={0} sessionStateParked={1}", sessionId, sessionStateParked);

            UserSession userSession = GetUserSession(sessionId);
            if (sessionStateParked)
            {
                userSession.SessionState = UserSessionState.Parked;
            }


            sessionManager.ParkUserSession(sessionId);
            sessionManager.NotifyListenersOfParkedUserSession(userSession.DeviceId, userSession.LocationId, sessionId);
            
        }

        /// <summary>
        /// Only sessionId and locationId are checked against Guid.Empty; deviceId and ownerId go to
        /// the session manager as given, and its result is returned.
        /// </summary>
        public bool UnparkSession(Guid sessionId, Guid deviceId, Guid locationId, Guid ownerId)
        {
            if (sessionId == Guid.Empty)
            {
                throw new ArgumentException("sessionId cannot be empty");
            }

            if (locationId == Guid.Empty)
            {
                throw new ArgumentException("locationId cannot be empty");
            }
            Log.DebugFormat("Calling UnparkUserSession for sessionId={0}", sessionId);
            return sessionManager.UnparkUserSession(sessionId, deviceId, locationId, ownerId);
        }

        #region WebAPI

        /// <summary>
        /// Uses a registered server device for the order and fills in start time and customer name.
        /// It renames items, merges check items into the master check and routes by session
        /// handling. Any exception is logged and swallowed, so callers get Failed rather than a
        /// fault.
        /// </summary>
        public StatusTypes SubmitOnlineApiOrder(UserSession userSession)
        {
            string customerName = "Web Api Guest";
            var status = StatusTypes.Failed;

            // retrieve a server device to use for submitting api orders
            Guid serverDeviceId = RegisterServerDevice();
            
            try
            {
                // DateTime.MinValue marks an unset start time, which is replaced with the current
                // local time.
                if (userSession.StartTime == DateTime.MinValue)
                {
                    userSession.StartTime = DateTime.Now;
                }

                
                // Only the first customer is used. With no customers, the name stays "Web Api
                // Guest".
                var customer = userSession.Customers?.FirstOrDefault();
                if (customer != null)
                {
                    if (!string.IsNullOrEmpty(customer.FirstName) || !string.IsNullOrEmpty(customer.LastName))
                    {
                        customerName = customer.FullName();
                    }
                    else
                    {
                        // Used when both first and last names are empty. Formatting through "{0}"
                        // turns a null email address into an empty string.
                        customerName = string.Format("{0}", customer.EmailAddress);
                    }
                }

                userSession.CustomerName = customerName;

                Log.DebugFormat("Web API Session processing: MasterCheck.OrderType = {0}, MasterCheck.CheckNumber = {1}", userSession.MasterCheck.OrderType, userSession.MasterCheck.CheckNumber);


                // The current MenuItemId is copied to OriginalMenuItemId before the display name
                // is rewritten for that menu item.
                foreach (var orderItem in userSession.Order.GetOrderItemList())
                {
                    orderItem.OriginalMenuItemId = orderItem.MenuItemId;
                    orderItem.DisplayName = FixMenuItemDisplayName(orderItem.MenuItemId, orderItem.DisplayName);
                }

                // Each check item replaces any master-check item with the same OrderItemId, so the
                // master check holds one copy per id. Example: a master check with A and a check
                // with A and B ends as master with B and the check's A.
                if (userSession.CheckCount > 0)
                {
                    foreach (Check ck in userSession.Checks)
                    {
                        if (ck.OrderItemListCount > 0)
                        {
                            foreach (OrderItem oi in ck.OrderItems)
                            {
                                userSession.MasterCheck.OrderItems.RemoveAll(moi => moi.OrderItemId == oi.OrderItemId);
                                userSession.MasterCheck.Add(oi);
                            }
                        }

                        // Null collections on each check are replaced with empty lists, so later
                        // code can iterate or add without null checks.
                        if (ck.AppliedPayments == null)
                        {
                            ck.AppliedPayments = new List<Payment>();
                        }

                        if (ck.CheckAdjustments == null)
                        {
                            ck.CheckAdjustments = new List<OrderAdjustment>();
                        }

                        if (ck.CheckGratuities == null)
                        {
                            ck.CheckGratuities = new List<CheckGratuity>();
                        }

                        if (ck.Receipts == null)
                        {
                            ck.Receipts = new List<Receipt>();
                        }
                    }
                }

                // PreOrder handling goes to the pre-order store; every other handling value is
                // treated as a take-out or delivery order to be scheduled.
                if (userSession.SessionHandling == UserSessionHandling.PreOrder)
                {
                    status = SubmitWebApiPreOrder(userSession, serverDeviceId, customerName);
                }
                else
                {
                    status = SubmitWebApiTakeOutOrDeliveryOrder(userSession, serverDeviceId, customerName);
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex);
            }
            

            return status;
        }

        /// <summary>
        /// Moves the session into the pre-order store under the current business date. It returns
        /// Successful whenever MoveToPreOrder does not throw.
        /// </summary>
        private StatusTypes SubmitWebApiPreOrder(UserSession userSession, Guid deviceId, string customerName)
        {
            Log.DebugFormat("Starting API PreOrder");

            var pre = sessionManager.MoveToPreOrder(deviceId, userSession, customerName, ApplicationSettings.GetCurrentBusinessDate());

            Log.DebugFormat("Added to  PreOrder: {0}", pre.PreOrderId);

            return StatusTypes.Successful;
        }

        /// <summary>
        /// Normalizes order type, check numbers and payment ids, sets the guest name and party
        /// size, marks the session Scheduled and parks it, then schedules it. A scheduling failure
        /// undoes the park and deletes the session. Every exception is rethrown.
        /// </summary>
        private StatusTypes SubmitWebApiTakeOutOrDeliveryOrder(UserSession userSession, Guid deviceId, string customerName)
        {
            Log.DebugFormat("Starting SubmitWebApiTakeOutOrDeliveryOrder Order Receive, sessionId = {0}, customerName = {1}", userSession.SessionId, customerName);
            StatusTypes status = StatusTypes.Failed;

            try
            {
                // Any order type other than TakeOut or Delivery is forced to TakeOut.
                if (userSession.MasterCheck.OrderType != OrderType.TakeOut && userSession.MasterCheck.OrderType != OrderType.Delivery)
                {
                    userSession.MasterCheck.OrderType = OrderType.TakeOut;
                }

                if (userSession.CheckCount > 0)
                {
                    foreach (var chk in userSession.Checks)
                    {
                        // A check number of -1 is unassigned. It takes the master check number
                        // unless some check already carries it, in which case a new transaction
                        // number is generated. Example: master 105 and checks [-1, -1] gives 105
                        // to the first check and a generated number to the second.
                        if (chk.CheckNumber == -1)
                        {
                            chk.CheckNumber = userSession.Checks.Any(x => x.CheckNumber == userSession.MasterCheck.CheckNumber)
                                ? _transactionManager.GenerateTransactionNumber()
                                : userSession.MasterCheck.CheckNumber;
                        }

                        // Every check inherits the master check's order type, including the one
                        // forced above.
                        chk.OrderType = userSession.MasterCheck.OrderType;

                        if (chk.AppliedPayments != null && chk.AppliedPayments.Count > 0)
                        {
                            foreach (var payment in chk.AppliedPayments)
                            {
                                // Payments without an id get a new Guid, so each applied payment
                                // has a distinct key.
                                if (payment.PaymentId == Guid.Empty)
                                {
                                    payment.PaymentId = Guid.NewGuid();
                                }
                            }
                        }
                    }
                }

                userSession.MasterCheck.GuestName = userSession.CustomerName;
                // Party size is the customer count, or 1 when the list is null or empty.
                userSession.NumberInParty = userSession.Customers != null && userSession.Customers.Count > 0 ? userSession.Customers.Count : 1;

                Log.InfoFormat("Takeout Order Master Check OrderType={0}, CheckNumber={1}", userSession.MasterCheck.OrderType, userSession.MasterCheck.CheckNumber);
                Log.InfoFormat("Takeout Order Master Check Guest Name: {0}", userSession.CustomerName);
                Log.InfoFormat("Takeout Order Number in Party: {0}", userSession.NumberInParty);

                //Call the convert method and set session handling to Scheduled
                sessionManager.SetUserSessionHandling(userSession.SessionId, UserSessionHandling.Scheduled);

                //Park the session
                sessionManager.ParkUserSession(userSession.SessionId);

                //Schedule
                Log.DebugFormat("Scheduling web api user session ...");

                // By this point the session has already been marked Scheduled and parked above. A
                // missing kitchen submit time defaults to now, before the scheduler sees the
                // session.
                if (!userSession.MasterCheck.SubmitToKitchenTime.HasValue)
                {
                    userSession.MasterCheck.SubmitToKitchenTime = DateTime.Now;
                }

                try
                {
                    UpdateLocalScheduler(userSession, deviceId, false);

                    Log.DebugFormat("Scheduled Session: sessionId = {0}", userSession.SessionId);
                }
                catch (Exception ex)
                {
                    Log.DebugFormat("Session Scheduling Failed. {0}", ex);

                    //Need to capture sessionId before clean up so that we have something to show the client
                    Guid sessionId = userSession.SessionId;

                    // Rollback for a failed schedule: the session id captured above is used to
                    // unpark the session with an empty location and then delete it, so no parked,
                    // unscheduled session is left behind.
                    sessionManager.UnparkUserSessionWithoutLocation(sessionId,Guid.Empty);

                    bool removed = sessionManager.DeleteUserSession(sessionId, true);

                    Log.DebugFormat("ReceiveOrder_Online: Cleanup - deleting session {0} from SessionStore, result = {1}", sessionId, removed);

                    // The fault is caught by the outer catch of this method, logged and rethrown;
                    // SubmitOnlineApiOrder and ReceiveOnlineOrder then log it again and return
                    // Failed.
                    throw new FaultException<RenrotecInvalidCheckException>(
                        new RenrotecInvalidCheckException(CommonResource.faultreason_OnlineSessionSchedulingFailed),
                        new FaultReason(CommonResource.faultreason_OnlineSessionSchedulingFailed));
                }

                status = StatusTypes.Successful;
            }
            catch (Exception ex)
            {
                Log.Error(ex);
                throw;
            }

            return status;
        }

        #endregion WebAPI

        #region OnlineOrders

        /// <summary>
        /// Follows the same steps as SubmitOnlineApiOrder, with three differences. The session's
        /// DeviceId and SiteId are overwritten with the server's, taxes are recalculated per check,
        /// and the default name is "Web Guest". Exceptions, including the duplicate pre-order
        /// fault, are logged and turned into Failed.
        /// </summary>
        public StatusTypes ReceiveOnlineOrder(UserSession receivedUserSession)
        {
            string customerName = "Web Guest";
            var status = StatusTypes.Failed;
            
            // retrieve a server device to use for submitting online orders
            Guid serverDeviceId = RegisterServerDevice();
            
            try
            {
                // Whatever device id came with the received session is replaced, so later session
                // operations use the registered server device.
                receivedUserSession.DeviceId = serverDeviceId; // -- override the device ID!
                receivedUserSession.SiteId = ApplicationSettings.ServerSite.SiteId;

                if (receivedUserSession.StartTime == DateTime.MinValue)
                {
                    receivedUserSession.StartTime = DateTime.Now;
                }
                
                // A null Customers list keeps the default name; otherwise the first customer is
                // used as in the web API path.
                if (receivedUserSession.Customers != null)
                {
                    var customer = receivedUserSession.Customers.FirstOrDefault();
                    if (customer != null)
                    {
                        if (!string.IsNullOrEmpty(customer.FirstName) || !string.IsNullOrEmpty(customer.LastName))
                        {
                            customerName = customer.FullName();
                        }
                        else
                        {
                            customerName = string.Format("{0}", customer.EmailAddress);
                        }
                    }
                }

                receivedUserSession.CustomerName = customerName;

                Log.DebugFormat("Web Session Received: MasterCheck.OrderType = {0}, MasterCheck.CheckNumber = {1}", receivedUserSession.MasterCheck.OrderType, receivedUserSession.MasterCheck.CheckNumber);

                foreach (var orderItem in receivedUserSession.Order.GetOrderItemList())
                {
                    orderItem.OriginalMenuItemId = orderItem.MenuItemId;
                    orderItem.DisplayName = FixMenuItemDisplayName(orderItem.MenuItemId, orderItem.DisplayName);
                }

                //Apply taxes to received session
                foreach (var check in receivedUserSession.Checks)
                {
                    //Re-calculate taxes
                    _taxEngine.RecalculateTaxAmount(check, serverDeviceId, ApplicationSettings.SiteServerId, receivedUserSession.SessionId, true);
                }

                // Taxes were recalculated for every check just above, before the items are merged.
                // The merge uses the same replace-by-OrderItemId rule as the web API path.
                if (receivedUserSession.CheckCount > 0)
                {
                    foreach (Check ck in receivedUserSession.Checks)
                    {
                        if (ck.OrderItemListCount > 0)
                        {
                            foreach (OrderItem oi in ck.OrderItems)
                            {
                                receivedUserSession.MasterCheck.OrderItems.RemoveAll(moi => moi.OrderItemId == oi.OrderItemId);
                                receivedUserSession.MasterCheck.Add(oi);
                            }
                        }

                        if (ck.AppliedPayments == null)
                        {
                            ck.AppliedPayments = new List<Payment>();
                        }

                        if (ck.CheckAdjustments == null)
                        {
                            ck.CheckAdjustments = new List<OrderAdjustment>();
                        }

                        if (ck.CheckGratuities == null)
                        {
                            ck.CheckGratuities = new List<CheckGratuity>();
                        }

                        if (ck.Receipts == null)
                        {
                            ck.Receipts = new List<Receipt>();
                        }
                    }
                }

                // PreOrder handling is checked for duplicates and added to the pre-order store;
                // anything else is scheduled as take-out or delivery.
                if (receivedUserSession.SessionHandling == UserSessionHandling.PreOrder)
                {
                    status = ReceiveExternalPreOrder(receivedUserSession, serverDeviceId, customerName);
                }
                else
                {
                    status = ReceiveExternalTakeOutOrDeliveryOrder(receivedUserSession, serverDeviceId, customerName);
                }
            }
            catch (Exception ex)
            {
                // Swallowed after logging, so the method returns Failed.
                Log.Error(ex);
            }
            return status;
        }

        /// <summary>
        /// Check program adjustment redeem.
        /// Identify customer card by card number/customer.
        /// Validate data.
        /// Redeem program.
        /// </summary>
        /// <param name="session">Active session.</param>
        /// <param name="userId">Current employee.</param>
        /// <param name="deviceId">Device sending request.</param>
        /// <param name="adjustment">Program adjustment.</param>
        public RedeemProgramAdjustmentResponse RedeemCheckProgramAdjustmentByCardNumber(UserSession session, Guid userId, Guid deviceId
            ,OrderAdjustment adjustment, string cardNumber)
        {
            if (session == null)
            {
                throw new ArgumentNullException("session");
            }

            // Searching by card number passes Guid.Empty as the customer id.
            return RedeemCheckProgramAdjustment(session, userId, deviceId, adjustment, Guid.Empty, cardNumber);
        }

        /// <summary>
        /// Check program adjustment redeem.
        /// Identify customer card by card number/customer.
        /// Validate data.
        /// Redeem program.
        /// </summary>
        /// <param name="session">Active session.</param>
        /// <param name="userId">Current employee.</param>
        /// <param name="deviceId">Device sending request.</param>
        /// <param name="adjustment">Program adjustment.</param>
        /// <param name="customerId">Customer id to look for the card.</param>
        public RedeemProgramAdjustmentResponse RedeemCheckProgramAdjustmentByCustomerId(UserSession session, Guid userId, Guid deviceId
            , OrderAdjustment adjustment, Guid customerId)
        {
            if (session == null)
            {
                throw new ArgumentNullException("session");
            }

            // Searching by customer id passes a null card number.
            return RedeemCheckProgramAdjustment(session, userId, deviceId, adjustment, customerId, null);
        }

        /// <summary>
        /// Order Item program adjustment redeem.
        /// Identify customer card by card number/customer.
        /// Validate data.
        /// Redeem program.
        /// </summary>
        /// <param name="session">Active session.</param>
        /// <param name="userId">Current employee.</param>
        /// <param name="deviceId">Device sending request.</param>
        /// <param name="adjustment">Program adjustment.</param>
        /// <param name="customerId">Customer id to look for the card.</param>
        public RedeemProgramAdjustmentResponse RedeemOrderItemProgramAdjustmentByCustomerId(UserSession session, Guid userId, Guid deviceId
            , OrderAdjustment adjustment, Guid customerId)
        {
            if (session == null)
            {
                throw new ArgumentNullException("session");
            }

            // This overload takes the card number before the customer id, the reverse of the
            // check-level call above.
            return RedeemOrderItemProgramAdjustment(session, userId, deviceId, adjustment, null, customerId);
        }

        // Check program adjustment redeem.
        public RedeemProgramAdjustmentResponse ApplyOrderItemAdjustmentByCoupon(UserSession session
                                                                              , Guid userId
                                                                              , Guid deviceId
                                                                              , OrderAdjustment adjustment
                                                                              , List<Guid?> orderItemIdsToBeAdjusted
                                                                              , Int32 couponId)
        {
            if (session == null)
            {
                throw new ArgumentNullException("session");
            }

            // Forwards the item ids and coupon id unchanged after the null-session guard.
            return UseCouponOnCheckOrderItems(session, userId, deviceId, adjustment, orderItemIdsToBeAdjusted, couponId);
        }

        // Check program adjustment redeem.
        public RedeemProgramAdjustmentResponse ApplyCheckAdjustmentByCoupon(UserSession session
                                                                          , Guid userId
                                                                          , Guid deviceId
                                                                          , OrderAdjustment adjustment
                                                                          , Int32 couponId)
        {
            if (session == null)
            {
                throw new ArgumentNullException("session");
            }

            // Forwards the coupon id unchanged after the null-session guard.
            return UseCouponOnCheck(session, userId, deviceId, adjustment, couponId);
        }

        /// <summary>
        /// Order Item program adjustment redeem.
        /// Identify customer card by card number/customer.
        /// Validate data.
        /// Redeem program.
        /// </summary>
        /// <param name="session">Active session.</param>
        /// <param name="userId">Current employee.</param>
        /// <param name="deviceId">Device sending request.</param>
        /// <param name="adjustment">Program adjustment.</param>
        /// <param name="cardNumber">Card number to look for the customer.</param>
        public RedeemProgramAdjustmentResponse RedeemOrderItemProgramAdjustmentByCardNumber(UserSession session, Guid userId, Guid deviceId
            , OrderAdjustment adjustment, string cardNumber)
        {
            if (session == null)
            {
                throw new ArgumentNullException("session");
            }

            // The card number is given and the customer id is Guid.Empty.
            return RedeemOrderItemProgramAdjustment(session, userId, deviceId, adjustment, cardNumber, Guid.Empty);
        }
        
        /// <summary>
        /// Order Items applied as combo program adjustment redeem.
        /// Identify customer card by card number/customer.
        /// Validate data.
        /// Redeem program.
        /// </summary>
        /// <param name="session">Active session.</param>
        /// <param name="userId">Current employee.</param>
        /// <param name="deviceId">Device sending request.</param>
        /// <param name="adjustment">Program adjustment.</param>
        /// <param name="customerId">Customer id to look for the card.</param>
        public RedeemProgramAdjustmentResponse RedeemOrderItemsAsComboProgramAdjustmentByCustomerId(UserSession session, Guid userId, Guid deviceId
            ,OrderAdjustment adjustment, List<Guid?> orderItemIdsToBeAdjusted, Guid customerId)
        {
            if (session == null)
            {
                throw new ArgumentNullException("session");
            }

            // The item-id list is passed with the customer id and a null card number, selecting
            // the overload that adjusts the listed items.
            return RedeemCheckProgramAdjustment(session, userId, deviceId, adjustment, orderItemIdsToBeAdjusted, customerId, null);
        }

        /// <summary>
        /// Order Items applied as combo program adjustment redeem.
        /// Identify customer card by card number/customer.
        /// Validate data.
        /// Redeem program.
        /// </summary>
        /// <param name="session">Active session.</param>
        /// <param name="userId">Current employee.</param>
        /// <param name="deviceId">Device sending request.</param>
        /// <param name="adjustment">Program adjustment.</param>
        /// <param name="cardNumber">Card number to look for the customer.</param>
        public RedeemProgramAdjustmentResponse RedeemOrderItemsAsComboProgramAdjustmentByCardNumber(UserSession session, Guid userId, Guid deviceId,
            OrderAdjustment adjustment, List<Guid?> orderItemIdsToBeAdjusted, string cardNumber)
        {
            if (session == null)
            {
                throw new ArgumentNullException("session");
            }
            // The item-id list is passed with Guid.Empty for the customer and the given card
            // number.
            return RedeemCheckProgramAdjustment(session, userId, deviceId, adjustment, orderItemIdsToBeAdjusted, Guid.Empty, cardNumber);
        }

        /// <summary>
        /// Rejects a session id already in the pre-order store with a duplicate-session fault.
        /// Otherwise it adds the session under the CustomerName already set on it and returns
        /// Successful.
        /// </summary>
        private StatusTypes ReceiveExternalPreOrder(UserSession receivedUserSession, Guid deviceId, string customerName)
        {
            Log.DebugFormat("Starting PreOrder Receive");

            // The lookup is by session id only, so the same online session received twice is
            // refused on the second arrival.
            if (sessionManager.GetPreOrderSessionBySessionId(receivedUserSession.SessionId) != null)
            {
                Log.DebugFormat("ReceiveOrder_Online: Duplicate PreOrder detected: sessionId={0}", receivedUserSession.SessionId);

                // Tell the client that it's a duplicate session
                throw new FaultException<RenrotecInvalidCheckException>(
                    new RenrotecInvalidCheckException(string.Format(CommonResource.session_duplicate_session, receivedUserSession.SessionId)),
                    new FaultReason(CommonResource.faultreason_DuplicateSession));
            }

            var pre = sessionManager.AddSessionToPreOrder(receivedUserSession, deviceId, receivedUserSession.CustomerName);

            Log.DebugFormat("Added to Local PreOrder: {0}", pre.PreOrderId);

            return StatusTypes.Successful;
        }
        
        #endregion OnlineOrders
    }
}
