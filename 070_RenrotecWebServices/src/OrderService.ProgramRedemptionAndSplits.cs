/*
 * Exposes order-service endpoints for redeeming program adjustments, check gratuities, preparing
 * and listing online takeout orders, attaching sessions to locations, splitting check items,
 * setting transaction type, associating customers and reading scale weights. Most public methods
 * validate the session and device through Validators, resolve the UserSession through
 * _orderManager.GetUserSession and delegate to _orderManager, _sessionService or _scaleManager.
 * Program redemption responses are completed with per-check tax figures read back from the session
 * after the redemption calls, so that lookup must come last. Online takeout preparation changes
 * the session in place: site, display names, pickup time, order type, kitchen submit time and
 * transaction number, in that order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;
using Renrotec.DAL;
using Renrotec.DAL.DTO;
using Renrotec.DAL.DTO.Customer;
using Renrotec.DAL.DTO.OrderItems;
using Renrotec.DAL.DTO.Payments;
using Renrotec.Common;
using Renrotec.Common.Exceptions;
using Renrotec.Common.Exceptions.Resources;
using Renrotec.Common.Session;
using Renrotec.Common.Utils;
using Renrotec.Common.WCF;
using Renrotec.CouponManagement;
using Renrotec.OnlineOrderManagement;
using Renrotec.OnlineOrderManagement.Messages;
using Renrotec.ScheduleManagement;
using Renrotec.WebServices.Performance;
using Renrotec.WebServices.ValidationHandlers;
using Renrotec.WebServices.WCF;
using Renrotec.OrderManagement.Data;
using CheckExtensions = CyvoFen.OrderEntry.CalculationEngine.CheckExtensions;
using CyvoFen.OrderEntry.CalculationEngine;


using log4net;

using Audit.WCF;
using AdjustmentType = Renrotec.DAL.DTO.AdjustmentType;
using OrderType = Renrotec.DAL.DTO.OrderType;

namespace Renrotec.WebServices
{
    public partial class OrderService : IOrderService
    {
        #region Coupons

        /// <summary>
        /// Checks the coupon arguments in a fixed order and throws ArgumentException at the first
        /// failure: an empty session id, then an empty user id, then a coupon id of zero or less
        /// (couponId 0 and -3 are both rejected, 1 passes).
        /// </summary>
        private void ValidateArgumentsForCouponRedemption(Guid sessionId, Guid userId, int couponId)
        {
            if (sessionId == Guid.Empty)
                throw new ArgumentException("sessionId cannot be empty guid");

            if (userId == Guid.Empty)
                throw new ArgumentException("userId cannot be empty guid");

            if (couponId <= 0)
                throw new ArgumentException("Invalid coupon ID");
        }

        #region Programs

        /// <summary>
        /// 10.3043 - Add program adjustment to the list of orderItems
        /// </summary>
        public RedeemProgramAdjustmentResponse RedeemOrderItemProgramAdjustmentByCardNumber(Guid sessionId, Guid userId, Guid deviceId, List<OrderAdjustment> adjustments, string cardNumber, bool isCombo)
        {
            // Builds the log text by joining every adjustment's reason id with commas, so the
            // adjustments list is read here, before the session and device are validated.
            Log.DebugFormat("RedeemOrderItemProgramAdjustmentByCardNumber called:  SessionId = {0}, DeviceID = {1}, adjustmentReasonId = {2}",
                sessionId, deviceId, string.Join(", ", adjustments.Select(oi => oi.AdjustmentReasonId).ToArray()));

            // Session and device are validated before any redemption work is done; the true
            // argument selects the throwing option named by the validator method.
            Validators.ValidateSessionAndDeviceWithThrowExceptionOption(sessionId, deviceId, true);
            var result = new RedeemProgramAdjustmentResponse();
            var redeemProgramAdjustmentResponse = new List<RedeemProgramAdjustmentResponse>();
            var addOrderItemAdjustmentResponses = new List<AddOrderItemAdjustmentResponse>();
            // Redeems each adjustment separately, in list order and with the same card number,
            // resolving the session again on every pass; the item-level adjustment responses from
            // all redemptions are flattened into one list.
            foreach (var adjustmentItem in adjustments)
            {
                var redeemedProgram = _orderManager.RedeemOrderItemProgramAdjustmentByCardNumber(
                    _orderManager.GetUserSession(sessionId), userId, deviceId, adjustmentItem, cardNumber);
                redeemProgramAdjustmentResponse.Add(redeemedProgram);
                addOrderItemAdjustmentResponses.AddRange(redeemedProgram.AddOrderItemAdjustmentResponses);
            }

            // Program enrollments come only from the last redemption's response; with an empty
            // adjustments list no redemption runs and ProgramEnrollments keeps the value the new
            // response was created with.
            if (redeemProgramAdjustmentResponse.Any()) result.ProgramEnrollments = redeemProgramAdjustmentResponse.Last().ProgramEnrollments;
            result.AddOrderItemAdjustmentResponses = addOrderItemAdjustmentResponses;
            // Tax figures are read only after all redemptions have run, so they reflect the checks
            // as adjusted, with one entry per distinct check found in the session.
            result.CheckTaxResponses = GetCheckTaxInfoToResponse(sessionId, adjustments);
            return result;
        }

        /// <summary>
        /// 10.3044 - Add program adjustment to the list of checks
        /// </summary>
        public RedeemProgramAdjustmentResponse RedeemCheckProgramAdjustmentByCardNumber(Guid sessionId, Guid userId, Guid deviceId, OrderAdjustment adjustment, string cardNumber)
        {
            // This instance is replaced by the order manager's response below; only its
            // declaration type matters.
            RedeemProgramAdjustmentResponse result = new RedeemProgramAdjustmentResponse();

            Log.DebugFormat("RedeemCheckProgramAdjustmentByCardNumber called:  SessionId = {0}, DeviceID = {1}, checkId = {2}, adjustmentReasonId = {3}, adjustmentAmount = {4}",
                            sessionId, deviceId, adjustment.CheckId, adjustment.AdjustmentReasonId, adjustment.AdjustmentAmount);

            Validators.ValidateSessionAndDeviceWithThrowExceptionOption(sessionId, deviceId, true);

            result = _orderManager.RedeemCheckProgramAdjustmentByCardNumber(
                    _orderManager.GetUserSession(sessionId), userId, deviceId, adjustment, cardNumber);
            // Wraps the single adjustment in a list so the shared tax helper can be reused, giving
            // at most one CheckTaxResponse.
            result.CheckTaxResponses = GetCheckTaxInfoToResponse(sessionId, new List<OrderAdjustment>() { adjustment });
            return result;
        }

        /// <summary>
        /// Returns tax totals for each distinct CheckId among the adjustments, in first-seen order,
        /// and skips any check the session manager cannot find. For example, adjustments on checks
        /// A, A and B, where B is no longer in the session, yield a single entry for A.
        /// </summary>
        private List<CheckTaxResponse> GetCheckTaxInfoToResponse(Guid sessionId, List<OrderAdjustment> adjustments)
        {
            var result = new List<CheckTaxResponse>();
            var checkIds = new List<Guid>();
            //Get the distinct checks
            foreach (var adjustment in adjustments)
            {
                // Keeps the first occurrence of each check id, so every check is queried and
                // reported once even when several adjustments target it.
                if (!checkIds.Contains(adjustment.CheckId)) checkIds.Add(adjustment.CheckId); 
            }

            foreach (var checkId in checkIds)
            {
                var check = _sessionManager.GetCheckById(sessionId, checkId);
                if (check == null) continue;
                var taxResponse = new CheckTaxResponse()
                {
                    CheckId = check.CheckId,
                    Tax = check.Tax,
                    TaxOwed = check.TaxOwed,
                    TaxForgiven = check.TaxForgiven
                };
                // Copies the individual tax lines of the check next to the summary totals set just
                // above.
                taxResponse.Taxes.AddRange(check.Taxes);
                result.Add(taxResponse);
            }

            return result;
        }

        /// <summary>
        /// Validates session and device, then passes all arguments, including doNotValidate,
        /// unchanged to the order manager.
        /// </summary>
        public bool ValidateAllAdjustments(Guid sessionId, Guid deviceId, Guid checkId, bool doNotValidate)
        {
            Validators.ValidateSessionAndDeviceWithThrowExceptionOption(sessionId, deviceId, true);
            return _orderManager.ValidateAllAdjustments(sessionId, deviceId, checkId, doNotValidate);
        }

        /// <summary>
        /// Reads the adjustment reason from the database and parses its type name
        /// case-insensitively. It returns Order when the record is missing or its type name is
        /// empty; if parsing fails, Enum.TryParse leaves the enum's default value in adjustmentType
        /// rather than Order.
        /// </summary>
        private static AdjustmentType GetAdjustmentTypeFromReason(Guid reasonId)
        {
            AdjustmentType adjustmentType = AdjustmentType.Order;

            var adjustmentReason = new AdjustmentReasonDal().SelectRecordById(reasonId);
            if (adjustmentReason != null &&
                !string.IsNullOrEmpty(adjustmentReason.AdjustmentType.EnumName))
            {
                Enum.TryParse(adjustmentReason.AdjustmentType.EnumName, true, out adjustmentType);
            }

            return adjustmentType;
        }

        /// <summary>
        /// Returns the AdjustmentType based on the AdjustmentReason for the OrderAdjustment.
        /// </summary>
        /// <param name="sessionId"></param>
        /// <param name="adjustmentId"></param>
        /// <returns></returns>
        private AdjustmentType GetAdjustmentType(Guid sessionId, Guid adjustmentId)
        {
            // Unlike GetAdjustmentTypeFromReason, this looks up the adjustment in the user session
            // and its reason in the cached reason list, with no database read; Order is returned
            // when either lookup finds nothing.
            AdjustmentType adjustmentType = AdjustmentType.Order;

            var adjustment = _adjustmentManager.GetOrderItemAdjustmentFromUserSession(_orderManager.GetUserSession(sessionId), adjustmentId);
            if (adjustment != null)
            {
                var reason = _cacheManager.AdjustmentReasons.FirstOrDefault(ar => ar.AdjustmentReasonId == adjustment.AdjustmentReasonId);
                if (reason != null) adjustmentType = reason.AdjustmentType;
            }

            return adjustmentType;
        }

        /// <summary>
        /// Same pattern as the reason lookup: Order when the menu item or its type is missing,
        /// case-insensitive parsing otherwise, and the enum default if parsing fails.
        /// </summary>
        private static DAL.DTO.MenuItemType GetMenuItemType(Guid menuItemId)
        {
            DAL.DTO.MenuItemType menuItemType = DAL.DTO.MenuItemType.Order;

            var menuItem = new MenuItemDal().SelectRecordById(menuItemId);
            if (menuItem != null && menuItem.MenuItemType != null)
            {
                Enum.TryParse(menuItem.MenuItemType.EnumName, true, out menuItemType);
            }

            return menuItemType;
        }

        /// <summary>
        /// Searches the session's order items by id and returns the first match, or null when none
        /// matches.
        /// </summary>
        private static OrderItem GetOrderItem(Guid sessionId, Guid orderItemId)
        {
            var orderItems = RenrotecServices.SessionMgr.RetrieveOrderItems(sessionId);

            var items = orderItems.Where(x => x.OrderItemId == orderItemId);
            return items.FirstOrDefault();
        }

        /// <summary>
        /// Returns null when the session does not exist or holds no check with this id.
        /// </summary>
        private static Check GetCheck(Guid sessionId, Guid checkId)
        {
            UserSession session = RenrotecServices.SessionMgr.GetUserSession(sessionId);
            if (session == null)
                return null;

            Check check = session.GetCheckById(checkId);
            if (check == null)
                return null;

            return check;
        }

        /// <summary>
        /// Returns the first check in the session whose order items include the given item, or null
        /// if no check contains it.
        /// </summary>
        private static Check GetParentCheck(Guid sessionId, Guid orderItemId)
        {
            var checks = RenrotecServices.SessionMgr.GetChecksBySessionId(sessionId);
            var checksWithItem = checks.Where(c => c.OrderItems.Any(x => x.OrderItemId == orderItemId));
            return checksWithItem.FirstOrDefault();
        }

        #endregion

        #endregion

        /// <summary>
        /// AuditBehavior attaches auditing to this operation; the call resolves the session and
        /// hands the gratuity details straight to the order manager.
        /// </summary>
        [AuditBehavior]
        public CheckGratuityResponse AddCheckGratuity(Guid sessionId, Guid checkId, Guid deviceId, Guid gratuityId, decimal amount)
        {
            Log.DebugFormat("AddCheckGratuity called. SessionId = {0}, checkId={1}, deviceId={2}, gratuityId={3}, amount={4}", sessionId, checkId, deviceId, gratuityId, amount);

            return _orderManager.AddCheckGratuity(_orderManager.GetUserSession(sessionId), checkId, deviceId, gratuityId, amount);
        }

        /// <summary>
        /// Passes the raw session id, not a resolved session, to the order manager.
        /// </summary>
        public List<CheckGratuityResponse> GetUpdatedCheckGratuity(Guid sessionId, Guid checkId, Guid deviceId)
        {
            return _orderManager.GetUpdatedCheckGratuityAmount(sessionId, checkId, deviceId);
        }

        [AuditBehavior]
        public List<CheckGratuityResponse> RemoveCheckGratuity(Guid sessionId, Guid checkId, Guid deviceId, Guid checkGratuityId)
        {
            // Logs the removal request, then delegates with the resolved session; the manager's
            // list of remaining gratuity responses is returned as is.
            Log.DebugFormat("RemoveCheckGratuity called. SessionId = {0}, checkId={1}, deviceId={2}, checkGratuityId={3}", sessionId, checkId, deviceId, checkGratuityId);

            return _orderManager.RemoveCheckGratuity(_orderManager.GetUserSession(sessionId), checkId, deviceId, checkGratuityId);
        }

        /// <summary>
        /// Turns an existing session into an online takeout order for a site. Each guard throws a
        /// FaultException with its own detail type: active checks, no order items, unknown site, or
        /// a pickup time outside kitchen hours. Only after every guard passes are the order type,
        /// submit time and transaction number written.
        /// </summary>
        private UserSession PrepareOnlineTakeoutSession(Guid sessionId, Guid siteId, DateTime pickupTime)
        {
            Log.DebugFormat("PrepareOnlineTakeoutSession called. sessionId={0}, siteId={1}, pickupTime={2}", sessionId, siteId, pickupTime);

            // Validate session
            Validators.ValidateSessionWithThrowExceptionOption(sessionId, true);

            // Determine session
            var session = RenrotecServices.SessionMgr.GetUserSession(sessionId);

            // An empty session is okay. It is being legacy presales. MenuItems are already in session.
            // An active session is not allowed for legacy presales.

            if (session.CheckCount > 0)
            {
                // A session with checks is accepted only if it has exactly one check and that
                // check has at least one applied payment. Two checks, or one check with no
                // payments, raise the active-check fault.
                if (session.CheckCount != 1 || session.Checks[0].AppliedPayments.Count < 1)
                {
                    Log.Debug("Invalid online takeout. Active checks on session.");
                    throw new FaultException<RenrotecPreOrderException>(new RenrotecPreOrderException(CommonResource.faultreason_ActiveCheckNotAllowed),
                                                                     CommonResource.faultreason_ActiveCheckNotAllowed);
                }
            }

            // A session with zero order items is rejected even when it has a paid check.
            if (session.OrderItemCount == 0)
            {
                Log.Debug("Invalid online takeout. Zero order items.");
                throw new FaultException<RenrotecPreOrderException>(new RenrotecPreOrderException(CommonResource.faultreason_InvalidSession), CommonResource.faultreason_EmptySession);
            }

            // Test if destination site valid
            var site = new SiteDal().SelectRecordById(siteId);
            if (site == null)
            {
                Log.Debug("Invalid online takeout. Invalid destination site.");
                throw new FaultException<RenrotecInvalidSiteException>(
                    new RenrotecInvalidSiteException(CommonResource.sites_invalid_site), CommonResource.faultreason_InvalidSite);
            }
            
            // move the session to the site
            session.SiteId = siteId;
            // The server device is registered after the session's site is set and before display
            // names and schedule times are worked out.
            _orderManager.RegisterServerDevice();

            // The master check and its item list are tested for null before their display names
            // are rewritten; the order's items are rewritten in the loop after it.
            if (session.MasterCheck != null && session.MasterCheck.OrderItems != null)
            {
                foreach (var masterCheckItem in session.MasterCheck.OrderItems)
                {
                    masterCheckItem.DisplayName = _orderManager.FixMenuItemDisplayName(masterCheckItem.MenuItemId, masterCheckItem.DisplayName);
                }
            }

            foreach (var orderItem in session.Order.OrderItems)
            {
                orderItem.DisplayName = _orderManager.FixMenuItemDisplayName(orderItem.MenuItemId, orderItem.DisplayName);
            }

            // begin process PickupTime
            ScheduleManager sm = new ScheduleManager(_cacheManager);
            // The requested pickup time is only ever moved later. If 11:00 is requested and the
            // scheduler returns 11:30, 11:30 is used; if 12:00 is requested and the scheduler
            // returns 11:30, 12:00 is kept.
            DateTime pickupDateTime = sm.DetermineValidatePickUpTime(siteId, pickupTime);
            if (DateTime.Compare(pickupTime, pickupDateTime) < 0)
                pickupTime = pickupDateTime;

            // end process PickupTime.
            Log.DebugFormat("Scheduler PickupTime = {0}", pickupTime);

            // Kitchen times are stored as DateTimes, so subtracting the date part leaves the time
            // of day as a TimeSpan: 10:30 on any date becomes 10:30:00.
            TimeSpan kitchenOpenTime = new TimeSpan();
            TimeSpan kitchenCloseTime = new TimeSpan();

            if (site.KitchenOpenTime.HasValue)
                kitchenOpenTime = (site.KitchenOpenTime.Value - site.KitchenOpenTime.Value.Date);
            if (site.KitchenCloseTime.HasValue)
                kitchenCloseTime = (site.KitchenCloseTime.Value - site.KitchenCloseTime.Value.Date);

            // Faults when either kitchen time is unset or the pickup time of day lies outside the
            // inclusive open-to-close range. With open 10:00 and close 21:00, a 21:00 pickup
            // passes and 21:01 is rejected.
            if ((!site.KitchenOpenTime.HasValue || !site.KitchenCloseTime.HasValue) ||
                ((pickupTime.TimeOfDay < kitchenOpenTime) || (pickupTime.TimeOfDay > kitchenCloseTime)))
            {
                Log.DebugFormat("Kitchen Closed Exception: pickupTime={0}, KitchenOpenTime={1}, KitchenCloseTime={2}",
                                                                    pickupTime, kitchenOpenTime, kitchenCloseTime);

                throw new FaultException<RenrotecKitchenClosedException>(
                    new RenrotecKitchenClosedException(CommonResource.kitchen_close), CommonResource.faultreason_KitchenSchedule);
            }

            // Change over to online takeout order
            DateTime submitToKitchenDateTime = sm.CalcScheduledSubmitToKitchenTime(session, pickupTime);

            // The job type is decided from the order type before that order type is overwritten to
            // OnlineTakeout below: sessions already marked OnlineTakeout get the manual job, all
            // others the automatic one.
            JobType jobType = session.MasterCheck.OrderType == OrderType.OnlineTakeout ? JobType.SubmitToKitchenJobManual : JobType.SubmitToKitchenJobAuto;

            // Stores the final pickup time and the computed kitchen submit time on the master
            // check and switches both the check's order type and the session's handling to online
            // takeout.
            session.MasterCheck.PickupTime = pickupTime;
            session.MasterCheck.OrderType = OrderType.OnlineTakeout;
            session.SessionHandling = UserSessionHandling.OnlineTakeout;
            session.MasterCheck.SubmitToKitchenTime = submitToKitchenDateTime;

            // Assign Transaction
            int transactionId = _transactionManager.GenerateTransactionNumber();
            // One generated number serves as the master check number, the session transaction id
            // and, as a string, the external reference.
            session.MasterCheck.CheckNumber = transactionId;
            session.TransactionId = transactionId;
            session.ExternalReference = transactionId.ToString();

            Log.DebugFormat("Online takeout prepared. transactionId={0}", transactionId);

            return session;
        }

        /// <summary>
        /// Builds scheduled order summaries; a null list gives an empty result. A session is
        /// included only when it has a submit-to-kitchen time and either has order items while the
        /// master check lists none, or has any check with order items. A session with three order
        /// items, an empty master check list and a submit time is included; the same session
        /// without a submit time is not.
        /// </summary>
        private List<ScheduledOrderDetail> GetScheduledOrderDetailList(List<UserSession> sessions)
        {
            List<ScheduledOrderDetail> details = new List<ScheduledOrderDetail>();

            if (sessions != null)
            {
                foreach (var userSession in sessions)
                {
                    // Only offer up those with a submit to kitchen time
                    if (userSession.MasterCheck.SubmitToKitchenTime.HasValue &&
                        ((userSession.OrderItemCount > 0 && userSession.MasterCheck.OrderItemListCount == 0) ||
                            (userSession.CheckCount > 0 && userSession.Checks.Exists(c => c.OrderItemListCount > 0))))
                    {
                        // OrderTotal is the master check's expected total from the calculation
                        // engine; ScheduleState is the scheduler's state for the session converted
                        // to int, using a new ScheduleManager for each session.
                        ScheduledOrderDetail detail = new ScheduledOrderDetail()
                        {
                            SessionId = userSession.SessionId,
                            LocationId = userSession.LocationId,
                            OrderItems = new List<OrderItem>(),
                            PickUpTime = userSession.MasterCheck.PickupTime,
                            TransactionId = userSession.TransactionId,
                            ExternalReference = userSession.ExternalReference,
                            OrderTotal = CheckExtensions.GetExpectedCheckTotal(userSession.MasterCheck),
                            DepositedAmount = userSession.DepositPaymentTotal,
                            OrderType = userSession.MasterCheck.OrderType,
                            ScheduledSendToKitchenTime = userSession.MasterCheck.SubmitToKitchenTime,
                            ScheduleState = Convert.ToInt32(new ScheduleManager(_cacheManager).GetScheduleState(userSession.SessionId))
                        };

                        // OrderItems starts as an empty list and is replaced only when the session
                        // has order items; Checks is set only when the session has checks.
                        if (userSession.OrderItemCount > 0) detail.OrderItems = userSession.Order.GetOrderItemList();
                        if (userSession.CheckCount > 0) detail.Checks = userSession.Checks;

                        Customer customerObj = null;
                        // With no customers associated, a placeholder customer with an empty id is
                        // reported; otherwise only the first associated customer is used.
                        if (userSession.Customers.Count == 0)
                        {
                            customerObj = new Customer() {CustomerId = Guid.Empty, FirstName = "Customer", LastName = "Not Associated"};
                        }
                        else
                        {
                            customerObj = userSession.Customers[0];
                        }

                        detail.Customer = customerObj;

                        details.Add(detail);
                    }
                }
            }

            return details;
        }

        /// <summary>
        /// Attaches the session to a location only if the location is valid and no session is
        /// already found there. It still returns true when a session already holds the location,
        /// even though nothing is changed, so true means the session exists and the location is
        /// valid.
        /// </summary>
        public bool LoadUserSession(Guid deviceId, Guid sessionId, Guid locationId)
        {
            bool loaded = false;

            var sessionManager = RenrotecServices.SessionMgr;

            UserSession us = sessionManager.GetUserSession(sessionId);
            if ((us != null) && _tableManager.IsValidLocation(locationId))
            {
                if (sessionManager.GetUserSessionByLocationId(locationId) == null)
                {
                    us.LocationId = locationId;
                    us.MasterCheck.SourceLocationId = locationId;
                    sessionManager.UpdateSession(deviceId, us);
                }

                loaded = true;
            }

            return loaded;
        }

        /// <summary>
        /// The reverse of LoadUserSession: this session's location is cleared only when a session
        /// is found at that location, and true is returned whenever the session exists and the
        /// location is valid.
        /// </summary>
        public bool UnloadUserSession(Guid deviceId, Guid sessionId, Guid locationId)
        {
            bool unloaded = false;

            var sessionManager = RenrotecServices.SessionMgr;

            UserSession us = sessionManager.GetUserSession(sessionId);
            if ((us != null) && _tableManager.IsValidLocation(locationId))
            {
                if (sessionManager.GetUserSessionByLocationId(locationId) != null)
                {
                    us.LocationId = Guid.Empty;
                    us.MasterCheck.SourceLocationId = Guid.Empty;
                    sessionManager.UpdateSession(deviceId, us);
                }

                unloaded = true;
            }

            return unloaded;
        }

        #region Online Takeout

        /// <summary>
        /// Receive an online takeout order from any online application including website, call center via local iPOS
        /// </summary>
        /// <param name="msg">OnlineOrder Message data object</param>
        /// <returns>StatusTypes of ReceiveOrderResult</returns>
        public StatusTypes ReceiveOrder_Online(OnlineOrderMessage msg)
        {
            // The session carried by the message is used as received, without validation, after
            // its null tax lists are filled in.
            Log.DebugFormat("ReceiveOrder_Online(), From = {0}",msg.Originator);

            /* A session will be supplied and sent here if the session is valid. We no longer need to 
             * validate it, just instantiate it.*/
	        var sentUserSession = msg.UserSession;

            //sanitize user session, meaning that null references need to be instantiated
            SanitizeSessionFromOnlineOrdering(sentUserSession);

            // Starts as ManagerException and is replaced by the order manager's result before it
            // is returned.
            var statusCode = StatusTypes.ManagerException;
	        var oldSessionId = Guid.Empty;

            Log.DebugFormat("Web Session Received, SessionId = {0}, OriginatingSiteId = {1}",
                            sentUserSession.SessionId, sentUserSession.OriginatingSiteId);

            // Receive the online order and prepare it for submit to kitchen
            statusCode = _orderManager.ReceiveOnlineOrder(sentUserSession);

            return statusCode;
        }

        /// <summary>
        /// Gives every check an empty tax list in place of a null one; a null Checks collection is
        /// left as it is.
        /// </summary>
        private void SanitizeSessionFromOnlineOrdering(UserSession userSession)
        {
            if (userSession.Checks == null)
                return;

            foreach (var check in userSession.Checks)
            {
                if (check.Taxes == null)
                    check.Taxes = new List<CheckTax>();
            }
        }
        #endregion Online Takeout


        #region SPLIT ORDER ITEM

        /// <summary>
        /// Splits a specified number of units off of an order item into a new order item
        /// </summary>
        /// <param name="sessionId"></param>
        /// <param name="deviceId"></param>
        /// <param name="checkId"></param>
        /// <param name="itemsWithCounts">Order items with the unit counts to split them into</param>
        /// <param name="userId"></param>
        public List<OrderItem> SplitCheckItems(Guid sessionId, Guid deviceId, Guid checkId, List<SplitOrderItemRequest> itemsWithCounts, Guid? userId)
        {
            // Logs the item ids being split, validates session and device, then delegates with the
            // resolved session.
            Log.DebugFormat("SplitCheckItems: Items {0} on sessionId {1} checkId {2}",
                                        string.Join(", ", itemsWithCounts.Select(i => i.OrderItemId)), sessionId, checkId);
            Validators.ValidateSessionAndDeviceWithThrowExceptionOption(sessionId, deviceId, true);

            return _orderManager.SplitCheckItems(_orderManager.GetUserSession(sessionId), deviceId, checkId, itemsWithCounts, userId);
        }

        /// <summary>
        /// Wraps a single two-way split into the list form used by SplitCheckItems, converting the
        /// float quantities to decimals: left 1.5 and right 0.5 become SplitCounts [1.5, 0.5].
        /// </summary>
        public List<OrderItem> SplitCheckItem(Guid sessionId, Guid deviceId, Guid checkId, Guid purchasedItemId, float leftQuantity, float rightQuantity, Guid? userId)
        {
            Log.DebugFormat("SplitCheckItem: Item {0}, Left Quantity: {1}, Right Quantity: {2}", purchasedItemId, leftQuantity, rightQuantity);

            var itemWithCounts = new List<SplitOrderItemRequest>();

            itemWithCounts.Add(new SplitOrderItemRequest()
            {
                OrderItemId = purchasedItemId,
                SplitCounts = new List<decimal>() {Convert.ToDecimal(leftQuantity), Convert.ToDecimal(rightQuantity)}
            });

            return SplitCheckItems(sessionId, deviceId, checkId, itemWithCounts, userId);
        }
         #endregion
         #region Transaction Type ----------------------------------------------------

        /// <summary>
        /// Validates session and device, then records the transaction type through the session
        /// manager.
        /// </summary>
        public void SetSuspenseListOrderTransactionType(Guid sessionId, Guid deviceId, OrderTransactionType type)
        {
            Validators.ValidateSessionAndDeviceWithThrowExceptionOption(sessionId, deviceId, true);
            RenrotecServices.SessionMgr.SetOrderTransactionType(sessionId,deviceId,type);
        }
        #endregion

        #region CustomerToSession Endpoins 

        /// <summary>
        /// Associate a customer with a session.
        /// </summary>
        /// <param name="sessionId"></param>
        /// <param name="customerId"></param>
        /// <param name="userId"></param>
        [Obsolete("Use SessionService::AssociateCustomerObjectWithSession")]
        public bool AssociateCustomerToSession(Guid sessionId, Guid customerId, Guid userId)
        {
            // Validates the session, removes any customer association by passing an empty customer
            // id, then looks up the customer and associates and checks it in. Because removal
            // comes first, an unknown customer id leaves the session with no customer before the
            // invalid-customer exception is thrown.
            Log.DebugFormat("AssociateCustomerToSession called:  SessionID = {0}, CustomerId = {1}", sessionId, customerId);

            Validators.ValidateSessionWithThrowExceptionOption(sessionId, true);

            // Disassociate the customer with no customer ID supplied
            DisassociateCustomerFromSession(sessionId, Guid.Empty);

            var customer = _customerManager.GetCustomerByCustomerId(customerId, userId);
            if (customer == null)
                throw RenrotecExceptionWrapper.Throw(new RenrotecInvalidCustomerException(CommonResource.customer_object_was_null));

            Log.DebugFormat("AssociateCustomerToSession:  Customer Email = {0}", customer.EmailAddress);
            // The association runs under the system user id, with the caller's userId passed
            // alongside it.
            _sessionService.AssociateCustomerWithSessionAndCheckIn(sessionId, Guid.Empty, SystemSettings.RenrotecSystemUserId, customer, userId);
            return true;
        }

        /// <summary>
        /// 10.1908 - Disassociates a customer from a current session.
        /// </summary>
        /// <param name="sessionId"></param>
        /// <param name="customerId"></param>
        [Obsolete("UseSessionService::DisassociateCustomerFromSession")]
        public bool DisassociateCustomerFromSession(Guid sessionId, Guid customerId)
        {
            Validators.ValidateSessionWithThrowExceptionOption(sessionId, true);
            return _sessionService.DisassociateCustomerFromSession(sessionId, customerId);
        }

        /// <summary>
        /// Forwards with an empty user id to the general association method.
        /// </summary>
        [Obsolete("Use SessionService::AssociateCustomerWithSession_Online")]
        public bool AssociateCustomerToSession_Online(Guid sessionId, Guid customerId)
        {
            return AssociateCustomerToSession(sessionId, customerId, Guid.Empty);
        }


        /// <summary>
        /// Forwards unchanged to the general disassociation method.
        /// </summary>
        [Obsolete("Use SessionService::DisassociateCustomerFromSession_Online")]
        public bool DisassociateCustomerFromSession_Online(Guid sessionId, Guid customerId)
        {
            return DisassociateCustomerFromSession(sessionId, customerId);
        }

        #endregion
        #region Weight based ordering


        /// <summary>
        /// Each ApiValidation attribute names a parameter and the validator type applied to it;
        /// this method returns only the Value of the Weight reported by the scale manager.
        /// </summary>
        [ApiValidation("menuItemId", typeof(WeightedMenuItemValidator))]
        [ApiValidation("deviceId", typeof(DeviceValidator))]
        [ApiValidation("sessionId", typeof(SessionValidator))]
        public decimal GetNetWeight(Guid sessionId, Guid deviceId, Guid menuItemId)
        {
            return _scaleManager.GetNetWeight(deviceId, menuItemId).Value;
        }

        /// <summary>
        /// Returns the whole Weight object from the scale manager rather than only its value.
        /// </summary>
        public Weight GetScaleNetWeight(Guid sessionId, Guid deviceId, Guid menuItemId)
        {
            return _scaleManager.GetNetWeight(deviceId, menuItemId);
        }

        #endregion

    }
}
