using AutoMapper;
using Renrotec.Common.Events;
using Renrotec.Common.Exceptions;
using Renrotec.Common.Exceptions.Resources;
using Renrotec.Common.Session;
using Renrotec.Common.Utils;
using Renrotec.DAL;
using Renrotec.DAL.DTO;
using Renrotec.DAL.DTO.OrderItems;
using Renrotec.DAL.DTO.Payments;
using Renrotec.DAL.DTO.Vault;
using Renrotec.DataService.Agent;
using Renrotec.KitchenEngine;
using Renrotec.MemberManagement;
using Renrotec.OnlineOrderManagement;
using Renrotec.PaymentManagement;
using Renrotec.PrintEngine.PrintManagement;
using Renrotec.ScheduleManagement;
using Renrotec.SDSEngine.SDSManagement;
using Renrotec.SessionManagement;
using Renrotec.TransactionManagement;
using Renrotec.VaultManagement;
using log4net;
using Unity;
using CyvoFen.OrderEntry.CalculationEngine;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.ServiceModel;
using MenuItemType = Renrotec.DAL.DTO.MenuItemType;
using OrderType = Renrotec.DAL.DTO.OrderType;
using CreditTransactionResultStatus = Renrotec.DAL.DTO.Vault.TransactionStatus;

namespace Renrotec.OrderManagement
{
    /// <summary>
    /// Order Manager Object
    /// </summary>
    public partial class OrderManager : IOrderManager
    {
        private StatusTypes ReceiveExternalTakeOutOrDeliveryOrder(
            UserSession receivedUserSession,
            Guid deviceId,
            string customerName
        ) {
            Log.DebugFormat("Starting ReceiveExternalTakeOutOrDeliveryOrder Order Receive, sessionId = {0}, customerName = {1}", receivedUserSession.SessionId, customerName);
            var orderReceiveStatusType = StatusTypes.InvalidSubmit;
            try {
                // A session id that is already in the store is rejected before anything is
                // modified. The status is set first, but the throw means the caller never receives
                // it.
                if (sessionManager.GetUserSession(receivedUserSession.SessionId) != null) {
                    orderReceiveStatusType = StatusTypes.DuplicateSession;
                    Log.DebugFormat("ReceiveOrder_Online: Duplicate session detected: sessionId={0}", receivedUserSession.SessionId);

                    throw new FaultException<RenrotecInvalidCheckException>(
                        new RenrotecInvalidCheckException(
                            string.Format(CommonResource.session_duplicate_session, receivedUserSession.SessionId)),
                            CommonResource.faultreason_DuplicateSession);
                }

                // Only service and carryout types are kept. Any other incoming type, delivery
                // included, is forced to ServiceOrder.
                if (receivedUserSession.MasterCheck.OrderType != OrderType.ServiceOrder && receivedUserSession.MasterCheck.OrderType != OrderType.CarryoutOrder) {
                    receivedUserSession.MasterCheck.OrderType = OrderType.ServiceOrder;
                }
                if (receivedUserSession.CheckCount > 0) {
                    foreach (var check in receivedUserSession.Checks) {
                        // -1 marks a check that has no number yet. The first such check takes the
                        // master check number, and any later one gets a fresh transaction number
                        // because the master number is then already in use.
                        if (check.CheckNumber == -1) {
                            if (receivedUserSession.Checks.Any(chk => chk.CheckNumber == receivedUserSession.MasterCheck.CheckNumber)) {
                                check.CheckNumber = _transactionManager.GenerateTransactionNumber();
                            }
                            else {
                                check.CheckNumber = receivedUserSession.MasterCheck.CheckNumber;
                            }
                        }
                        // Every check is aligned with the master check's order type, which was
                        // normalised just above.
                        check.OrderType = receivedUserSession.MasterCheck.OrderType;
                        if (check.AppliedPayments != null && check.AppliedPayments.Count > 0) {
                            foreach (var payment in check.AppliedPayments) {
                                //If the payment has no ID, give it one.
                                if (payment.PaymentId == Guid.Empty)
                                    payment.PaymentId = Guid.NewGuid();
                            }
                        }
                    }
                }
                
                // Use x-party name for customer name
                receivedUserSession.MasterCheck.GuestName = receivedUserSession.CustomerName;
                // The party size is the customer count, with at least 1 when the list is null or
                // empty. For example, 3 customers give 3 and none gives 1.
                receivedUserSession.NumberInParty = receivedUserSession.Customers != null && receivedUserSession.Customers.Count > 0 ? receivedUserSession.Customers.Count : 1;

                Log.InfoFormat("Takeout Order Master Check OrderType={0}, CheckNumber={1}", receivedUserSession.MasterCheck.OrderType, receivedUserSession.MasterCheck.CheckNumber);
                Log.InfoFormat("Takeout Order Master Check Guest Name: {0}", receivedUserSession.CustomerName);
                Log.InfoFormat("Takeout Order Number in Party: {0}", receivedUserSession.NumberInParty);

                // add session to session store and park
                try {
                    Log.DebugFormat("Adding web usersession {0} for {1} from {2}", receivedUserSession.SessionId, receivedUserSession.MasterCheck.OrderType, receivedUserSession.OriginatingSiteId);
                    sessionManager.AddForeignSessionAndPark(
                        receivedUserSession,
                        receivedUserSession.MasterCheck.OrderType);
                }
                catch (FaultException<RenrotecMaxWebUserSessionCountExceeded>) {
                    // The status is recorded, then the fault is rethrown unchanged so the caller
                    // sees the session-limit fault itself.
                    orderReceiveStatusType = StatusTypes.WebSessionCountLimitReached;
                    throw;
                }

                Log.DebugFormat("Scheduling web user session ...");

                // Without a kitchen time the order goes to the kitchen now. A time already
                // supplied is kept.
                if (!receivedUserSession.MasterCheck.SubmitToKitchenTime.HasValue) {
                    receivedUserSession.MasterCheck.SubmitToKitchenTime = System.DateTime.Now;
                }
                
                try {
                    UpdateLocalScheduler(receivedUserSession, deviceId, false);
                    Log.DebugFormat("Scheduled Session: sessionId = {0}", receivedUserSession.SessionId);
                }
                catch (Exception ex) {
                    Log.DebugFormat("Session Scheduling Failed. {0}", ex);
                    //Cleanup. Revert what's been done so far in this call to Receive
                    Guid sessionId = receivedUserSession.SessionId;
                    // The rollback unparks first and then deletes, reversing
                    // AddForeignSessionAndPark, so the same session id can be submitted again
                    // without tripping the duplicate check.
                    sessionManager.UnparkUserSessionWithoutLocation(sessionId, Guid.Empty);
                    var isSessionRemoved = sessionManager.DeleteUserSession(sessionId, true);
                    Log.DebugFormat("ReceiveOrder_Online: Cleanup - deleting session {0} from SessionStore, result = {1}", sessionId, isSessionRemoved);

                    //If session scheduling fails, we throw an exception when we return, 
                    //so that the UI and fulfillment center can try again.
                    throw new FaultException<RenrotecInvalidCheckException>(
                                    new RenrotecInvalidCheckException(
                                        CommonResource.faultreason_OnlineSessionSchedulingFailed),
                                        CommonResource.faultreason_OnlineSessionSchedulingFailed);
                }
                orderReceiveStatusType = StatusTypes.SubmitSuccess;
            }
            catch (Exception ex){
                // Every fault, including those thrown above, is logged here and rethrown. The
                // method therefore returns only SubmitSuccess.
                Log.Error(ex);
                throw;
            }

            return orderReceiveStatusType;

        }

