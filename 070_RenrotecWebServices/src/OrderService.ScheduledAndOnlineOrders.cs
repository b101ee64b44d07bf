/*
 * Handles scheduling of take-out orders, submission of online orders and pre-orders to a remote
 * site, editing of online order items, and order and check adjustments. Most public methods
 * validate the session and device through Validators, load the UserSession from the session
 * manager, change its MasterCheck, and then pass the work to ScheduleManager, OnlineOrderManager,
 * the order manager or the pricing manager. Scheduling happens in two steps: the pickup time is
 * stored on the master check, and then a submit-to-kitchen time derived from it is saved in the
 * scheduler. Online submission asks for a remote transaction number, sends the session
 * synchronously and maps the reply onto the local StatusTypes by enum name.
 */
using Renrotec.CacheManagement;
using Renrotec.Common.Exceptions;
using Renrotec.Common.Exceptions.Resources;
using Renrotec.Common.Session;
using Renrotec.Common.Utils;
using Renrotec.DAL;
using Renrotec.DAL.DTO;
using Renrotec.DAL.DTO.Configuration;
using Renrotec.DAL.DTO.OrderItems;
using Renrotec.DAL.DTO.Payments;
using Renrotec.DAL.DTO.PreOrder;
using Renrotec.OnlineOrderManagement;
using Renrotec.OrderManagement;
using Renrotec.OrderManagement.Data;
using Renrotec.PricingEngine;
using Renrotec.ScheduleManagement;
using Renrotec.SessionManagement;
using Renrotec.WebServices.Performance;
using Renrotec.WebServices.ValidationHandlers;
using Renrotec.WebServices.WCF;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;
using Renrotec.TransactionManagement;
using Audit.WCF;
using Renrotec.AuditLogManagement;
using Renrotec.TeamManagement;
using CyvoFen.OrderEntry.CalculationEngine;
using System.Data.SqlClient;
using System.Data;
using OrderType = Renrotec.DAL.DTO.OrderType;
using Location = Renrotec.DAL.DTO.Configuration.Location;
using Area = Renrotec.DAL.DTO.Configuration.Area;
using OrderServices = Renrotec.OnlineOrderManagement.OrderServices;

namespace Renrotec.WebServices
{
    public partial class OrderService : IOrderService
    {
        /// <summary>
        /// Returns the combos from GetAvailableCombos minus those flagged to bypass, or null when
        /// the current user holds a job linked to one fixed workflow id. If reading the cache
        /// throws, the bypass stays off and the filtered list is still returned.
        /// </summary>
        public List<AvailableCombo> GetAvailableCombosWithBypass(Guid sessionId, Guid deviceId, Guid checkId, bool groupBySeat = false)
        {
            var availableCombos = GetAvailableCombos(sessionId, deviceId, checkId, groupBySeat);
            // A null BypassComboLast counts as false, so only combos flagged true are dropped; the
            // null-conditional operator lets a null list pass through unchanged.
            availableCombos?.RemoveAll(c => c.BypassComboLast ?? false);

            var bypassCombo = false;
            try
            {
              
                // Collects the current user's job ids from the cached job rates; the next line
                // checks whether any cached job workflow with the fixed id belongs to one of those
                // jobs.
                var Jobs = _cacheManager.CALSAVOJson.CacheData.UserJobRates.Where(j => j.UserId == OrderEntryInstanceContext.UserId).Select(j => j.JobId).ToList();
                bypassCombo = _cacheManager.CALSAVOJson.CacheData.JobWorkflows.Any(jwf => jwf.WorkflowId == Guid.Parse("43d300f9-08f5-45cc-a159-5a7d28c340c6") && Jobs.Contains(jwf.JobId));
            }
            catch (Exception ex)
            {

                // The exception is logged and swallowed, so bypassCombo remains false.
                Log.ErrorFormat("Unable to get job work flow. sessionId = {0}, userId = {1}, exception = {2}", sessionId, OrderEntryInstanceContext.UserId, ex);
            }

            
            // A null return means combos are bypassed for this user; otherwise the filtered list
            // is returned, which is itself null if GetAvailableCombos returned null.
            return !bypassCombo ? availableCombos : null;
     
        }

