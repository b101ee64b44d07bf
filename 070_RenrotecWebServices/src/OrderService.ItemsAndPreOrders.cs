/*
 * Service operations on the items of an order session and on pre-orders and advance orders. Item
 * additions go through AddItems. It checks stock for stock-tracked items, rejects daily-deal item
 * types, adds the items to the session's suspense list through the order manager, and only then
 * lowers stock. RemoveItems works the other way: it gives stock back for undiscounted items once
 * the session manager reports the removal succeeded. Combo edits remove the old combo and its
 * child items, then rebuild the combo through AddComboItems. Submitting a pre-order or finalizing
 * an advance order also gives stock back, for undiscounted stock-tracked items collected before
 * the session changes.
 */
using Audit.WCF;
using Renrotec.Common;
using Renrotec.Common.Exceptions;
using Renrotec.Common.Exceptions.Resources;
using Renrotec.Common.Infrastructure;
using Renrotec.Common.Session;
using Renrotec.Common.Utils;
using Renrotec.Common.WCF;
using Renrotec.DAL;
using Renrotec.DAL.Configuration;
using Renrotec.DAL.DTO;
using Renrotec.DAL.DTO.OrderItems;
using Renrotec.DAL.DTO.Payments;
using Renrotec.DAL.DTO.PreOrder;
using Renrotec.DAL.DTO.TimeClock;
using Renrotec.JukeboxManagement;
using Renrotec.MemberManagement;
using Renrotec.OrderManagement;
using Renrotec.OrderManagement.Data;
using Renrotec.PaymentManagement;
using Renrotec.PrintEngine.PrintManagement;
using Renrotec.TableManagement;
using Renrotec.TransactionManagement;
using Renrotec.VaultManagement;
using Renrotec.WebServices.Performance;
using Renrotec.WebServices.WCF;
using log4net;
using CyvoFen.OrderEntry.CalculationEngine;
using CyvoFen.OrderEntry.PmsManagement;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Permissions;
using System.ServiceModel;
using Renrotec.AlertManagement;
using Renrotec.AuditLogManagement;
using Renrotec.CacheManagement;
using Renrotec.CouponManagement;
using Renrotec.DAL.DTO.UnavailableItems;
using Renrotec.DailyManagement;
using Renrotec.DrawerManagement;
using Renrotec.MessageManagement;
using Renrotec.OfferManagement;
using Renrotec.OnlineOrderManagement;
using Renrotec.PaymentManagement.Objects;
using Renrotec.PricingEngine;
using Renrotec.ScheduleManagement;
using Renrotec.ServiceAgent.TorveTec;
using Renrotec.SessionManagement;
using Renrotec.TeamManagement;
using Renrotec.TimeClockManagement;
using NodaTime;

using CyvoFen.OrderEntry;
using CyvoFen.OrderEntry.CoinDispenserManagement;
using CyvoFen.OrderEntry.ScaleManagement;
using CyvoFen.OrderEntry.ScannerManagement;
using StackExchange.Redis;
using OrderType = Renrotec.DAL.DTO.OrderType;
using MoveOrCopyPreOrderToLocationResponse = Renrotec.DAL.Responses.MoveOrCopyPreOrderToLocationResponse;
using MenuItemType = Renrotec.DAL.DTO.MenuItemType;
using AdjustmentType = Renrotec.DAL.DTO.AdjustmentType;

