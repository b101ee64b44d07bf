/*
 * Service operations for advance (scheduled) orders, coupons, item locks and combined check
 * submission on the order service. Advance order lookups combine parked sessions from the live
 * session store with sessions read from the vault when the requested range reaches past the
 * current business date. Retrieval by transaction id attaches the device to the session's location
 * before unparking the order. Coupon and adjustment methods validate their inputs and cached
 * reference data, then pass the work to the coupon manager. Item lock calls go to the session
 * manager and log failures before rethrowing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;
using System.Threading.Tasks;
using Renrotec.AuditLogManagement;
using Renrotec.Common;
using Renrotec.Common.Session;
using Renrotec.Common.Utils;
using Renrotec.CouponManagement;
using Renrotec.CouponManagement.Contracts;
using Renrotec.DAL.DTO;
using Renrotec.DAL.DTO.OrderItems;
using Renrotec.DAL.DTO.Payments;
using Renrotec.MoneyManagement;
using Renrotec.OfferManagement;
using Renrotec.OfferManagement.Contracts;
using Renrotec.OrderManagement;
using Renrotec.OrderManagement.Data;
using Renrotec.PrintEngine.PrintManagement;
using Renrotec.PricingEngine;
using Renrotec.TransactionManagement;

using Renrotec.Common.Exceptions;
using Renrotec.Common.Exceptions.Resources;
using Renrotec.Common.WCF;
using Renrotec.TableManagement;
using Renrotec.SessionManagement;
using Renrotec.WebServices.Data;
using Renrotec.WebServices.Performance;
using Renrotec.WebServices.WCF;
using log4net;
using System.ServiceModel.Discovery;
using Renrotec.ServiceAgent.TorveTec;
using System.IdentityModel.Tokens;
using Renrotec.SocketManagement;

namespace Renrotec.WebServices
{
    public partial class OrderService : IOrderService
    {
        /// <summary>
        /// Returns scheduled order details for a business date range. The result can mix live
        /// parked sessions and vaulted sessions, and the caller sees them as one list.
        /// </summary>
        public List<Renrotec.DAL.DTO.OrderItems.ScheduledOrderDetail> GetAdvanceOrderDetails(Guid deviceId, DateTime businessStartDate, DateTime businessEndDate)
        {
            Log.DebugFormat("GetAdvanceOrderDetails called. deviceId={0}, businessStartDate={1}, businessEndDate={2}", deviceId, businessStartDate, businessEndDate);

            // DateTime.Now.Date.TimeOfDay is always zero, so only a value carrying a time of day
            // is mapped to its configured business date. For example, 00:00 on a given day passes
            // through unchanged, while 10:00 on that day goes through
            // GetConfiguredBusinessDateLegacy.
            if (businessStartDate.TimeOfDay != DateTime.Now.Date.TimeOfDay)
                businessStartDate = ApplicationSettings.GetConfiguredBusinessDateLegacy(businessStartDate);

            if (businessEndDate.TimeOfDay != DateTime.Now.Date.TimeOfDay)
                businessEndDate = ApplicationSettings.GetConfiguredBusinessDateLegacy(businessEndDate);

            // The device is validated after the dates are normalized and before any store is
            // queried. An unknown device fails here.
            Validators.ValidateDeviceWithThrowExceptionOption(deviceId);

            // Past ranges are rejected with a fault: the start date, or the end value, must not be
            // earlier than today's calendar date.
            if (businessStartDate.Date < DateTime.Now.Date || businessEndDate < DateTime.Now.Date)
            {
                throw new FaultException<RenrotecInvalidDataException>(new RenrotecInvalidDataException(CommonResource.date_Out_of_Bounds), CommonResource.faultreason_InvalidDateRange);
            }

            // This is the business date as a midnight DateTime. It decides whether the live
            // session store and the vault are each consulted.
            var bussinessDate = ApplicationSettings.GetCurrentBusinessDateAsDateTimeLocalPleaseDoNotUseThis().Date;
            var ordersInTheRequestedDate = new List<UserSession>();
            var searchManager = new SearchManager();

            // Parked advance orders that are not yet sent to the kitchen have no date filter. They
            // are included only when the requested range covers the current business date.
            if (businessStartDate <= bussinessDate && businessEndDate >= bussinessDate)
                ordersInTheRequestedDate.AddRange(searchManager.GetParkedUserSessionsBySessionHandling(UserSessionHandling.AdvanceOrder, OrderEntryInstanceContext.UserIsEnlistedInTraining).Where(us => !us.MasterCheck.SubmitToKitchenTime.HasValue).ToArray());
            // Parked advance orders that have already been sent to the kitchen are matched by the
            // business date of their pickup time, checked against both ends of the range. Orders
            // without a pickup time are excluded.
            ordersInTheRequestedDate.AddRange(searchManager.GetParkedUserSessionsBySessionHandling(UserSessionHandling.AdvanceOrder, OrderEntryInstanceContext.UserIsEnlistedInTraining).Where(us => us.MasterCheck.PickupTime.HasValue && us.MasterCheck.SubmitToKitchenTime.HasValue && ApplicationSettings.GetConfiguredBusinessDateLegacy(us.MasterCheck.PickupTime.Value) >= businessStartDate && ApplicationSettings.GetConfiguredBusinessDateLegacy(us.MasterCheck.PickupTime.Value) <= businessEndDate).ToArray());
            Log.DebugFormat("AdvanceOrders in session store for {0} to {1}: {2}", businessStartDate.ToShortDateString(), businessEndDate.ToShortDateString(), ordersInTheRequestedDate.Count);

            // The vault is read only when the range ends after the current business date. A
            // request for today alone uses only the session store.
            if (businessEndDate.Date > bussinessDate)
            {
                var vaultedOrders = RenrotecServices.VaultMgr.GetVaultSessionsViewByDateRange(_cacheManager.CurrentSite.SiteId, businessStartDate, businessEndDate);
                // ToList forces the Select to run, so every vaulted session has its LocationId
                // cleared to Guid.Empty before it is merged.
                vaultedOrders.Select(vs => { vs.LocationId = Guid.Empty; return vs; }).ToList();
                Log.DebugFormat("AdvanceOrders in vault store for {0} to {1}: {2}", businessStartDate.ToShortDateString(), businessEndDate.ToShortDateString(), vaultedOrders.Count);
                ordersInTheRequestedDate.AddRange(vaultedOrders.ToArray());
            }
            // Parked and vaulted sessions are converted together. The result follows the order in
            // which they were added.
            return GetScheduledOrderDetailList(ordersInTheRequestedDate);
        }

        /// <summary>
        /// Finds an advance order by transaction id and unparks it onto the device's current
        /// location. Returns that location id on success, and Guid.Empty if the unpark returns
        /// Guid.Empty.
        /// </summary>
        public async Task<Guid> RetrieveAdvanceOrderByTransactionId(Guid deviceId, int transactionId)
        {
            Validators.ValidateDeviceWithThrowExceptionOption(deviceId);

            UserSession currentSession = _sessionManager.GetUserSessionByDeviceId(deviceId);
            // The user check runs against the session looked up by device, before the null test
            // below.
            OrderEntryInstanceContext.ValidateUserCanActOnSession(currentSession);

            if (currentSession == null)
            {
                throw new FaultException<RenrotecDeviceNotAttachedException>(new RenrotecDeviceNotAttachedException(String.Format(CommonResource.session_invalid_device_location, deviceId)),
                    CommonResource.faultreason_InvalidSession);
            }

            // The location is captured from the device's current session. It becomes the location
            // the retrieved order is unparked onto and returned to the caller.
            Guid locationId = currentSession.LocationId;

            // we first look for it in the requesting session store

            var searchManager = new SearchManager();
            var parkedAdvanceOrder = searchManager.GetParkedUserSessionsBySessionHandling(UserSessionHandling.AdvanceOrder, OrderEntryInstanceContext.UserIsEnlistedInTraining).FirstOrDefault(us => us.TransactionId == transactionId);

            // then if we don't find it, we do a query into the vault tables, and pull it directly from the vault
            if (parkedAdvanceOrder == null)
                parkedAdvanceOrder = _orderManager.RetrieveVaultedSession(_cacheManager.CurrentSite.SiteId, deviceId, transactionId);

            if (parkedAdvanceOrder == null)
            {
                throw new FaultException<RenrotecInvalidSessionException>(new RenrotecInvalidSessionException(String.Format(CommonResource.session_invalid_session, transactionId)),
                    CommonResource.faultreason_InvalidSession);
            }

            // The device is attached to the location before unparking, so the unpark sees the
            // device at that location.
            _tableManager.AttachDeviceToLocation(deviceId, locationId, OrderEntryInstanceContext.UserId, false);
            // The fourth argument is Guid.Empty. Success is judged only by whether UnparkSession
            // returns a non-empty id.
            return await UnparkSession(parkedAdvanceOrder.SessionId, deviceId, currentSession.LocationId, Guid.Empty) != Guid.Empty ? locationId : Guid.Empty;
        }

        public async Task<Guid> RetrieveAdvanceOrderBySessionId(Guid deviceId, Guid sessionId)
        {
            // Delegates with false as the flag and keeps only the location id. A null response
            // yields Guid.Empty.
            return (await RetrieveAdvanceOrderBySessionIdShared(deviceId, sessionId, false))?.LocationId ?? Guid.Empty;
        }

        public async Task<RetrieveAdvanceOrderBySessionIdResponse> RetrieveAdvanceOrderBySessionId2(Guid deviceId, Guid sessionId)
        {
            // Same shared retrieval with the flag set to true, returning the full response rather
            // than just the location id.
            return await RetrieveAdvanceOrderBySessionIdShared(deviceId, sessionId, true);
        }

        /// <summary>
        /// Abandons an order by discounting every item to zero, then resetting the location
        /// session. Returns the id produced by ResetLocationSession.
        /// </summary>
        public async Task<Guid> AbandonOrder(Guid sessionId, Guid deviceId)
        {
            Log.DebugFormat("AbandonOrder called. sessionId={0}, deviceId={1}", sessionId, deviceId);

            Validators.ValidateDeviceWithThrowExceptionOption(deviceId);

            Guid retVal = Guid.Empty;

            AdjustmentReason abandonedAdjustmentReason = _cacheManager.AdjustmentReasons.FirstOrDefault(ar => ar.AdjustmentType == AdjustmentType.Adjustment && ar.AdjustmentReasonId == ServerSystemSetting.AbandonedOrderAdjustmentReasonId);

            var adjustments = new List<OrderAdjustment>();

            UserSession session = _sessionManager.GetUserSession(sessionId);

            if (session == null)
            {
                throw new FaultException<RenrotecInvalidSessionException>(new RenrotecInvalidSessionException(String.Format(CommonResource.session_invalid_session, sessionId)),
                    CommonResource.faultreason_InvalidSession);
            }

            // A session with no checks skips the adjustments and goes straight to the reset.
            if (session.CheckCount > 0)
            {
                foreach (Check check in session.GetReadOnlyCheckList())
                {
                    foreach (var item in check.OrderItems)
                    {
                        // Each item gets a 100 percent adjustment for its full quantity, using the
                        // configured abandoned-order reason and the system user. For example, an
                        // item with quantity 3 gets one adjustment of 100 percent covering all 3.
                        adjustments.Add(new OrderAdjustment
                        {
                            OrderItemId = item.OrderItemId,
                            AdjustmentReasonId = ServerSystemSetting.AbandonedOrderAdjustmentReasonId,
                            AdjustedOn = DateTime.Now,
                            AdjustmentAmount = 100,
                            AdjustmentId = Guid.NewGuid(),
                            IsPercentage = true,
                            CheckId = check.CheckId,
                            Quantity = item.Quantity,
                            UserId = SystemSettings.RenrotecSystemUserId
                        });
                    }
                }

                // All adjustments are applied in a single call after the loops, before the session
                // reset below.
                AddOrderItemAdjustments(sessionId, deviceId, adjustments);
            }

            retVal = await _locationService.ResetLocationSession(sessionId, deviceId, false);

            return retVal;
        }

        public async Task<ProcessCouponResponse> ProcessCoupon(Guid deviceId, Guid userId, Guid sessionId, string couponCode, Guid dayPartId, Guid? checkId = null, bool groupBySeat = false)
        {
            // The original coupon entry point. It never accepts expired coupons.
            return await ProcessCoupon2(deviceId, userId, sessionId, couponCode, dayPartId, checkId, groupBySeat, false);
        }

        public async Task<ProcessCouponResponse> ProcessCoupon2(Guid deviceId, Guid userId, Guid sessionId, string couponCode, Guid dayPartId, Guid? checkId = null, bool groupBySeat = false, bool acceptExpiredCoupon = false)
        {
            Log.DebugFormat("ProcessCoupon was called. DeviceId: {0}, UserId: {1}, SessionId: {2}, CouponCode: {3}, DayPartId: {4}, CheckId: {5}, GroupBySeat: {6}", deviceId, userId, sessionId, couponCode, dayPartId, checkId, groupBySeat);

            Validators.ValidateSessionAndDeviceWithThrowExceptionOption(sessionId, deviceId);
            Validators.ValidateUserWithThrowExceptionOption(userId);

            // The session is fetched before the day part and coupon code checks, so those argument
            // errors come after session and device validation.
            var session = _sessionManager.GetUserSession(sessionId);

            if (dayPartId == Guid.Empty)
            {
                throw new ArgumentException("dayPartId");
            }

            // Only null or empty codes are rejected. A whitespace-only code passes and reaches the
            // coupon manager as an empty string after Trim.
            if (String.IsNullOrEmpty(couponCode))
            {
                throw new ArgumentException("couponCode");
            }

            // A null checkId becomes Guid.Empty. The final false fills the position that
            // ProcessCoupon3 fills with ApplyToAllItems.
            return await _couponManager.ProcessCoupon(userId, deviceId, session, couponCode.Trim(), dayPartId, checkId.GetValueOrDefault(), groupBySeat, acceptExpiredCoupon, false);
        }

        /// <summary>
        /// Request-object variant of ProcessCoupon2. It applies the same validation order and adds
        /// the ApplyToAllItems option.
        /// </summary>
        public async Task<ProcessCouponResponse> ProcessCoupon3(ProcessCouponRequest processCouponRequest)
        {
            Log.DebugFormat("ProcessCoupon was called. DeviceId: {0}, UserId: {1}, SessionId: {2}, CouponCode: {3}, DayPartId: {4}, CheckId: {5}, GroupBySeat: {6}, ApplyToAllItems: {7}", processCouponRequest.DeviceId, processCouponRequest.UserId, processCouponRequest.SessionId, processCouponRequest.CouponCode, processCouponRequest.DayPartId, processCouponRequest.CheckId, processCouponRequest.GroupBySeat, processCouponRequest.ApplyToAllItems);

            Validators.ValidateSessionAndDeviceWithThrowExceptionOption(processCouponRequest.SessionId, processCouponRequest.DeviceId);
            Validators.ValidateUserWithThrowExceptionOption(processCouponRequest.UserId);

            var session = _sessionManager.GetUserSession(processCouponRequest.SessionId);

            if (processCouponRequest.DayPartId == Guid.Empty)
            {
                throw new ArgumentException("DayPartId");
            }

            if (String.IsNullOrEmpty(processCouponRequest.CouponCode))
            {
                throw new ArgumentException("CouponCode");
            }

            return await _couponManager.ProcessCoupon(processCouponRequest.UserId, processCouponRequest.DeviceId, session, processCouponRequest.CouponCode.Trim(), processCouponRequest.DayPartId, processCouponRequest.CheckId.GetValueOrDefault(), processCouponRequest.GroupBySeat, processCouponRequest.AcceptExpiredCoupon, processCouponRequest.ApplyToAllItems);
        }

        /// <summary>
        /// Applies a coupon adjustment to one order item on one check. The redemption runs through
        /// the non-loyalty coupon path with a single-item list.
        /// </summary>
        public async Task<ProcessCouponResponse> AddOrderItemAdjustmentForCoupon(Guid deviceId, Guid sessionId, Guid adjustmentReasonId, Guid checkId, int couponId, long? offerId, string couponCode, Guid orderItemId)
        {
            Log.DebugFormat("AddOrderItemAdjustmentForCoupon was called. DeviceId: {0}, SessionId: {1}, AdjustmentReasonId: {2}, CheckId: {3}, CouponId: {4}, CouponCode: {5}, OrderItemId: {6}", deviceId, sessionId, adjustmentReasonId, checkId, couponId, couponCode, orderItemId);

            Validators.ValidateSessionAndDeviceWithThrowExceptionOption(sessionId, deviceId);

            if (adjustmentReasonId == Guid.Empty)
            {
                throw new ArgumentException("adjustmentReasonId");
            }

            if (String.IsNullOrEmpty(couponCode))
            {
                throw new ArgumentException("couponCode");
            }

            if (orderItemId == Guid.Empty)
            {
                throw new ArgumentException("orderItemId");
            }

            // The check must belong to the given session; otherwise a check fault is raised.
            var check = _sessionManager.GetCheckById(sessionId, checkId);

            if (check == null)
            {
                throw new FaultException<RenrotecInvalidCheckException>(new RenrotecInvalidCheckException(String.Format(CommonResource.check_not_found, checkId)),
                    CommonResource.faultreason_InvalidCheck);
            }

            // The order item must be on that check. An item id from another check in the same
            // session is rejected.
            var orderItem = check.OrderItems.FirstOrDefault(o => o.OrderItemId == orderItemId);

            if (orderItem == null)
            {
                throw new FaultException<RenrotecInvalidOrderItemsException>(new RenrotecInvalidOrderItemsException(String.Format(CommonResource.not_found_order_item, orderItemId)),
                    CommonResource.faultreason_InvalidOrderItem);
            }

            // The adjustment reason must exist in the cached list. Any cached reason is accepted,
            // whatever its type.
            var adjustmentReason = _cacheManager.AdjustmentReasons.FirstOrDefault(a => a.AdjustmentReasonId == adjustmentReasonId);

            if (adjustmentReason == null)
            {
                throw new FaultException<RenrotecInvalidAdjustmentException>(new RenrotecInvalidAdjustmentException(CommonResource.faultreason_InvalidAdjustment),
                    CommonResource.faultreason_InvalidAdjustment);
            }

            return await _couponManager.RedeemNonCheckApplicableNonLoyaltyCoupon(deviceId, sessionId, adjustmentReason, check, couponId, offerId, new List<OrderItem> { orderItem }, couponCode, false, null);
        }

        /// <summary>
        /// Synchronous loyalty redemption. It validates every id, looks up the reason and the
        /// program in the cache, and hands off to ProcessLoyaltyCoupon.
        /// </summary>
        public ProcessCouponResponse RedeemProgramForCoupon(Guid deviceId, Guid sessionId, Guid userId, Guid checkId, Guid dayPartId, int couponId, string couponCode, Guid programId, Guid adjustmentReasonId, bool groupBySeat = false)
        {
            Log.DebugFormat("RedeemProgramForCoupon was called. DeviceId: {0}, UserId: {1}, SessionId: {2}, CouponCode: {3}, DayPartId: {4}, CouponId: {5}, CheckId: {6}, ProgramId: {7}, AdjustmentReasonId: {8}, GroupBySeat: {9}", deviceId, userId, sessionId, couponCode, dayPartId, couponId, checkId, programId, adjustmentReasonId, groupBySeat);

            Validators.ValidateSessionAndDeviceWithThrowExceptionOption(sessionId, deviceId);
            Validators.ValidateUserWithThrowExceptionOption(userId);

            if (checkId == Guid.Empty)
            {
                throw new ArgumentException("checkId");
            }

            if (dayPartId == Guid.Empty)
            {
                throw new ArgumentException("dayPartId");
            }

            // Unlike the other coupon methods, this one also rejects whitespace-only coupon codes.
            if (String.IsNullOrWhiteSpace(couponCode))
            {
                throw new ArgumentException("couponCode");
            }

            if (programId == Guid.Empty)
            {
                throw new ArgumentException("programId");
            }

            if (adjustmentReasonId == Guid.Empty)
            {
                throw new ArgumentException("adjustmentReasonId");
            }

            // The session comes from RenrotecServices.SessionMgr, not from the instance session
            // manager that the other methods here use.
            var session = RenrotecServices.SessionMgr.GetUserSession(sessionId);

            var adjustmentReason = _cacheManager.AdjustmentReasons.FirstOrDefault(a => a.AdjustmentReasonId == adjustmentReasonId);

            if (adjustmentReason == null)
            {
                throw new FaultException<RenrotecInvalidAdjustmentException>(new RenrotecInvalidAdjustmentException(CommonResource.faultreason_InvalidAdjustment),
                    CommonResource.faultreason_InvalidAdjustment);
            }

            // The adjustment reason is checked before the program, so when both are invalid the
            // reason fault is the one reported.
            var program = _cacheManager.Programs.FirstOrDefault(p => p.ProgramId == programId);

            if (program == null)
            {
                throw RenrotecExceptionWrapper.Throw<RenrotecInvalidAdjustmentException>(new RenrotecInvalidAdjustmentException("Not a valid program adjustment"));
            }

            return _couponManager.ProcessLoyaltyCoupon(deviceId, userId, sessionId, checkId, dayPartId, session, couponId, couponCode, program, adjustmentReason, groupBySeat, false);
        }

        /// <summary>
        /// Asks the session manager to lock the given order items for this device and returns its
        /// answer.
        /// </summary>
        public bool RequestItemLock(Guid sessionId, Guid deviceId, List<Guid> orderItemIds)
        {
            // A null id list is logged as a count of 0. The list itself is passed on unchanged.
            Log.DebugFormat("RequestItemLock called:  SessionId = {0}, DeviceID = {1}, OrderItemCount = {2}", sessionId, deviceId, orderItemIds == null ? 0 : orderItemIds.Count);
            var locked = false;
            try
            {
                Validators.ValidateSessionAndDeviceWithThrowExceptionOption(sessionId, deviceId);
                locked = RenrotecServices.SessionMgr.LockItemRequest(sessionId, deviceId, orderItemIds);
            }
            catch (Exception ex)
            {
                Log.Error(ex);
                // throw; rethrows the original exception with its stack trace, so logging does not
                // change what the caller receives.
                throw;
            }
            return locked;
        }

        /// <summary>
        /// Releases item locks held for the device. The returned flag is the session manager's
        /// result for the release, despite the variable name.
        /// </summary>
        public bool RescindItemLock(Guid sessionId, Guid deviceId, List<Guid> orderItemIds)
        {
            Log.DebugFormat("RescindItemLock called:  SessionId = {0}, DeviceID = {1}, OrderItemCount = {2}", sessionId, deviceId, orderItemIds == null ? 0 : orderItemIds.Count);
            var locked = false;
            try
            {
                Validators.ValidateSessionAndDeviceWithThrowExceptionOption(sessionId, deviceId);
                locked = RenrotecServices.SessionMgr.ReleaseLockItemRequest(sessionId, deviceId, orderItemIds);
            }
            catch (Exception ex)
            {
                Log.Error(ex);
                throw;
            }
            return locked;
        }

        public bool RequestOrderLock(Guid sessionId, Guid deviceId, Guid orderId)
        {
            return true;
        }

        public bool RescindOrderLock(Guid sessionId, Guid deviceId, Guid orderId)
        {
            return true;
        }

        /// <summary>
        /// Adds a check and its order item to an existing session. Followed by a combo check.
        /// </summary>
        /// <param name="sessionId">The session to modify.</param>
        /// <param name="deviceId">The device on which to make the modification.</param>
        /// <param name="check">The new check.</param>
        /// <param name="purchasedItemIds">The order items to modify.</param>
        /// <param name="type">The order type.</param>
        /// <param name="guestName">The guest name.</param>
        /// <param name="userId">The optional employee identifier.</param>
        /// <param name="submitToKitchen">Print receipt to printer. Send order to kitchen.</param>
        /// <param name="groupBySeat">For OL implementation</param>
        /// <returns>The combined add, check list and combo response.</returns>
        public AddCheckAndSubmitItemsWithComboCheckResponse AddCheckAndSubmitItemsWithComboCheck(
            Guid sessionId, Guid deviceId, Check check, List<Guid> purchasedItemIds, OrderType type, string guestName, Guid? userId, bool submitToKitchen, AddItemsToCheckAction addItemsToCheckAction, bool groupBySeat = false)
        {
            // The response is always returned. Failures are reported through ErrorMessage rather
            // than thrown.
            var result = new AddCheckAndSubmitItemsWithComboCheckResponse();
            // When check is null, the log shows "Invalid Check" and check number -1 instead of
            // dereferencing it.
            Log.DebugFormat("AddCheckAndSubmitItemsWithComboCheck:  SessionId = {0}, DeviceId = {1}, CheckId = {2}, Check # = {3}, OrderType = {4}, GuestName = {5}, UserId = {6}, SubmitToKitchen = {7}, AddItemsToCheckAction = {8}, GroupBySeat = {9}",
                sessionId, deviceId, check == null ? "Invalid Check" : check?.CheckId.ToString(), check?.CheckNumber ?? -1, type, guestName, userId, submitToKitchen, addItemsToCheckAction, groupBySeat);
            try
            {
                if (check != null)
                {
                    // Nothing else runs unless AddCheck succeeds. On a false result the response
                    // comes back with IsSuccess never set and no error message.
                    if (AddCheck(sessionId, deviceId, check))
                    {
                        // Items are submitted first, so the check list and the combo lookup that
                        // follow reflect the newly added items.
                        result.AddItemsToCheckAndSubmitResponse = AddItemsToCheckAndSubmit3(sessionId, deviceId, check.CheckId, purchasedItemIds, type, guestName, userId, submitToKitchen, addItemsToCheckAction);
                        result.RequestChecksResponse = _sessionManager.GetChecksBySessionId(sessionId);
                        result.GetAvailableCombosWithBypassResponse = GetAvailableCombosWithBypass(sessionId, deviceId, check.CheckId, groupBySeat);
                        // IsSuccess is set only after all three steps complete. An exception in
                        // any of them leaves it unset.
                        result.IsSuccess = true;
                    }
                }
                else
                    result.ErrorMessage = "Missing check input.";
            }
            catch (Exception ex)
            {
                // The exception is swallowed. Its message is the only failure detail returned, and
                // any parts of the response filled before the failure stay set.
                result.ErrorMessage = ex.Message;
            }
            return result;
        }
    }
}