        /// <summary>
        /// Sets ProgramIds on each combo in place from its MenuItemId; a null list is ignored.
        /// </summary>
        private void SetProgramIdsForCombo(List<AvailableCombo> combos)
        {
            if (combos != null)
            {
                foreach (var combo in combos)
                {
                    combo.ProgramIds = GetAvailableProgramIdsForComboMenuItemId(combo.MenuItemId);
                }
            }
        }
        /// <summary>
        /// Looks for a combo matching the barcode among the check's available order items. It
        /// returns null when the check has no available items or when nothing matches, and only a
        /// found combo gets its program ids filled in.
        /// </summary>
        public AvailableCombo GetAvailableComboFromBarcode(Guid sessionId, Guid deviceId, Guid checkId, string comboMenuBarCode)
        {
            Log.DebugFormat("GetAvailableCombosFromOrderItems called: sessionId {0}, deviceId {1}",
                sessionId, deviceId);
            Validators.ValidateSessionAndDeviceWithThrowExceptionOption(sessionId, deviceId);
            AvailableCombo availableCombo = null;
            UserSession us = RenrotecServices.SessionMgr.GetUserSession(sessionId);
            List<OrderItem> aviableOrderItems = _comboManager.GetAvailableOrderItems(us, checkId);
            if (aviableOrderItems.Count > 0)
            {
                availableCombo = _comboManager.AvailableComboFromBarCode(aviableOrderItems, comboMenuBarCode);
            }

            if (availableCombo != null)
                SetProgramIdsForCombo(new List<AvailableCombo> { availableCombo });
            return availableCombo;
        }
        /// <summary>
        /// Returns the details of parked sessions with Scheduled handling whose pickup time falls
        /// on the current business date.
        /// </summary>
        public List<ScheduledOrderDetail> GetScheduledOrderDetails(Guid deviceId)
        {
            Validators.ValidateDeviceWithThrowExceptionOption(deviceId);
            List<ScheduledOrderDetail> scheduledOrderDetails = new List<ScheduledOrderDetail>();
            var today = ApplicationSettings.GetCurrentBusinessDateAsDateTimeLocalPleaseDoNotUseThis();
            // The training-enlistment flag of the current user is passed to the search together
            // with the Scheduled handling filter.
            var userSessionList = new SearchManager().GetParkedUserSessionsBySessionHandling(UserSessionHandling.Scheduled, OrderEntryInstanceContext.UserIsEnlistedInTraining);
            // Sessions without a pickup time are dropped. Each pickup time is converted to its
            // configured business date before it is compared with today's business date, so the
            // match is by business day and not by the calendar day of the raw timestamp.
            scheduledOrderDetails = GetScheduledOrderDetailList(userSessionList)
                .Where(us => us.PickUpTime.HasValue &&
                     ApplicationSettings.GetConfiguredBusinessDateLegacy(us.PickUpTime.Value).Date == today.Date)
                .ToList();

            return scheduledOrderDetails;
        }

        /// <summary>
        /// Prepares the session as an online take-out at this server's site with the given pickup
        /// time, then schedules it by session id. The master check's submit-to-kitchen time is used
        /// as the schedule time, or now if none is set. The scheduler's result is returned.
        /// </summary>
        public bool SubmitTakeOutSessionToSchedule(Guid sessionId, DateTime pickupTime)
        {
            Log.DebugFormat("SubmitTakeOutSessionToSchedule called PickUpTime={0} PickUpTimeLocal={1} PickUpTimeUniversal={2}", pickupTime,
                pickupTime.ToLocalTime(),
                pickupTime.ToUniversalTime());

            var success = false;
            UserSession us = PrepareOnlineTakeoutSession(sessionId, ApplicationSettings.ServerSite.SiteId, pickupTime);
            var scheduleManager = new ScheduleManager(_cacheManager);
            // us is dereferenced directly, so PrepareOnlineTakeoutSession must return a session
            // here.
            success = scheduleManager.ScheduleOrderBySessionId(sessionId, us.MasterCheck.SubmitToKitchenTime ?? DateTime.Now);

            return success;
        }