        /// <summary>
        /// Processes the foreign advanced order session.
        /// 1.	Creates a user session with new ID and with new checkvalue
        /// 2.	Copies the user session of the scheduled order 
        /// 3.	Creates a deposit check if order was prepaid in the scheduled user session and marks them with deposit status. If the scheduled order is prepaid deposit check is moved from parked original order to the new active order
        /// 4.	Prepaid order’s tax calculations are done.
        /// 5.	If no-print condition does not exist; orders are printed and re-saved to check store for re-kitchen.
        /// 6.	Add the new order to session store as ForeignSession
        /// 7.	Moves the deposit check to the new order
        /// 8.	Schedules this new session in the local scheduler.
        /// </summary>
        /// <param name="scheduledSession">Advanced Order Session</param>
        /// <param name="deviceId">The device identifier.</param>
        /// <param name="putOrderInVault">if set to <c>true</c> then this advance order session is placed in the vault</param>
        /// <returns></returns>
        public UserSession ProcessScheduledSession(ref UserSession scheduledSession, Guid deviceId, bool putOrderInVault)
        {
            Log.DebugFormat("ProcessScheduledSession,  Order Items Count = {0}", scheduledSession.Order.OrderItems.Count);

            // Rescheduling is refused while a deposit-bearing check still owes money, so the vault
            // never holds a partly paid advance order.
            if (scheduledSession.HasDepositOnCheck && scheduledSession.HasRemainingBalance)
            {
                throw new Exception("Deposit must be paid prior to rescheduling.");
            }

            // Checked before anything is changed or cloned, so a rejected pickup time leaves the
            // session untouched.
            ValidatePickUpTime(scheduledSession.MasterCheck.PickupTime);

            scheduledSession.MasterCheck.OrderPlacedDateTime = System.DateTime.Now;

            Guid originalLocationId = scheduledSession.LocationId;
            // Snapshot for the catch block below. It is taken before NumberInParty, OrderType,
            // SessionHandling or BusinessDate are changed, so none of those changes survive a
            // failure.
            UserSession originalSession = (UserSession)scheduledSession.Clone();

            //param # equals 0 is not permitted, default to 1 if a 0 appears
            if (scheduledSession.NumberInParty == 0)
            {
                scheduledSession.NumberInParty = 1;
            }

            try
            {
                scheduledSession.MasterCheck.OrderType = OrderType.ServiceOrder;
                if (putOrderInVault)
                {
                    scheduledSession.SessionHandling = UserSessionHandling.ShrinkWithPaymentsAndCustomer;
                }
                // Read the deposit total before CreateSessionAndMoveDepositChecks runs, because
                // that call moves deposit checks off this session onto the proxy session.
                decimal depositAmount = GetTotalDepositFromSession(scheduledSession);
                UserSession proxySession = CreateSessionAndMoveDepositChecks(scheduledSession, deviceId);
                // A positive total credits the vault and stores the returned vault id in
                // VaultReferenceId. A negative total debits the vault already referenced by
                // VaultReferenceId. Zero touches the vault not at all.
                ApplyDepositToSession(scheduledSession, depositAmount);

                if (scheduledSession.MasterCheck.PickupTime.HasValue)
                {
                    // The business date comes from the pickup time, not from today, so an order
                    // picked up on a later day is filed under that day's business date, at local
                    // midnight.
                    scheduledSession.MasterCheck.BusinessDate = ApplicationSettings
                                                                .GetConfiguredBusinessDate(scheduledSession.MasterCheck.PickupTime.Value)
                                                                .AtMidnight()
                                                                .ToDateTimeLocal();
                }

                if(putOrderInVault)
                {
                    // Vaulting deletes the session from the session store, so BusinessDate and the
                    // moved deposit checks must be settled first.
                    VaultAdvanceOrder(scheduledSession);
                }

                if (putOrderInVault)
                {
                    // This call passes true to UpdateLocalScheduler and runs only after vaulting.
                    // The receive paths pass false.
                    UpdateLocalScheduler(scheduledSession, deviceId, true);
                }
                if(putOrderInVault)
                {
                    //These must be here after the order has been vaulted, but do not need to be executed for the proxy / printing session
                    UserSession clone = (UserSession)scheduledSession.Clone();
                    // A clone is sent, so later changes made while printing and returning the
                    // proxy do not reach the event payload.
                    DataServiceBus.Send(RenrotecEvent.AdvanceOrder, clone);
                }
                // Set after the proxy was created and added, so printing sees the scheduled
                // order's original location rather than the one the proxy was created with.
                proxySession.LocationId = originalLocationId;
                // Runs whether or not the order was vaulted. Print failures are logged inside and
                // never abort processing.
                PrintChecksAfterVault(scheduledSession, proxySession, deviceId);

                return proxySession;
            }
            catch (Exception ex)
            {
                Log.Error(ex);

                //Undo changes to scheduled session for retry
                scheduledSession = originalSession;
                throw;
            }
        }