namespace Renrotec.WebServices
{
    public partial class OrderService : IOrderService
    {
        /// <summary>
        /// Builds a combo from loose items and adds it to the session's order. The combo is built
        /// against a scratch UserSession holding a single check with the given items, not the
        /// session named by sessionId. That session is only touched when AddItems runs at the end.
        /// </summary>
        [AuditBehavior]
        [PrincipalPermission(SecurityAction.Demand, Role = Role.OrderEntry.AssignTable)]
        public List<OrderItem> AddComboItems(Guid sessionId, OrderItem comboItem, Guid dayPartId, List<OrderItem> items, bool doNotValidate)
        {
            // User and device come from the call context, not from parameters. So AddItems later
            // validates the session against the calling device.
            var userId = OrderEntryInstanceContext.UserId;
            var deviceId = OrderEntryInstanceContext.DeviceId;

            // Every item gets a fresh OrderItemId, replacing any id it came with. The id list
            // below is taken after this step, so the combo manager sees the new ids.
            items.ForEach(i => i.OrderItemId = Guid.NewGuid());
            var orderItemIds = items.Select(o => o.OrderItemId).ToList();

            // The subtotal is computed on the scratch check before the combo manager receives it.
            var check = new Check {OrderItems = items};
            check.UpdateSubtotal();
            
            var us = new UserSession {Checks = new List<Check> {check}};

            Log.DebugFormat(">> Creating combo to add to current order");

            var combo = _comboManager.GetComboByMenuItemId(comboItem.MenuItemId);
            // A menu item with no matching combo stops the call before anything is added to the
            // session.
            if (combo == null)
            {
                throw RenrotecExceptionWrapper.Throw<RenrotecInvalidComboException>(new RenrotecInvalidComboException(CommonResource.combo_invalid_combo));
            }

            var addItems = _comboManager.CreateComboFromOrderItems(us, check.CheckId,
                                                                  dayPartId,
                                                                  deviceId, userId,
                                                                  combo.ComboId, comboItem,
                                                                  orderItemIds, doNotValidate);

            Log.DebugFormat("<< Combo created.  Adding to current order");

            // Locking is off for these items. AddItems reports insufficient stock or an empty list
            // through Status and ErrorMessage, and only OrderItems is passed on to the caller.
            var result = this.AddItems(sessionId, deviceId, addItems, false);
            return result == null ? null : result.OrderItems;
        }

        /// <summary>
        /// Replaces an existing combo in the session with one rebuilt from the given items. The old
        /// combo item and its direct children are removed first, then the new combo is added
        /// through AddComboItems.
        /// </summary>
        [AuditBehavior]
        [PrincipalPermission(SecurityAction.Demand, Role = Role.OrderEntry.AssignTable)]
        public List<OrderItem> UpdateComboItems(Guid sessionId, OrderItem comboItem, Guid dayPartId, List<OrderItem> items, bool doNotValidate)
        {
            Log.DebugFormat(">> Updating order with modified combo.");

            var userId = OrderEntryInstanceContext.UserId;
            var deviceId = OrderEntryInstanceContext.DeviceId;
            var addedItems = new List<OrderItem>();

            try
            {
                // Validation comes before any lookup, so a bad session or device fails before
                // items are removed.
                Validators.ValidateSessionAndDeviceWithThrowExceptionOption(sessionId, deviceId);
                // Remove existing items.

                var us = _sessionManager.GetUserSession(sessionId);
                var orderItemIdsToRemove = new List<Guid>();
                // The combo item must already be in the session; otherwise a FaultException with
                // the invalid-combo text is thrown.
                var comboItemInSuspenseList = us.GetAllOrderItems().FirstOrDefault(oi => oi.OrderItemId == comboItem.OrderItemId);
                if (comboItemInSuspenseList == null)
                {
                    throw new FaultException<RenrotecInvalidOrderOperationException>(
                        new RenrotecInvalidOrderOperationException(CommonResource.combo_invalid_combo), CommonResource.combo_invalid_combo);
                }
                orderItemIdsToRemove.Add(comboItemInSuspenseList.OrderItemId);
                // Only items whose ParentOrderItemId is the combo item itself are collected, so
                // the removal goes one level deep. Removing through RemoveItems gives stock back
                // for stock-tracked items that carry no discount.
                orderItemIdsToRemove.AddRange(us.GetAllOrderItems().Where(oi => oi.ParentOrderItemId == comboItemInSuspenseList.OrderItemId).Select(i => i.OrderItemId));
                this.RemoveItems(sessionId, deviceId, orderItemIdsToRemove);

                // Adjustments are cleared on the combo item and on every child before the rebuild,
                // so the new combo starts without the old adjustments.
                comboItem.OrderItemAdjustments.Clear();
                items.ForEach(i => i.OrderItemAdjustments.Clear());
                
                // Removal has already happened at this point. If this call throws, the catch only
                // logs and rethrows, and the earlier removal stays in effect.
                addedItems = AddComboItems(sessionId, comboItem, dayPartId, items, doNotValidate);
                
                return addedItems;
            }
            catch (Exception ex)
            {
                Log.Error(ex);
                throw;
            }
        }