        /// <summary>
        /// Always submits the check first. Finalization follows only when the session, its location
        /// and its area are all found, the area finalizes on send to kitchen, and the session has
        /// checks, no unsent items and no remaining balance.
        /// </summary>
        public void SubmitScheduledOrderToKitchen(Guid sessionId)
        {
            SubmitCheckBySessionId(sessionId);
            // Finds the session among all sessions; if none is found, the method returns with the
            // check already submitted.
            var userSession = RenrotecServices.SessionMgr.GetAllSessions(false).FirstOrDefault(o => o.SessionId == sessionId);
            if (userSession == null)
                return;

            Location location = _cacheManager.Locations.FirstOrDefault(l => l.LocationId == userSession.LocationId);
            if (location == null)
                return;

            Area area = _cacheManager.Areas.FirstOrDefault(a => a.AreaId == location.AreaId);
            if (area != null
                && area.FinalizeOnSendToKitchen
                && userSession.HasChecks
                 && !userSession.HasUnsentOrderItems
                    && !userSession.HasRemainingBalance)
            {
                // The same finalize call, with true as the last argument, is used by
                // FinalizeOnSendToKitchen.
                _orderManager.FinalizeActiveSessionBySessionIdAsync(sessionId, userSession.DeviceId, userSession.OwnerId, true);
            }
        }

        public bool CheckOrderTimeAvailability(Guid sessionId, Guid deviceId, DateTime newPickUpTime)
        {
            Log.DebugFormat("CheckOrderTimeAvailability called newPickUpTime={0} newPickUpTimeLocal={1} newPickUpTimeUniversal={2}", newPickUpTime,
               newPickUpTime.ToLocalTime(),
               newPickUpTime.ToUniversalTime());

            Validators.ValidateSessionAndDeviceWithThrowExceptionOption(sessionId, deviceId);
            return true;
        }

        /// <summary>
        /// Validates the new pickup time, pulls a past business date forward to today, stores the
        /// pickup time and moves orders for a later business day into Incubator handling. Unless
        /// the scheduler has marked the job for cancellation, it then recalculates the kitchen time
        /// through UpdateScheduledOrderTime.
        /// </summary>
        public PickupResponse SetScheduledOrderTime(Guid sessionId, Guid deviceId, DateTime newPickUpTime)
        {
            Log.DebugFormat("SetScheduledOrderTime called newPickUpTime={0} sessionId={1} deviceId={2}", newPickUpTime,
              sessionId, deviceId);

            Validators.ValidateSessionAndDeviceWithThrowExceptionOption(sessionId, deviceId);
            UserSession us = RenrotecServices.SessionMgr.GetUserSession(sessionId);
            ValidatePiuckupTime(us, newPickUpTime);
            
            // For example, if the new time's business date is yesterday, the order manager resets
            // the pickup to today's business date and that value replaces newPickUpTime. If the
            // manager leaves PickupTime null, the passed time is kept.
            if (ApplicationSettings.GetConfiguredBusinessDateLegacy(newPickUpTime) <
                ApplicationSettings.GetCurrentBusinessDateAsDateTimeLocalPleaseDoNotUseThis())
            {
                _orderManager.SetPickupTimeToTodaysBusinessDate(us);

                if (us.MasterCheck.PickupTime.HasValue) newPickUpTime = us.MasterCheck.PickupTime.Value;
            }

            us.MasterCheck.PickupTime = newPickUpTime;
            var businessDate = ApplicationSettings.GetConfiguredBusinessDateLegacy(newPickUpTime);
            var today = ApplicationSettings.GetCurrentBusinessDateAsDateTimeLocalPleaseDoNotUseThis();
            // For example, a pickup whose business date is tomorrow sets Incubator handling and
            // sets the check's BusinessDate to tomorrow's date; a pickup on today's business date
            // leaves both unchanged.
            if (businessDate.Date > today)
            {
                us.SessionHandling = UserSessionHandling.Incubator;
                us.MasterCheck.BusinessDate = businessDate.Date;
            }

            var scheduleManager = new ScheduleManager(_cacheManager);
            var state = scheduleManager.GetScheduleState(us.SessionId);
            // A job marked for cancellation is not rescheduled, and the response reports
            // IsScheduled false with the stored pickup time.
            var doNotSchedule = state == JobScheduleState.MarkedForCancellation;

            var response = new PickupResponse { IsScheduled = !doNotSchedule, BestPickupTime = newPickUpTime };

            // Otherwise the response comes entirely from UpdateScheduledOrderTime, which reports
            // IsScheduled false when the check has no kitchen time yet.
            if (!doNotSchedule)
                response = UpdateScheduledOrderTime(sessionId, deviceId, newPickUpTime);
            
            return response;
        }