        private void ApplyDepositToSession(UserSession userSession, decimal depositAmount)
        {
            if (depositAmount > decimal.Zero)
            {
                // The session id is passed as the vault id here, and the vault's returned id
                // becomes the reference used later for debits.
                userSession.VaultReferenceId = DepositCredit(userSession.SiteId, userSession.SessionId, userSession, depositAmount);
            }
            else if (depositAmount < decimal.Zero)
            {
                DepositDebit(userSession.SiteId, userSession, userSession.VaultReferenceId, depositAmount);
            }
        }

        public Guid DepositCredit(UserSession userSession, Guid ownerId)
        {
            Log.DebugFormat("VaultDepositPayment called, sessionId = {0}, owerId = {1}", userSession.SessionId, ownerId);
            decimal depositAmount = GetTotalDepositFromSession(userSession);

            return DepositCredit(userSession.SiteId, ownerId, userSession, depositAmount);
        }

        public Guid DepositCredit(Guid siteId, Guid vaultId, UserSession userSession, decimal amount)
        {
            Log.DebugFormat("DepositCredit, SessionId = {0}, Amount = ¤{1}", userSession, amount);

            // A zero or negative amount makes no vault call and returns the vault id that was
            // passed in.
            if (amount > decimal.Zero)
            {
                CreditRequest credit = new CreditRequest
                {
                    TransactionRequestId = Guid.NewGuid(),
                    VaultId = vaultId,
                    SessionId = userSession.SessionId,
                    SiteId = siteId,
                    CheckId = Guid.Empty,
                    ObjectId = Guid.Empty,
                    RequestedAmount = amount
                };

                TransactionResult vaultCreditResult = VaultManager.Instance.Credit(userSession.SessionId, credit, userSession);

                if (vaultCreditResult.Status != CreditTransactionResultStatus.Approved)
                {
                    throw new FaultException<RenrotecInvalidOrderOperationException>(new RenrotecInvalidOrderOperationException(vaultCreditResult.ResultCode.ToString()), CommonResource.faultreason_VaultPaymentDeclined);
                }

                // The vault may assign its own id, and that id, not the requested one, is returned
                // to the caller.
                vaultId = vaultCreditResult.VaultId;
            }

            return vaultId;
        }