        /// <summary>
        /// Adds items to the session's suspense list and keeps stock levels in step. An empty list
        /// gives Status false with "No item(s) to add". If any stock-tracked item or component is
        /// short, the call returns Status false with ErrorMessage "insufficient" and the shortage
        /// details, and nothing is added.
        /// </summary>
        private AddItemsResponse AddItems(Guid sessionId, Guid deviceId, List<OrderItem> addItems, bool bLockItems)
        {
            var response = new AddItemsResponse { Status = false };
            if (addItems.Any())
            {
                // Only items eligible for stock-level maintenance take part in the stock check and
                // the later stock decrease; other items are added without stock handling.
                var itemsForStockLevelMaintenance = addItems.GetItemsEligibleForStockLevelmaintenance();
                if (itemsForStockLevelMaintenance.Any())
                {
                    var itemsWithInsufficientStocks = _sessionManager.GetItemsWithInsufficientStocks(itemsForStockLevelMaintenance);
                    // Shortages are reported for whole menu items and for components. Either one
                    // being non-empty blocks the whole batch, not just the short items.
                    if (itemsWithInsufficientStocks.MenuItems.Any() || itemsWithInsufficientStocks.Components.Any())
                    {
                        response.ErrorMessage = "insufficient";
                        response.ItemsWithInsufficientStocks = itemsWithInsufficientStocks;
                        return response;
                    }
                }

                // The stock check runs before this type check. A batch containing a
                // DailyDealForAppOnly or DailyDealMenuItemsOnly item throws a plain Exception,
                // even though the stock lookup has already run.
                foreach (var oi in addItems)
                {
                    if (oi.MenuItemType == MenuItemType.DailyDealForAppOnly ||
                        oi.MenuItemType == MenuItemType.DailyDealMenuItemsOnly)
                    {
                        Log.ErrorFormat("Exception: {0}, OrderItem = {1}, MenuItemType = {2}",
                                        CommonResource.invalid_menu_item_type, oi.OrderItemId, oi.MenuItemType);
                        throw new Exception(CommonResource.invalid_menu_item_type);
                    }
                }

                // The single-item branch can index addItems[0] because the list is known to be
                // non-empty here.
                if (addItems.Count > 1)
                    Log.DebugFormat("AddSuspenseListItem( SessionId = {0}, DeviceID = {1}, OrderItems = {2} )",
                                    sessionId, deviceId, String.Join(", ", addItems.Select(x => x.OrderItemId.ToString()).ToArray()));
                else
                    Log.DebugFormat("AddSuspenseListItem( SessionId = {0}, DeviceID = {1}, OrderItems = {2} )",
                                    sessionId, deviceId, addItems[0].OrderItemId);

                Validators.ValidateSessionAndDeviceWithThrowExceptionOption(sessionId, deviceId);

                // The bLockItems flag is passed through unchanged to the order manager.
                var orderItems = _orderManager.AddOrderItemsToSuspenseList(sessionId, deviceId,
                                                                  OrderEntryInstanceContext.UserId, addItems,
                                                                  bLockItems);
                // Stock is lowered only after the add returns. If AddOrderItemsToSuspenseList
                // throws, stock levels are left as they were.
                if (itemsForStockLevelMaintenance.Any())
                    _sessionManager.DecreaseStockLevels(itemsForStockLevelMaintenance);
                response.Status = true;
                response.OrderItems = orderItems;
            }
            else
            {
                Log.DebugFormat("AddSuspenseListItem( SessionId = {0}, DeviceID = {1}, OrderItemCount = {2} )", sessionId, deviceId, 0);
                response.ErrorMessage = "No item(s) to add";
            }

            return response;
        }