        /// <summary>
        /// Stores the pickup time on the master check. The kitchen time is recalculated and saved
        /// only when the check already has a submit-to-kitchen time. A failed save throws a fault
        /// instead of returning false.
        /// </summary>
        public PickupResponse UpdateScheduledOrderTime(Guid sessionId, Guid deviceId, DateTime newPickUpTime)
        {
            Log.DebugFormat("UpdateScheduledOrderTime called newPickUpTime={0} sessionId={1} deviceId={2}", newPickUpTime,
                sessionId, deviceId);
            
            Validators.ValidateSessionAndDeviceWithThrowExceptionOption(sessionId, deviceId);
            UserSession us = RenrotecServices.SessionMgr.GetUserSession(sessionId);
            var retVal = new PickupResponse();
            retVal.IsScheduled = false;
            retVal.BestPickupTime = newPickUpTime;

            us.MasterCheck.PickupTime = newPickUpTime;
            if (us.MasterCheck.SubmitToKitchenTime.HasValue)
            {
                retVal.IsScheduled = SaveScheduledSession(us, deviceId);
            }


            return retVal;
        }

        /// <summary>
        /// VocaOrder checks map to the PreOrder job type and all other order types map to Receipt;
        /// the session id is passed in two argument positions.
        /// </summary>
        public bool PauseScheduledOrder(Guid sessionId, Guid deviceId)
        {
            UserSession us = RenrotecServices.SessionMgr.GetUserSession(sessionId);
            // Here the session is loaded before validation, and the overload that takes the
            // session object is used.
            Validators.ValidateSessionAndDeviceWithThrowExceptionOption(us, deviceId);
            var jobType = us.MasterCheck.OrderType == OrderType.VocaOrder ? JobType.PreOrder : JobType.Receipt;
            var schedulerManager = new ScheduleManager(_cacheManager);
            return schedulerManager.PauseScheduledOrder(sessionId, deviceId, us.LocationId, sessionId, jobType);
        }

        public bool ResumeScheduledOrder(Guid sessionId, Guid deviceId)
        {
            UserSession us = RenrotecServices.SessionMgr.GetUserSession(sessionId);
            Validators.ValidateSessionAndDeviceWithThrowExceptionOption(us, deviceId);
            var jobType = us.MasterCheck.OrderType == OrderType.VocaOrder ? JobType.PreOrder : JobType.Receipt;
            var schedulerManager = new ScheduleManager(_cacheManager);
            return schedulerManager.ResumeScheduledOrder(sessionId, deviceId, us.LocationId, sessionId, jobType);
        }