        public void DepositDebit(Guid siteId, UserSession userSession, Guid vaultId, decimal amount)
        {
            Log.DebugFormat("VaultDepositRefund, SessionId = {0}, VaultId = {1}, Amount = ¤{2}", userSession, vaultId, amount);

            DebitRequest debit = new DebitRequest
            {
                TransactionRequestId = Guid.NewGuid(),
                VaultId = vaultId,
                SessionId = userSession.SessionId,
                SiteId = siteId,
                CheckId = Guid.Empty,
                ObjectId = Guid.Empty,
                RequestedAmount = Math.Abs(amount)
            };

            TransactionResult vaultDebitResult = VaultManager.Instance.DebitVault(userSession.SessionId, debit, userSession);

            if (vaultDebitResult.Status != CreditTransactionResultStatus.Approved)
            {
                throw new FaultException<RenrotecInvalidOrderOperationException>(new RenrotecInvalidOrderOperationException(vaultDebitResult.ResultCode.ToString()), CommonResource.faultreason_VaultPaymentDeclined);
            }
        }

        public static decimal GetTotalDepositFromSession(UserSession session)
        {
            decimal totalDeposits = decimal.Zero;

            // Each check adds the summed ExtendedPrice of its Deposit lines and of its DepositRefund
            // lines. Other menu item types are not counted.
            foreach (Check check in session.GetReadOnlyCheckList())
            {
                IList<OrderItem> orderItems = check.GetOrderItemList();
                if (orderItems.Any(oi => oi.MenuItemType == MenuItemType.Deposit))
                {
                    totalDeposits += orderItems.Where(o => o.MenuItemType == MenuItemType.Deposit)
                                               .Sum(x => x.ExtendedPrice);
                }

                if (orderItems.Any(oi => oi.MenuItemType == MenuItemType.DepositRefund))
                {
                    totalDeposits += orderItems.Where(o => o.MenuItemType == MenuItemType.DepositRefund)
                                               .Sum(x => x.ExtendedPrice);
                }
            }

            return totalDeposits;
        }