        /// <summary>
        /// Removes items through RemoveItems, then rebuilds a response from the session as re-read
        /// afterwards. The response carries the remaining order items and the order's tax figures.
        /// The boolean from RemoveItems is not checked, so the response reflects whatever state the
        /// session is in.
        /// </summary>
        [AuditBehavior]
        public Renrotec.OrderManagement.Data.RemoveItemsResponse RemoveItems2(Guid sessionId, Guid deviceId,List<Guid> removeItems)
        {            
            this.RemoveItems(sessionId, deviceId, removeItems);
            var response = new Renrotec.OrderManagement.Data.RemoveItemsResponse();
            var userSession = _sessionManager.GetUserSession(sessionId);

            // To return correct amounts we need to clear lists
            response.OrderItems.Clear();
            
            // Items and taxes are copied from the session's Order after removal, so the totals
            // match what is left.
            response.OrderItems.AddRange(userSession.Order.OrderItems);
            response.TaxOwed = userSession.Order.TaxOwed;
            response.TaxForgiven = userSession.Order.TaxForgiven;
            response.Tax = userSession.Order.Tax;
            response.Taxes.AddRange(userSession.Order.Taxes);

            return response;
        }

        [AuditBehavior]
        public bool RemoveItems(Guid sessionId, Guid deviceId, List<Guid> removeItems)
        {
           Log.DebugFormat("RemoveItems called:  SessionId = {0}, DeviceID = {1}, OrderItemCount = {2}", sessionId, deviceId, removeItems == null ? 0 : removeItems.Count);
            bool result = false;
            try
            {
                Validators.ValidateSessionAndDeviceWithThrowExceptionOption(sessionId, deviceId);

                var userSession = _sessionManager.GetUserSession(sessionId);
                // Besides validating session and device, this checks that the calling user may act
                // on the session, before any item is looked up.
                OrderEntryInstanceContext.ValidateUserCanActOnSession(userSession);

                var itemsForStockLevelMaintenance = new List<OrderItem>();

                if (removeItems.Any())
                {
                    foreach (var orderItemId in removeItems)
                    {
                        // Items are looked up before RemoveOrderItems runs, so the lookup sees the
                        // session as it was before removal. An id that isn't found is skipped here
                        // but still passed to the removal call.
                        var orderItem = GetOrderItem(sessionId, orderItemId);
                        if (orderItem != null && orderItem.CheckIfItemIsEligibleForStockLevelmaintenance())
                        {
                            bool discountApplied = false;
                            if (orderItem.OrderItemAdjustments.Any())
                            {
                                foreach (var orderItemAdjustment in orderItem.OrderItemAdjustments)
                                {
                                    // Here the discount test reads AdjustmentType directly from
                                    // the order item's adjustment.
                                    // GetNonVoidedOrderItemsFromUserSession instead resolves each
                                    // adjustment's reason through the DAL.
                                    if (orderItemAdjustment.AdjustmentType == AdjustmentType.Discount)
                                    {
                                        discountApplied = true;
                                        break;
                                    }
                                }

                                if (!discountApplied) //Stock level is not restored if item has been discounted
                                    itemsForStockLevelMaintenance.Add(orderItem);
                            }
                            else
                            {
                                itemsForStockLevelMaintenance.Add(orderItem);
                            }
                        }
                    }
                }

                // The removal itself goes through RenrotecServices.SessionMgr, and its boolean
                // becomes the method's result.
                result = RenrotecServices.SessionMgr.RemoveOrderItems(sessionId, deviceId, removeItems);
                // Stock is restored, and provider deal prices are updated for the same items, only
                // when the removal reported success.
                if(result && itemsForStockLevelMaintenance.Any())
                {
                    _sessionManager.IncreaseStockLevels(itemsForStockLevelMaintenance.ToList());
                    _orderManager.UpdateProviderMenuItemsDealPrice(itemsForStockLevelMaintenance, sessionId, deviceId);
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex);
                throw;
            }
            return result;
        }

        /// <summary>
        /// Submits the session's items and updates the master check through OrderHelper with the
        /// flag set to true. The type and guest name are only logged. The method returns true
        /// whenever OrderHelper does not throw.
        /// </summary>
        private bool SubmitGiftCardOrder(Guid sessionId, Guid deviceId, OrderType type, string guestName, List<OrderItem> items)
        {
            Log.DebugFormat("SubmitGiftCardOrder:  SessionId = {0}, DeviceID = {1}, Type = {2}, Guest Name = {3}",
                            sessionId, deviceId, type, guestName);
            OrderHelper.SubmitOrderAndUpdateMasterCheck(_configuration, _transactionManager,
                                                        sessionId, deviceId, items, true);
            return true;
        }