        /// <summary>
        /// Uses the same job type mapping as pause and resume, but refuses first with a plain
        /// Exception when the order carries a deposit, before device validation runs.
        /// </summary>
        public bool CancelScheduledOrder(Guid sessionId, Guid deviceId)
        {
            UserSession us = RenrotecServices.SessionMgr.GetUserSession(sessionId);
            if (us.HasDepositOnOrder) throw new Exception("Cannot remove from scheduler when deposit is on the order.");
            Validators.ValidateSessionAndDeviceWithThrowExceptionOption(us, deviceId);
            var jobType = us.MasterCheck.OrderType == OrderType.VocaOrder ? JobType.PreOrder : JobType.Receipt;
            var schedulerManager = new ScheduleManager(_cacheManager);

            return schedulerManager.CancelScheduledOrder(sessionId, deviceId, us.LocationId, sessionId, jobType);
        }
        
        /// <summary>
        /// Derives the submit-to-kitchen time from the pickup time (or from now if none is set) and
        /// saves it in the scheduler. It returns true on success and throws a scheduling fault on
        /// failure.
        /// </summary>
        private bool SaveScheduledSession(UserSession us, Guid deviceId)
        {
            Log.DebugFormat("SaveScheduledSession called, sessionId={0}, deviceId={1}", us.SessionId, deviceId);

            var scheduleManager = new ScheduleManager(_cacheManager);
            var kitchenTime = scheduleManager.CalcScheduledSubmitToKitchenTime(us, us.MasterCheck.PickupTime ?? DateTime.Now);
            // The time is written to the master check before the scheduler call, so the check
            // keeps the new time even when scheduling fails and the fault is thrown.
            us.MasterCheck.SubmitToKitchenTime = kitchenTime;

            if (!scheduleManager.SetScheduledOrderTimeBySessionId(us.SessionId, deviceId, us.LocationId, kitchenTime))
            {
                Log.DebugFormat("Unable to schedule session, sessionId={0}, deviceId={1}, locationId={2}, kitchenTime={3}", us.SessionId, deviceId, us.LocationId, kitchenTime);

                throw new FaultException<RenrotecOrderSchedulingException>(
                    new RenrotecOrderSchedulingException(CommonResource.faultreason_UnableToScheduleOrder),
                    CommonResource.faultreason_UnableToScheduleOrder);
            }

            return true;
        }

        /// <summary>
        /// Finalizes the session when the area finalizes on send to kitchen, the session has
        /// checks, no unsent items and no remaining balance, and at least one check has payments.
        /// The payment condition is not required by SubmitScheduledOrderToKitchen.
        /// </summary>
        private void FinalizeOnSendToKitchen(Guid sessionId)
        {
            var userSession = RenrotecServices.SessionMgr.GetUserSession(sessionId);
            Location location = _cacheManager.Locations.FirstOrDefault(l => l.LocationId == userSession.LocationId);
            Area area = _cacheManager.Areas.FirstOrDefault(a => a.AreaId == location.AreaId);
            if (area.FinalizeOnSendToKitchen && userSession.HasChecks)
                if (!userSession.HasUnsentOrderItems
                    && !userSession.HasRemainingBalance
                    && userSession.Checks.Any(c => c.HasPayments().Equals(true)))
                    _orderManager.FinalizeActiveSessionBySessionIdAsync(sessionId, userSession.DeviceId, userSession.OwnerId, true);
        }

        /// <summary>
        /// Returns a newly generated local transaction number; the remote session and site ids are
        /// only logged.
        /// </summary>
        public int GetLocalTransactionNumber_Online(Guid remoteSessionId, Guid remoteSiteId)
        {
            Log.DebugFormat("GetLocalTransactionNumber_Online called: remoteSessionId = {0}, remoteSiteId = {1}",
                remoteSessionId, remoteSiteId);
            return _transactionManager.GenerateTransactionNumber();
        }