        /// <summary>
        /// Retrieves vaulted session from database and 
        /// sets up UserSession like received session to other 
        /// venues. Returns tendered check in master users session.
        /// </summary>
        /// <param name="siteId">Original Site ID needed on retrieval.</param>
        /// <param name="deviceId">Device ID of the device that is retrieving the check from the vault</param>
        /// <param name="transactionId">Transaction ID of session stored in vault</param>
        /// <returns>User Session object that was stored in vault</returns>
        public UserSession RetrieveVaultedSession(Guid siteId, Guid deviceId, int transactionId)
        {
            Log.DebugFormat("RetrieveVaultedSession called. siteId={0}, deviceId={1}, transactionId={2}", siteId, deviceId, transactionId);
            UserSession us = VaultManager.Instance.GetVaultSession(siteId, transactionId);
            return ProcessReceivedVaultSession(us, deviceId);
        }

        /// <summary>
        /// Retrieves vaulted session from database and 
        /// sets up UserSession like received session to other 
        /// venues. Returns tendered check in master users session.
        /// </summary>
        /// <param name="siteId">Original Site ID needed on retrieval.</param>
        /// <param name="deviceId">Device ID of the device that is retrieving the check from the vault</param>
        /// <param name="sessionId">Session ID of session stored in vault</param>
        /// <returns>User Session object that was stored in vault</returns>
        public UserSession RetrieveVaultedSession(Guid siteId, Guid deviceId, Guid sessionId)
        {
            Log.DebugFormat("RetrieveVaultedSession called. siteId={0}, deviceId={1}, sessionId={2}", siteId, deviceId, sessionId);
            UserSession us = VaultManager.Instance.GetVaultSession(siteId, sessionId);
            return ProcessReceivedVaultSession(us, deviceId);
        }

        public void RetrieveAndRescheduleVaultSessions(Guid siteId, Guid deviceId)
        {
            // Only sessions filed under the current business date's calendar day are fetched.
            var businessDate = ApplicationSettings.GetCurrentBusinessDateAsDateTimeLocalPleaseDoNotUseThis();
            Log.DebugFormat("RetrieveAndRescheduleVaultSessions called. siteId={0}, deviceId={1}, currentBusinessDate={2}", siteId, deviceId, businessDate);

            var us = VaultManager.Instance.GetVaultSessionsByDate(siteId, businessDate.Date);
            Log.DebugFormat("Advance orders retreived from vault: {0}", us != null ? us.Count.ToString() : "0");

            if(us != null && us.Any())
            {
                foreach(var vaultedSession in us)
                {
                    ProcessReceivedVaultSession(vaultedSession, deviceId);
                }
                //Forcing a snapshot in this fashion, we lose some of the benefits of taking a snapshot, but
                //we preserve HA functionality for Shared Usersessions
                sessionManager.SnapshotSession();
            }
        }