        /// <summary>
        /// Same steps as SubmitGiftCardOrder, differing only in the log text; errors from
        /// OrderHelper propagate to the caller.
        /// </summary>
        private bool SubmitDepositOrder(Guid sessionId, Guid deviceId, OrderType type, string guestName, List<OrderItem> items)
        {
            Log.DebugFormat("SubmitDepositOrderItem:  SessionId = {0}, DeviceID = {1}, Type = {2}, Guest Name = {3}",
                            sessionId, deviceId, type, guestName);
            OrderHelper.SubmitOrderAndUpdateMasterCheck(_configuration, _transactionManager,
                                                        sessionId, deviceId, items, true);
            return true;
        }
        
      #region Pre Order

        /// <summary>
        /// Turns the current session into a pre-order for the current business date, gives back
        /// stock for its items, and prints a pre-order receipt.
        /// </summary>
        public Renrotec.DAL.DTO.PreOrder.PreOrder SubmitPreOrder(Guid sessionId, Guid deviceId, string customerName, Guid languageId)
        {
            Log.DebugFormat("SubmitPreOrder called:  DeviceID = {0}, CustomerName = {1}", deviceId, customerName);
            Validators.ValidateDeviceWithThrowExceptionOption(deviceId);
            var session = RenrotecServices.SessionMgr.GetUserSession(sessionId);
            // Items are collected before MoveToPreOrder, from the session as it stands, so the
            // stock returned matches what was in the order. Only stock-tracked items without a
            // discount adjustment are included.
            var orderItems = GetNonVoidedOrderItemsFromUserSession(session);
            Validators.ValidateSessionWithThrowExceptionOption(session);

            var preOrder = RenrotecServices.SessionMgr.MoveToPreOrder(deviceId, session, customerName, ApplicationSettings.GetCurrentBusinessDate());

            if (orderItems.Any())
                _sessionManager.IncreaseStockLevels(orderItems);

            bool printPreOrderReceipt = true;
            if (printPreOrderReceipt)
                PrintEngineManager.Instance.PrintPreOrderReceipt(session, deviceId, languageId);

            return preOrder;
        }

        /// <summary>
        /// Prints the receipt of the pre-order session found by its integer order id. The sessionId
        /// parameter is not used, and the method returns true unless a call throws.
        /// </summary>
        public bool PrintPreOrderById(Guid sessionId, Guid deviceId, int orderId, Guid languageId)
        {
            Log.DebugFormat("Get PreOrder by Name called:  DeviceID = {0}, OrderID = {1}", deviceId, orderId);
            Validators.ValidateDeviceWithThrowExceptionOption(deviceId);
            
            var session = RenrotecServices.SessionMgr.GetPreOrderSessionById(orderId);
            
            PrintEngineManager.Instance.PrintPreOrderReceipt(session, deviceId, languageId);

            return true;
        }

        /// <summary>
        /// Looks up pre-orders by customer name through the session manager after validating only
        /// the device. The result is passed back unchanged, so it may hold several pre-orders.
        /// </summary>
        public List<Renrotec.DAL.DTO.PreOrder.PreOrder> GetPreOrderByName(Guid sessionId, Guid deviceId, string customerName)
        {
            Log.DebugFormat("Get PreOrder by Name called:  DeviceID = {0}, CustomerName = {1}", deviceId, customerName);
            Validators.ValidateDeviceWithThrowExceptionOption(deviceId);

            List<Renrotec.DAL.DTO.PreOrder.PreOrder> preOrder = null;

            preOrder = RenrotecServices.SessionMgr.GetPreOrderByName(customerName);

            return preOrder;
        }