        /// <summary>
        /// Records the session as a pre-order under this server site's device, gives it a remote
        /// check number and a local external reference, sends it synchronously and then archives
        /// it.
        /// </summary>
        public StatusTypes SubmitPreOrder_Online(Guid sessionId, Guid siteId)
        {
            Validators.ValidateSessionWithThrowExceptionOption(sessionId);
            Log.DebugFormat("SubmitPreOrder_Online called:  sessionId = {0}, siteId = {1}",
                sessionId, siteId);

            UserSession us = RenrotecServices.SessionMgr.GetUserSession(sessionId);
            // The session's SiteId becomes the target site, while the device lookup below uses
            // this server's own site id.
            us.SiteId = siteId;

            var remoteSiteId = ApplicationSettings.ServerSite.SiteId;

            var deviceDal = new DeviceDal();
            var device = deviceDal.GetDeviceBySiteId(remoteSiteId);

            // Device exists? 
            Log.DebugFormat("Server device exists: {0}", device != null);
            // A pre-order has to be recorded against the server site's device, so a missing device
            // raises a fault before anything is sent.
            if (device == null)
            {
                throw
                    new FaultException<RenrotecInvalidDeviceException>(
                        new RenrotecInvalidDeviceException(
                            string.Format(CommonResource.config_missing_device, remoteSiteId)),
                        CommonResource.faultreason_MissingSiteDevice);
            }

            OnlineOrderManager manager = new OnlineOrderManager();
            
            try
            {
                // If getting the remote number fails, the error is only logged, and the existing
                // TransactionId and CheckNumber are kept.
                us.TransactionId = manager.GetRemoteTransactionNumber(us.SessionId, siteId);
                us.MasterCheck.CheckNumber = us.TransactionId;
                Log.DebugFormat("Remote Transaction Number: {0}", us.TransactionId);
            }
            catch (Exception ex)
            {
                Log.DebugFormat("Unable to set remote transaction number. sessionId = {0}, remoteSiteId = {1}, exception = {2}", us.SessionId, siteId, ex);
            }

            // ExternalReference is a local transaction number, separate from the remote one stored
            // in TransactionId.
            us.ExternalReference = _transactionManager.GenerateTransactionNumber().ToString();            

            PreOrder po = RenrotecServices.SessionMgr.AddSessionToPreOrder(us, device.DeviceId, String.Empty);

            var response = manager.SendOnlinePreOrderSync(us);

            // The session is archived after the send, whatever the response value.
            RenrotecServices.SessionMgr.MovePreOrderSessionToArchive(us);

            StatusTypes status = StatusTypes.Error;
            // The response is mapped to StatusTypes by enum name. When the name does not match,
            // TryParse sets status to the default value, not to Error.
            Enum.TryParse(response.ToString(), out status);
            return status;
        }

        /// <summary>
        /// Prepares the take-out session, gets a remote check number, sends the order synchronously
        /// and maps the reply to StatusTypes. Any exception from these steps is caught:
        /// kitchen-closed faults become KitchenClosed and all others become Error.
        /// </summary>
        public StatusTypes SubmitTakeOutOrder_Online(Guid sessionId, Guid siteId, DateTime pickupTime)
        {
            Log.DebugFormat("SubmitTakeOutOrder_Online called:  sessionId = {0}, siteId = {1}",
              sessionId, siteId);

            StatusTypes status = StatusTypes.Error;
            try
            {
                UserSession us = PrepareOnlineTakeoutSession(sessionId, siteId, pickupTime);
                OnlineOrderManager manager = new OnlineOrderManager();
                try
                {
                    // A failed remote number request is logged as an error and sending continues
                    // with the existing numbers.
                    us.TransactionId = manager.GetRemoteTransactionNumber(sessionId, siteId);
                    us.MasterCheck.CheckNumber = us.TransactionId;
                    Log.DebugFormat("Remote Transaction Number: {0}", us.TransactionId);
                }
                catch (Exception ex)
                {
                    Log.ErrorFormat("Unable to set remote transaction number. sessionId = {0}, remoteSiteId = {1}, exception = {2}", us.SessionId, siteId, ex);
                }
                OrderServices.StatusTypes response = manager.SendOnlineOrderSync(us);
                // Maps the OrderServices status to the local StatusTypes by name. When no name
                // matches, TryParse sets status to the default value.
                Enum.TryParse(response.ToString(), out status);


            }
            catch (FaultException<RenrotecKitchenClosedException> eKitchenClosed)
            {
                status = StatusTypes.KitchenClosed;
                Log.Debug(eKitchenClosed);
            }
            catch (Exception ex)
            {
                status = StatusTypes.Error;
                Log.Debug(ex);
            }

            return status;
        }