        private UserSession ProcessReceivedVaultSession(UserSession us, Guid deviceId)
        {
            // The id is captured before the null check so the fault message and the recovery path
            // below can both use it.
            Guid sessionId = us != null ? us.SessionId : Guid.Empty;
            //User Session cannot be null
            if (us == null)
            {
                throw new FaultException<RenrotecInvalidSessionException>(
                    new RenrotecInvalidSessionException(
                        string.Format("Session was not found, session:{0}", sessionId)),
                        CommonResource.faultreason_InvalidSession);
            }

            us.DeviceId = deviceId;
            Log.DebugFormat("Adding advance order to siteId:{0}, session:{1}", us.SiteId, us.SessionId);
            // A new session manager instance does the add, while the recovery path uses the field
            // instance.
            var sm = SessionManager.CreateInstance();
            try
            {
                sm.AddForeignSessionAndPark(us, OrderType.ServiceOrder);
                Log.DebugFormat("Foreign session added to session store: sessionId = {0}, originatingSiteId = {1}", us.SessionId, us.OriginatingSiteId);

                // This runs after the session is parked, so the stored session may already carry a
                // party size of 0.
                if (us.NumberInParty == 0)
                {
                    us.NumberInParty = 1;
                }

                UpdateLocalScheduler(us, deviceId, false);
            }
            catch (Exception exception)
            {
                Log.Error(exception);
                Log.ErrorFormat("Error processing received vault session {0}, re-adding to the vault.", sessionId);
                // Recovery brings the session back from the parked state if needed, puts it back
                // into the vault, and removes it from the store only when the vault add succeeds.
                // The original exception is then always rethrown.
                UserSession sessionFromSessionManager = GetUserSession(sessionId);
                if (sessionFromSessionManager == null &&
                    sessionManager.UnparkUserSessionWithoutLocation(sessionId, Guid.Empty))
                {
                    sessionFromSessionManager = GetUserSession(sessionId);
                }
                if (sessionFromSessionManager != null && VaultManager.Instance.AddVaultSession(sessionFromSessionManager))
                {
                    sessionManager.DeleteUserSession(sessionId, true);
                }
                throw;
            }

            return us;
        }

        /// <summary>
        /// There are two prints to consider
        /// 
        /// 1.) We wish to print a Kitchen Ticket post-vault force reprint on schedule session
        /// 2.) We wish to reprint the Enabled Print type on the Cafe Cashier post-vault
        ///     a.) If Onsite only print the onsite receipts
        ///
        /// </summary>
        /// <param name="scheduled"></param>
        /// <param name="proxy"></param>
        /// <param name="deviceId"></param>
        private void PrintChecksAfterVault(UserSession scheduled, UserSession proxy, Guid deviceId)
        {
            Log.DebugFormat("PrintChecksAfterVault called scheduledsessionId = {0}, proxysessionId = {1}, deviceId = {2}", scheduled.SessionId, proxy.SessionId, deviceId);

            try
            {
                IPrintEngineManager printEngine = PrintEngineManager.Instance;
                //1.) Print the Kitchen Reciept
                if (scheduled.IsAdvanceOrderWithoutChecks) {
                    printEngine.PrintAdvanceOrderReceipt(scheduled, deviceId, Guid.Empty, false);
                }

                foreach (Check check in proxy.Checks)
                {
                    //If onsite payments exist, we handle printing by printing each payment individually
                    if (check.PrintablePayments().Count() > 0) {
                        foreach (Payment payment in check.PrintablePayments()) {
                            printEngine.PrintPaymentReceipt(proxy, deviceId,
                                        new Receipt {
                                            CheckId = check.CheckId,
                                            PaymentId = payment.PaymentId,
                                            DestinationType = ReceiptDestinationType.Offsite,
                                        }, true, Guid.Empty);
                        }
                        continue;
                    }
                    printEngine.PrintOrderReceipt(proxy, deviceId, check.CheckId, true, true, false, 0, Guid.Empty, false);
                }
            }
            catch (Exception exception)
            {
                Log.Error(exception);
            }
        }
        