        /// <summary>
        /// Returns the pre-order with the given integer id; only the device is validated, and
        /// sessionId is not used.
        /// </summary>
        public Renrotec.DAL.DTO.PreOrder.PreOrder GetPreOrderById(Guid sessionId, Guid deviceId, int orderId)
        {
            Log.DebugFormat("Get PreOrder by Name called:  DeviceID = {0}, OrderID = {1}", deviceId, orderId);
            Validators.ValidateDeviceWithThrowExceptionOption(deviceId);

            return RenrotecServices.SessionMgr.GetPreOrderById(orderId);
        }

        /// <summary>
        /// Older form of the move call that returns just the resulting session id, or Guid.Empty
        /// when no response comes back.
        /// </summary>
        public Guid MovePreOrderToLocation(Guid deviceId, Guid sessionId, Guid destinationLocationId)
        {
            var result = MovePreOrderToLocationShared(deviceId, sessionId, destinationLocationId);
            return result?.SessionId ?? Guid.Empty;
        }

        /// <summary>
        /// Newer form that returns the full response from CopyPreOrderToLocation2 instead of only a
        /// session id.
        /// </summary>
        public MoveOrCopyPreOrderToLocationResponse MovePreOrderToLocation2(Guid deviceId, Guid sessionId, Guid destinationLocationId)
        {
            return MovePreOrderToLocationShared(deviceId, sessionId, destinationLocationId, true);
        }

        /// <summary>
        /// Chooses between the two session-manager copy calls. With the flag set, the response
        /// built here is replaced by the one from CopyPreOrderToLocation2. Otherwise only its
        /// SessionId is filled from CopyPreOrderToLocation.
        /// </summary>
        MoveOrCopyPreOrderToLocationResponse MovePreOrderToLocationShared(Guid deviceId, Guid sessionId, Guid destinationLocationId,
                                                                          bool returnItemsWithUnavailableStocksList = false)
        {
            Log.DebugFormat("Move PreOrder to Location called:  DeviceId = {0}, SessionId = {1}, DestinationId = {2}",
                            deviceId, sessionId, destinationLocationId);
            Validators.ValidateDeviceWithThrowExceptionOption(deviceId);
            var response = new MoveOrCopyPreOrderToLocationResponse();
            if (returnItemsWithUnavailableStocksList)
            {
                response = RenrotecServices.SessionMgr.CopyPreOrderToLocation2(deviceId, sessionId, destinationLocationId);
            }
            else
            {
                response.SessionId = RenrotecServices.SessionMgr.CopyPreOrderToLocation(deviceId, sessionId, destinationLocationId);
            }
            
            return response;
        }

        /// <summary>
        /// Returns all foreign pre-orders after validating the device; sessionId is not used.
        /// </summary>
        public List<Renrotec.DAL.DTO.PreOrder.PreOrder> GetAllForeignPreOrders(Guid sessionId, Guid deviceId)
        {
            Validators.ValidateDeviceWithThrowExceptionOption(deviceId);

            return RenrotecServices.SessionMgr.GetAllForeignPreOrders();
        }
      #endregion


        /// <summary>
        /// Records a deposit credit for the session and owner through the order manager and returns
        /// the Guid it produces.
        /// </summary>
        public Guid VaultDepositPayment(UserSession userSession, Guid ownerId)
        {
            Log.DebugFormat("VaultDepositPayment called, sessionId = {0}, owerId = {1}",  userSession.SessionId, ownerId);
            return _orderManager.DepositCredit(userSession, ownerId);
        }