        /// <summary>
        /// Prices the items through the pricing manager before the session manager adds them, and
        /// returns the session manager's result.
        /// </summary>
        public bool AddItems_Online(Guid sessionId, List<OrderItem> orderItems)
        {
            Log.DebugFormat("AddItems called:  SessionId = {0}, OrderItemCount = {1}",
               sessionId, orderItems == null ? 0 : orderItems.Count);

            Validators.ValidateSessionWithThrowExceptionOption(sessionId);

            orderItems = _pricingManager.PriceByOrderItems(orderItems);
            return RenrotecServices.SessionMgr.AddOrderItems_Online(sessionId, orderItems);
        }

        /// <summary>
        /// On successful removal, returns a copy of the master check whose items are replaced by
        /// the whole order's current items and whose subtotal is recalculated. An empty new Check
        /// is returned when removal reports false.
        /// </summary>
        public Check RemoveItems_Online(Guid sessionId, List<Guid> orderItems)
        {
            
            Validators.ValidateSessionWithThrowExceptionOption(sessionId);

            var resultingCheck = new Check();
            if (RenrotecServices.SessionMgr.RemoveOrderItems_Online(sessionId, orderItems))
            {
                var us = RenrotecServices.SessionMgr.GetUserSession(sessionId);
                // The as-cast yields null if the clone is not a Check; in that case a warning is
                // logged and null is returned.
                resultingCheck = us.MasterCheck.Clone() as Check;
                if (resultingCheck != null)
                {
                    resultingCheck.ClearOrderItemList();
                    resultingCheck.Add(us.Order.GetOrderItemList());
                    resultingCheck.UpdateSubtotal();
                }
                else
                {
                    Log.Warn("Casting of clone to Check failed.");
                }
            }

            return resultingCheck;
        }

        /// <summary>
        /// Pricing runs before validation and outside the try block; errors from validation or the
        /// update are logged and rethrown unchanged.
        /// </summary>
        public bool UpdateOrderItems_Online(Guid sessionId, Guid deviceId, List<OrderItem> orderItems)
        {
            Log.DebugFormat("UpdateOrderItems_Online called:  SessionId = {0}, DeviceID = {1}, OrderItemCount = {2}",
               sessionId, deviceId, orderItems == null ? 0 : orderItems.Count);

            orderItems = _pricingManager.PriceByOrderItems(orderItems);
            bool success = false;
            try
            {
                Validators.ValidateSessionAndDeviceWithThrowExceptionOption(sessionId, deviceId);
                success = RenrotecServices.SessionMgr.UpdateOrder_Online(sessionId, deviceId, orderItems);
            }
            catch (Exception ex)
            {
                Log.Error(ex);
                throw;
            }
            return success;
        }

        /// <summary>
        /// Returns the order item with the given id from the session's order, after validating the
        /// session and device.
        /// </summary>
        public OrderItem GetOrderItem_Online(Guid sessionId, Guid deviceId, Guid orderItemId)
        {
            Validators.ValidateSessionAndDeviceWithThrowExceptionOption(sessionId, deviceId);
            UserSession us = RenrotecServices.SessionMgr.GetUserSession(sessionId);
            OrderItem orderItem = us.Order.GetOrderItem(orderItemId);
            return orderItem;
        }

        /// <summary>
        /// Wraps the single adjustment in a list and returns the first response, or null if there
        /// is none.
        /// </summary>
        public AddOrderItemAdjustmentResponse AddOrderItemAdjustment(Guid sessionId, Guid deviceId,
            OrderAdjustment adjustment)
        {
            return AddOrderItemAdjustments(sessionId, deviceId, new List<OrderAdjustment> { adjustment }).FirstOrDefault();
        }