        private UserSession CreateSessionAndMoveDepositChecks(UserSession originalSession, Guid deviceId)
        {
            Log.DebugFormat("CreateSessionAndMoveChecks, SessionId = {0}, DeviceID = {1}", originalSession.SessionId, deviceId);

            ISessionManager sessionManager = SessionManager.CreateInstance();
            // The proxy takes a fresh transaction number, and the original's transaction id is
            // kept only as ExternalReference below.
            UserSession adminSession = UserSession.Create(originalSession.DeviceId, Guid.Empty, Guid.Empty, _transactionManager.GenerateTransactionNumber());
            adminSession.MasterCheck.BusinessDate = ApplicationSettings.GetCurrentBusinessDateAsDateTimeLocalPleaseDoNotUseThis();

            adminSession.NumberInParty = originalSession.NumberInParty;
            adminSession.DeviceId = deviceId;
            adminSession.SiteId = originalSession.SiteId;
            adminSession.OriginatingSiteId = originalSession.SiteId;

            // The proxy must be in the store before MoveDepositChecks runs, since that call moves
            // checks into it by session id.
            sessionManager.AddForeignSession(adminSession, OrderType.ServiceOrder);
            // A session without checks has nothing to move, so the move call is skipped.
            if (originalSession.CheckCount > 0)
            {
                sessionManager.MoveDepositChecks(originalSession.SessionId, adminSession.SessionId, deviceId);
            }

            adminSession.ExternalReference = originalSession.TransactionId.ToString(CultureInfo.InvariantCulture);
            
            // Source location and server are copied only where the proxy has none, so values
            // already set on the proxy are never overwritten.
            if (adminSession.MasterCheck.SourceLocationId == Guid.Empty)
                adminSession.MasterCheck.SourceLocationId = originalSession.MasterCheck.SourceLocationId;

            if (adminSession.MasterCheck.ServerId == Guid.Empty &&
                originalSession.MasterCheck.ServerId != Guid.Empty)
            {
                adminSession.MasterCheck.ServerId = originalSession.MasterCheck.ServerId;
            }

            Log.DebugFormat("CreateProxySession: SessionId = {0}, CheckNumber = {1}", adminSession.SessionId, adminSession.MasterCheck.CheckNumber);

            return adminSession;
        }

        private void VaultAdvanceOrder(UserSession userSession)
        {
            Log.DebugFormat("VaultAdvanceOrder, SessionId = {0}", userSession.SessionId);

            try
            {
                if (!userSession.MasterCheck.SubmitToKitchenTime.HasValue)
                {
                    // Without a kitchen time, one is calculated from the pickup time, or from now
                    // when no pickup time exists.
                    userSession.MasterCheck.SubmitToKitchenTime =
                        new ScheduleManager(_cacheManager).CalcScheduledSubmitToKitchenTime(userSession, userSession.MasterCheck.PickupTime.HasValue ? userSession.MasterCheck.PickupTime.Value : System.DateTime.Now);
                }

                VaultManager.Instance.AddVaultSession(userSession);
                // The session lives either in the vault or in the session store, never both. It is
                // deleted only after AddVaultSession returns.
                SessionManager.CreateInstance().DeleteUserSession(userSession.SessionId, true);
            }
            catch (Exception ex)
            {
                Log.Error(ex);
                throw;
            }
        }

        private static void SendAdvanceOrder(UserSession userSession, Guid deviceId)
        {
            //We no longer want to send the user session out onto the LAN
        }
    }
}