        /// <summary>
        /// Finalizes a scheduled advance order and returns the session id the device ends up
        /// attached to.
        /// </summary>
        public Guid FinalizeAdvanceOrder(Guid advanceOrderSessionId, Guid deviceId, string guestName)
        {
            Log.DebugFormat("method called, advanceOrderSessionId={0}, deviceId={1}, guestName={2}", advanceOrderSessionId, deviceId, guestName);
            // The lock is taken before the session is read, so a concurrent finalize of the
            // same advance order fails with a session-locked fault instead of processing it
            // twice. It is taken outside the try, so that failed attempt leaves the other
            // caller's lock in place; a lock taken here is always released in the finally block.
            GetSessionLock(advanceOrderSessionId);
            try
            {
                // The session is read through the order manager. Its stock-tracked, undiscounted
                // items are collected now, before ProcessScheduledSession can change the session,
                // and stock for them is given back at the end in both branches.
                var currentUserSession = _orderManager.GetUserSession(advanceOrderSessionId);
                var orderItems = GetNonVoidedOrderItemsFromUserSession(currentUserSession);
                var userId = OrderEntryInstanceContext.UserId;
                OrderEntryInstanceContext.ValidateUserCanActOnSession(currentUserSession);

                // This call validates the pickup time and can throw before any processing. The
                // comparison below then reads PickupTime.Value directly.
                ValidatePiuckupTime(currentUserSession, currentUserSession.MasterCheck.PickupTime);

                var sessionGuidToReturn = advanceOrderSessionId;

                // Compares the business date computed for the pickup time with the current
                // business date. Equal means the order is picked up today and goes through the
                // first branch; any other date takes the else branch.
                if (ApplicationSettings.GetConfiguredBusinessDateLegacy(currentUserSession.MasterCheck.PickupTime.Value) == ApplicationSettings.GetCurrentBusinessDateAsDateTimeLocalPleaseDoNotUseThis())
                {
                    // currentUserSession is passed by ref and may be replaced by this call. The
                    // close, clear, update and park steps that follow use the returned session.
                    var currentSession = _orderManager.ProcessScheduledSession(ref currentUserSession,deviceId, false);
                    var locationId = currentSession.LocationId;

                    RenrotecServices.SessionMgr.Close(currentSession.SessionId, deviceId, false, false);
                    ClearDeviceAssociations(deviceId, userId, currentUserSession);
                    _sessionManager.UpdateSession(deviceId,currentUserSession);


                    // The parked session is the advance order itself. The device is then attached
                    // to the processed session's location, and that attach call supplies the
                    // returned session id.
                    this.ParkSession(advanceOrderSessionId, deviceId, true);

                    // no more making a new session. The device is now attached to the correct window.
                    sessionGuidToReturn = _locationService.AttachToLocation(Guid.Empty, deviceId, locationId);

                    // A failure while saving the scheduled session is logged and swallowed, so the
                    // finalize still returns the attached session id.
                    try
                    {
                        this.SaveScheduledSession(currentUserSession, deviceId);
                    } catch (Exception ex)
                    {
                        Log.Error(ex);
                    }
                }
                else
                {
                    // For a pickup on another business date, the processed session's device links
                    // are cleared before it is closed. This is the reverse of the order in the
                    // same-day branch.
                    var currentSession = _orderManager.ProcessScheduledSession(ref currentUserSession,deviceId,true);

                    var locationId = currentSession.LocationId;
                    ClearDeviceAssociations(deviceId, userId, currentSession);

                    RenrotecServices.SessionMgr.Close(currentSession.SessionId, deviceId, false, false);
                    sessionGuidToReturn = _locationService.AttachToLocation(Guid.Empty, deviceId, locationId);
                }

                // revert stock level
                if (orderItems.Any())
                    _sessionManager.IncreaseStockLevels(orderItems);

                return sessionGuidToReturn;
            }
            catch (Exception ex)
            {
                Log.Error(ex);
                throw;
            }
            finally
            {
                Log.DebugFormat("Releasing Session Lock for:  {0}", advanceOrderSessionId);
                // Runs on every exit after the lock was taken, including after rethrown errors.
                ObjectLockManager.Instance.ReleaseObjectLock(advanceOrderSessionId);
            }
        }
		