        public AddOrderItemAdjustmentRecalculationResponse AddOrderItemAdjustmentWithRecalculation(Guid sessionId,
            Guid deviceId, OrderAdjustment adjustment)
        {
            return
                AddOrderItemAdjustmentsWithRecalculation(sessionId, deviceId, new List<OrderAdjustment> { adjustment });
        }

        /// <summary>
        /// The attributes validate the session and device; the explicit checks reject a null
        /// adjustment or item list before the order manager is called.
        /// </summary>
        [ApiValidation("deviceId", typeof(DeviceValidator))]
        [ApiValidation("sessionId", typeof(SessionValidator))]
        public AddCheckAdjustmentResponse AddCheckAdjustment(Guid sessionId, Guid deviceId,
            Guid checkId, List<Guid> orderItemIds, OrderAdjustment adjustment)
        {
            if (adjustment == null) throw new ArgumentNullException("adjustment");

            if (orderItemIds == null) throw new ArgumentNullException("orderItemIds");

            return _orderManager.AddCheckAdjustment(sessionId, deviceId, checkId, orderItemIds, adjustment);
        }

        [ApiValidation("sessionId", typeof(SessionValidator))]
        [ApiValidation("deviceId", typeof(DeviceValidator))]
        [AuditBehavior]
        public AddCheckAdjustmentResponse2 AddCheckAdjustment2(Guid sessionId, Guid deviceId,
            Guid checkId, List<Guid> orderItemIds, OrderAdjustment adjustment)
        {
            if (adjustment == null) throw new ArgumentNullException("adjustment");

            if (orderItemIds == null) throw new ArgumentNullException("orderItemIds");

            // After the adjustment, the current tax figures of the check and of the whole order
            // are attached so the caller gets updated taxes in the same response.
            var result = _orderManager.AddCheckAdjustment2(sessionId, deviceId, checkId, orderItemIds, adjustment);
            
            var check = _sessionManager.GetCheckById(sessionId, checkId);
            // If the check is not found, no check tax entry is added.
            if (check != null)
            {
                var ctr = new CheckTaxResponse
                {
                    CheckId = check.CheckId,
                    Tax = check.Tax,
                    TaxOwed = check.TaxOwed,
                    TaxForgiven = check.TaxForgiven
                };
                ctr.Taxes.AddRange(check.Taxes);
                result.CheckTaxResponses.Add(ctr);
            }


            var us = _sessionManager.GetUserSession(sessionId);
            // Order-level tax fields are filled only when the session has an order; otherwise they
            // keep their defaults.
            if (us.Order != null)
            {
                result.OrderTaxResponse.Tax = us.Order.Tax;
                result.OrderTaxResponse.TaxOwed = us.Order.TaxOwed;
                result.OrderTaxResponse.TaxForgiven = us.Order.TaxForgiven;
                result.OrderTaxResponse.Taxes.AddRange(us.Order.Taxes);
            }

            return result;
        }

        /// <summary>
        /// The attributes cover the session and device, and the user is validated here. An empty
        /// check id is rejected with an invalid-check fault before the order manager updates the
        /// memo.
        /// </summary>
        [ApiValidation("sessionId", typeof(SessionValidator))]
        [ApiValidation("deviceId", typeof(DeviceValidator))]
        public bool UpdateCheckAdjustmentMemo(Guid deviceId, Guid userId, Guid sessionId, Guid checkId, Guid adjustmentId, string memo)
        {
            Validators.ValidateUserWithThrowExceptionOption(userId);
            if (checkId == default(Guid))
                throw
                    new FaultException<RenrotecInvalidCheckException>(
                        new RenrotecInvalidCheckException(string.Format(CommonResource.check_invalid_check, checkId)),
                        CommonResource.check_invalid_check);

            return _orderManager.UpdateCheckAdjustmentMemo(deviceId, userId, sessionId, checkId, adjustmentId, memo);
        }
    }
}