        /// <summary>
        /// Returns the session's order items that are eligible for stock-level maintenance and
        /// carry no discount, based on each adjustment's reason as read through the DAL. A null or
        /// empty item list gives an empty result. For example, an item whose only adjustment's
        /// reason has type Discount is left out, while an item whose reason cannot be found is
        /// kept.
        /// </summary>
        private List<OrderItem> GetNonVoidedOrderItemsFromUserSession(UserSession userSession)
        {
            var orderItems = new List<OrderItem>();
            if (userSession.Order.OrderItems != null && userSession.Order.OrderItems.Any())
            {
                foreach (var item in userSession.Order.OrderItems.GetItemsEligibleForStockLevelmaintenance())
                {
                    if (item != null)
                    {
                        bool discountApplied = false;
                        if (item.OrderItemAdjustments.Any())
                        {
                            foreach (var orderItemAdjustment in item.OrderItemAdjustments)
                            {
                                // A new AdjustmentReasonDal is opened and disposed for each
                                // adjustment checked. The break leaves the loop after that
                                // disposal, at the first adjustment whose reason is a discount.
                                using (var adDal = new Renrotec.DAL.AdjustmentReasonDal())
                                {
                                    var adjustmentReason = adDal.GetAdjustmentReasonsById(orderItemAdjustment.AdjustmentReasonId);
                                    if (adjustmentReason != null && adjustmentReason.AdjustmentType == Renrotec.DAL.DTO.AdjustmentType.Discount)
                                    {
                                        discountApplied = true;
                                        break;
                                    }
                                }
                            }

                            if (!discountApplied) //Stock level is not reduced if order has been discounted
                                orderItems.Add(item);

                        } else
                        {
                            orderItems.Add(item);
                        }
                    }
                }
            }
            return orderItems;
        }

        /// <summary>
        /// Detaches the device, writes the given session state back through the session manager,
        /// and reattaches the device to that session's location. The Guid returned by
        /// AttachToLocation is dropped here.
        /// </summary>
        private void ClearDeviceAssociations(Guid deviceId, Guid userId, UserSession userSession)
        {
            RenrotecServices.SessionMgr.DetachDevice(deviceId);
            RenrotecServices.SessionMgr.UpdateSession(deviceId,userSession);
            _locationService.AttachToLocation(Guid.Empty, deviceId, userSession.LocationId);
        }

        /// <summary>
        /// Throws when any check holds an item that is neither a deposit item nor a gift card. A
        /// null session or a session without checks passes.
        /// </summary>
        private static void ValidateDepositChecksOnly(UserSession userSession)
        {
            if (userSession != null && userSession.Checks.Any())
            {
                var checksWithOrderItems = userSession.Checks.Where(o => o.OrderItems.Any());
                foreach (var check in checksWithOrderItems)
                {
                    if (check.OrderItems.Any(o => o.MenuItemType != MenuItemType.DepositItem && o.MenuItemType != MenuItemType.GiftCard))
                        throw new Exception(
                            "Can't reschedule advanced order which has a check. To add new items use edit checks or start a new order, submit, then move table into this check.");
                }
            }
        }

        #region Private Methods

        /// <summary>
        /// Tries to create an object lock on the session id with the value 30. A failure becomes a
        /// FaultException with the session-locked reason, so callers must not release a lock they
        /// did not get.
        /// </summary>
        private static void GetSessionLock(Guid userSessionId)
        {
            Log.DebugFormat("Creating Session Lock for:  {0}", userSessionId);
            if (!ObjectLockManager.Instance.TryCreateObjectLock(userSessionId, 30))
            {
                Log.Warn("User Session is currently locked by service.");
                throw new FaultException<RenrotecSessionLockedException>(new RenrotecSessionLockedException(CommonResource.locked_by_service_process), CommonResource.faultreason_SessionLocked);
            }
        }
        
       

        /// <summary>
        /// First delegates validation to the order manager. The same-day rule below is skipped when
        /// the session has a deposit on a check or the master check has payments.
        /// </summary>
        private void ValidatePiuckupTime(UserSession userSession, DateTime? pickupTime)
        {
            _orderManager.ValidatePickUpTime(pickupTime);

            // Checking if there is anything to validate.
            if (userSession.HasDepositOnCheck || userSession.MasterCheck.HasPayments()) return;

            if (userSession.Checks.Any())
            {
                // Only the date part of the pickup time is compared. With a current business date
                // of day D, a pickup late on day D passes, while any time on day D+1 throws. The
                // check is reached only when the session has checks.
                if (pickupTime.Value.Date > ApplicationSettings.GetCurrentBusinessDateAsDateTimeLocalPleaseDoNotUseThis())
                {
                    throw new Exception("Pickup Time must be for today.");
                }
            }

        }

        #endregion
    }
}
