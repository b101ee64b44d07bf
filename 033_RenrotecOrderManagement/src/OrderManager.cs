/*
 * Handles order operations against server-side user sessions: it submits orders by type, adds
 * client-built order items to a session's suspense list with taxes and sequence numbers, moves
 * items onto checks and sends them to the kitchen, and adds meal courses. Each public operation
 * first resolves the session and, where a user id is passed, validates that the user may act on
 * it; only then does it change anything. Session reads and writes go through
 * SessionManager.CreateInstance() or the sessionManager field. The injected collaborators supply
 * configuration, taxes, adjustments, cached locations and order submission. Exceptions are logged
 * and rethrown with `throw;`, so callers see the original fault and stack.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.ServiceModel;
using Renrotec.AdminManagement;
using Renrotec.CacheManagement;
using Renrotec.Common;
using Renrotec.Common.Exceptions;
using Renrotec.Common.Session;
using Renrotec.Common.Utilities;
using Renrotec.Common.Utils;
using Renrotec.ConfigurationManagement;
using Renrotec.DAL;
using Renrotec.DAL.Configuration;
using Renrotec.DAL.DTO;
using Renrotec.DAL.DTO.Audit;
using Renrotec.DAL.DTO.Configuration;
using Renrotec.DAL.DTO.MenuItems;
using Renrotec.DAL.DTO.OrderItems;
using Renrotec.DAL.DTO.Payments;
using Renrotec.KitchenEngine.Interfaces;
using Renrotec.KitchenEngine.KitchenManagement;
using Renrotec.MemberManagement;
using Renrotec.OfferManagement.Contracts;
using Renrotec.OnlineOrderManagement;
using Renrotec.OrderManagement.Data;
using Renrotec.OrderManagement.Handlers;
using Renrotec.OrderManagement.Validation;
using Renrotec.PrintEngine.PrintManagement;
using Renrotec.SessionManagement;
using Renrotec.TaxEngine.Management;
using Renrotec.TeamManagement;
using Renrotec.TransactionManagement;
using Renrotec.VaultManagement;
using log4net;
using MenuItem = Renrotec.DAL.DTO.MenuItems.MenuItem;
using OrderType = Renrotec.DAL.DTO.OrderType;
using CyvoFen.Core;
using Renrotec.AuditLogManagement;
using MenuItemType = Renrotec.DAL.DTO.MenuItemType;
using Scale = Renrotec.DAL.DTO.Configuration.Scale;

namespace Renrotec.OrderManagement
{
    public partial class OrderManager : IOrderManager
    {
        #region Constants

        private const string TAKE_OUT = "TAKE OUT";

        #endregion
        #region Private Members

        private static readonly ILog Log = LogManager.GetLogger(typeof(OrderManager));

        /// <summary>
        /// Obtained from SessionManager.CreateInstance() when the object is built.
        /// AddOrderItemsToSuspenseList, AddItemsToCheckAndSubmit and AddCourseToCheck use this
        /// field, not the constructor's sessionManager parameter.
        /// </summary>
        private ISessionManager sessionManager = SessionManager.CreateInstance();

        /// <summary>
        /// _configuration supplies the menu for display-name lookups and is passed to the tax
        /// engine, adjustment handler and order-submission helper.
        /// </summary>
        private readonly OrderEntryConfiguration _configuration;
        private readonly ILoyalty _loyalty;
        private readonly IQualifierEngine _qualifierEngine;
        private readonly IAdjustmentManager _adjustmentManager;
        private readonly ICustomerManager _customerManager;
        private readonly IAdminManager _adminManager;
        private readonly ITransactionManager _transactionManager;
        private readonly ITaxEngineManager _taxEngine;
        private readonly KitchenManager _kitchenManager;
        private readonly IConfigurationManager _configurationManager;
        private readonly ITeamManager _teamManager;
        private readonly ICacheManager _cacheManager;
        private readonly IComboManager _comboManager;
        private readonly IOfferManager _offerManager;
        private readonly CyvoFen.OrderEntry.ScannerManagement.IScannerManager _scannerManager;
        private readonly ISessionManager _sessionManager;
        private readonly IKitchenSystem _kitchenSystem;

        #endregion

        #region Constructor

        /// <summary>
        /// Only stores the dependencies. Nothing is checked for null, so a missing collaborator
        /// fails only when a method first uses it.
        /// </summary>
        public OrderManager(
            OrderEntryConfiguration configuration,
            ILoyalty loyalty,
            IAdjustmentManager adjustmentManager,
            ICustomerManager customerManager,
            IQualifierEngine qualifierEngine,
            IAdminManager adminManager,
            ITransactionManager transactionManager,
            ITaxEngineManager taxEngine,
            IConfigurationManager configurationManager,
            KitchenManager kitchenManager,
            ITeamManager teamManager,
            ICacheManager cacheManager,
            IComboManager comboManager,
            IOfferManager offerManager,
            CyvoFen.OrderEntry.ScannerManagement.IScannerManager scannerManager,
            IKitchenSystem kitchenSystem,
            ISessionManager sessionManager
            )
        {
            _configuration = configuration;
            _loyalty = loyalty;
            _adjustmentManager = adjustmentManager;
            _customerManager = customerManager;
            _qualifierEngine = qualifierEngine;
            _adminManager = adminManager;
            _transactionManager = transactionManager;
            _taxEngine = taxEngine;
            _configurationManager = configurationManager;
            _kitchenManager = kitchenManager;
            _teamManager = teamManager;
            _cacheManager = cacheManager;
            _comboManager = comboManager;
            _offerManager = offerManager;
            _scannerManager = scannerManager;
            _kitchenSystem = kitchenSystem;
            _sessionManager = sessionManager;
        }

     

        #endregion

        #region IOrderManager Interface

        public Guid RegisterServerDevice()
        {
            // Delegates to a freshly obtained session manager and returns the device id that it
            // produces.
            return SessionManager.CreateInstance().RegisterServerDevice();
        }

        public bool ValidatePickUpTime(DateTime? pickUpTime)
        {
            // Never returns false: any pickup time with a value passes, and a missing one becomes
            // a typed FaultException so that WCF clients receive an invalid-data fault.
            if (!pickUpTime.HasValue)
            {
                Log.Error("Pickup time null");
                throw new FaultException<RenrotecInvalidDataException>(
                    new RenrotecInvalidDataException(Renrotec.Common.Exceptions.Resources.CommonResource.advanceorder_invalid_pickupdate),
                    Renrotec.Common.Exceptions.Resources.CommonResource.advanceorder_invalid_pickupdate);
            }
            return true;
        }

        /// <summary>
        /// Get the user session object.
        /// </summary>
        /// <param name="sessionId"></param>
        /// <returns></returns>
        public UserSession GetUserSession(Guid sessionId)
        {
            // Callers can rely on a non-null result, because an unknown session id is logged and
            // turned into an invalid-session fault.
            UserSession userSession = SessionManager.CreateInstance().GetUserSession(sessionId);
            if (userSession == null)
            {
                Log.ErrorFormat("Session {0} does not exist.", sessionId);
                throw new FaultException<RenrotecInvalidUserSessionException>(
                    new RenrotecInvalidUserSessionException(String.Format(Renrotec.Common.Exceptions.Resources.CommonResource.session_invalid_session, sessionId)),
                    Renrotec.Common.Exceptions.Resources.CommonResource.faultReason_UserSessionNotFound);
            }
            return userSession;
        }

        public string FixMenuItemDisplayName(Guid menuItemId, string currentDisplayName)
        {
            // Null and empty names are both replaced. For example, an empty name with an id found
            // in the menu yields that menu item's Name, an unknown id yields "UNKNOWN", and a
            // non-empty name is returned unchanged.
            string displayName = currentDisplayName;
            if (String.IsNullOrEmpty(currentDisplayName))
            {
                MenuItem menuItem;
                if (_configuration.Menu.MenuItems.TryGetValue(menuItemId, out menuItem))
                {
                    displayName = menuItem.Name;
                }
                else
                {
                    displayName = "UNKNOWN";
                }
            }
            return displayName;
        }

        /// <summary>
        /// Submit the order.
        /// </summary>
        /// <param name="sessionId"></param>
        /// <param name="deviceId"></param>
        /// <param name="type"></param>
        /// <param name="guestName"></param>
        /// <returns></returns>
        public bool SubmitOrder(Guid sessionId, Guid deviceId, OrderType type, string guestName)
        {
            try
            {
                bool retVal = false;
                // Start time for the elapsed-milliseconds debug line written after the dispatch.
                DateTime startTime = DateTime.Now;
                Log.DebugFormat("SubmitOrder called:  SessionId = {0}, DeviceID = {1}, Type = {2}, Guest Name = {3}", sessionId, deviceId, type, guestName);
                // Dine-in orders are submitted and fired to the kitchen. Drive-thru, takeout and
                // delivery orders are only submitted. Any other type submits nothing and returns
                // false.
                switch (type)
                {
                    case OrderType.DineIn:
                        // GetUserSession runs first, so an unknown session faults before anything
                        // is submitted. The takeout path passes the raw session id straight to
                        // OrderHelper.
                        SubmitDineInOrderAndSendToKitchen(GetUserSession(sessionId), deviceId, type, guestName);
                        retVal = true;
                        break;
                    case OrderType.DriveThru:
                    case OrderType.Takeout:
                    case OrderType.Delivery:
                        SubmitTakeoutOrder(sessionId, deviceId, type, guestName);
                        retVal = true;
                        break;
                    default:
                        retVal = false;
                        break;

                }
                Log.DebugFormat(string.Format("SubmitOrder Elapsed Time: {0}", DateTime.Now.Subtract(startTime).TotalMilliseconds));

                return retVal;
            }
            catch (Exception e)
            {
                Log.ErrorFormat("SubmitOrder, Exception = {0}", e);
                throw;
            }
        }

        /// <summary>
        /// Submits through OrderHelper and sends the check it returns to the kitchen at FireNow. It
        /// returns true whenever no exception occurs, and SubmitOrder ignores that value.
        /// </summary>
        private bool SubmitDineInOrderAndSendToKitchen(UserSession session, Guid deviceId, OrderType type, string guestName)
        {
            Log.DebugFormat("SubmitKitchenOrder:  SessionId = {0}, DeviceID = {1}, Type = {2}, Guest Name = {3}", session.SessionId, deviceId, type, guestName);
            Check check = OrderHelper.TrySubmitOrderAndUpdateMasterCheck(session.SessionId, deviceId, type, guestName);

            //default kitchen priority to FireNow for dine in orders
            SubmitCheckWithPriorityToKitchen(session, deviceId, KitchenPriority.FireNow, check);

            return true;
        }

        private bool SubmitTakeoutOrder(Guid sessionId, Guid deviceId, OrderType type, string guestName)
        {
            Log.DebugFormat("SubmitTakeoutOrder:  SessionId = {0}, DeviceID = {1}, Type = {2}, Guest Name = {3}", sessionId, deviceId, type, guestName);
            // Takeout-style orders are submitted without a kitchen send here, and the returned
            // check is not used.
            OrderHelper.TrySubmitOrderAndUpdateMasterCheck(sessionId, deviceId, type, guestName);
            return true;
        }

        /// <summary>
        /// Add an OrderItem created by the client to the server session. Calculate taxes for the OrderItem.
        /// </summary>
        /// <param name="sessionId"></param>
        /// <param name="deviceId"></param>
        /// <param name="userId"></param>
        /// <param name="addOrderItems"></param>
        /// <param name="lockItems"></param>
        /// <returns></returns>
        public List<OrderItem> AddOrderItemsToSuspenseList(Guid sessionId, Guid deviceId, Guid userId, List<OrderItem> addOrderItems, bool lockItems)
        {
            // The null check comes before any session or permission work, so a null list leaves
            // nothing changed.
            if (addOrderItems == null)
            {
                throw new ArgumentNullException("addOrderItems");
            }
            // Permission is checked before any item is touched. GetUserSession also throws a fault
            // for an unknown session.
            _adminManager.ValidateUserCanActOnObject(userId, GetUserSession(sessionId));
            var orderItemValidator = new OrderItemValidator();
            var orderAdjustmentHandler = new OrderAdjustmentHandler(_configuration, _loyalty, _offerManager);
            
            //get the scale unit of measure label from the session.
            var unitOfMeasureLabel = string.Empty;
            // The device scale is looked up only when at least one item has a positive weight. The
            // label stays empty when the device has no scale or the scale has no label.
            if (addOrderItems.Count(oi => oi.Weight > 0M) > 0)
            {
                Scale scale;
                if (_configurationManager.TryGetDeviceScale(deviceId, out scale) &&
                    !String.IsNullOrEmpty(scale.UnitOfMeasureLabel))
                {
                    unitOfMeasureLabel = scale.UnitOfMeasureLabel;
                }
            }

            foreach (OrderItem orderItem in addOrderItems)
            {
                // Fixes null collections and then validates, throwing on the first invalid item.
                // Items earlier in the list may already have been adjusted by then, but nothing
                // has been taxed or added to the session yet.
                orderItemValidator.FixNullCollectionsAndValidateWithThrow(orderItem);
                ValidateSuspenseOrderItemAdjustments(orderItem, orderAdjustmentHandler);

                //assign the scale unit of measure label
                if (orderItem.Weight > 0M && String.IsNullOrEmpty(orderItem.WeightUnitOfMeasure))
                {
                    orderItem.WeightUnitOfMeasure = unitOfMeasureLabel;
                }
            }

            // Taxes are applied only after every item has passed validation, using the session's
            // current order as context.
            UserSession session = sessionManager.GetUserSession(sessionId);
            foreach (OrderItem orderItem in addOrderItems)
            {
                _taxEngine.ApplyEligibleTaxes(_configuration, orderItem, session.Order, ApplicationSettings.SiteServerId);
            }

            // Prevent same items from having OrderItemSequenceNumber
            int itemSequence = session.GetAllOrderItems().Any() ? session.GetAllOrderItems().Max(oi => oi.OrderItemSequenceNumber) : 0;
            // New sequence numbers continue from the session's highest number, or from 0 when the
            // session has no items. With a maximum of 7 and three ordinary items, they get 8, 9
            // and 10. When any item is of type Check, only the first such item gets 8, and the
            // other items keep the numbers they arrived with.
            var checkItem = addOrderItems.FirstOrDefault(oi => oi.MenuItemType == MenuItemType.Check);
            if (checkItem != null)
            {
                checkItem.OrderItemSequenceNumber = itemSequence + 1;
                itemSequence = itemSequence + 1;
            }
            else
            {
                foreach (var item in addOrderItems)
                {
                    item.OrderItemSequenceNumber = itemSequence + 1;
                    itemSequence = itemSequence + 1;
                }
            }
            
            // The session manager decides what is actually added. The returned items, not the
            // input list, are what the caller gets back.
            var newOrderItems = sessionManager.AddSuspenseListItem(sessionId, deviceId, addOrderItems, lockItems).ToList();

            //update the provider item deal price.
            if (newOrderItems.Count > 0)
            {
                // Deal prices are refreshed only when something was added, and they are read from
                // the session by its id.
                UpdateProviderMenuItemsDealPrice(newOrderItems, sessionId, deviceId);
            }
            return newOrderItems;
        }


        /// <summary>
        /// Add an OrderItem created by the client to the server session. Calculate taxes for the OrderItem.
        /// </summary>
        /// <param name="sessionId"></param>
        /// <param name="deviceId"></param>
        /// <param name="checkId"></param>
        /// <param name="purchasedItemIds"></param>
        /// <param name="type"></param>
        /// <param name="priority"></param>
        /// <param name="guestName"></param>
        /// <param name="userId"></param>
        /// <param name="submitToKitchen"></param>
        /// <returns></returns>
        public List<AddCheckOrderItemResponse> AddItemsToCheckAndSubmit(Guid sessionId, Guid deviceId, Guid checkId, List<Guid> purchasedItemIds, OrderType type, KitchenPriority priority, string guestName, Guid userId, bool submitToKitchen)
        {
            // Filled only on success. Any exception is rethrown, so the caller never sees a
            // partial list.
            var retVal = new List<AddCheckOrderItemResponse>();
            try
            {
                Log.DebugFormat("AddItemsToCheckAndSubmit called:  DeviceID = {0}, CheckID = {1}, ItemCount = {2}, submitToKitchen={3}, Priority = {4}", deviceId, checkId, purchasedItemIds == null ? "NULL" : purchasedItemIds.Count.ToString(CultureInfo.InvariantCulture), submitToKitchen, priority);

                // An empty check id is rejected before the session is loaded, because items can
                // only be added to an existing check.
                if (ObjUtils.IsEmpty(checkId))
                {
                    //throw an error, we don't know how to add to an Order today...
                    throw new FaultException<RenrotecInvalidCheckException>(
                        new RenrotecInvalidCheckException(String.Format(Renrotec.Common.Exceptions.Resources.CommonResource.check_invalid_check, deviceId)),
                        Renrotec.Common.Exceptions.Resources.CommonResource.faultreason_InvalidCheck);
                }

                UserSession userSession = GetUserSession(sessionId);

                if (userSession == null)
                {
                    throw new FaultException<RenrotecInvalidOrderItemsException>(new RenrotecInvalidOrderItemsException(Renrotec.Common.Exceptions.Resources.CommonResource.user_session_not_found),
                                                                                 Renrotec.Common.Exceptions.Resources.CommonResource.faultreason_InvalidSession);
                }

                // Permission is checked before the deposit test, the pickup-time correction or any
                // item move.
                _adminManager.ValidateUserCanActOnObject(userId, userSession);

                // A deposit on the check or the order blocks the whole operation with a plain
                // Exception, which the catch below logs and rethrows.
                if (userSession.HasDepositOnCheck || userSession.HasDepositOnOrder)
                {
                    throw new Exception("Can't send while deposit is on check, schedule the order, re-load, and try again.");
                }

                // The target check is resolved once. This same object later receives the server
                // id, the kitchen count, the auto gratuity and the pay-link update.
                Check check = userSession.GetCheckById(checkId);

                // The pickup time is normalised to the current business date before the unsent
                // items are submitted.
                if (userSession.MasterCheck.PickupTime.HasValue)
                {
                    SetPickupTimeToTodaysBusinessDate(userSession);
                }

                // Unsent items are the requested ids still on the order with no SentForPrepOn.
                // Their ids are kept separately because the items are moved to the check below and
                // must be found there again.
                var unsentOrderItems = userSession.Order.GetOrderItemList().Where(pi => purchasedItemIds.Contains(pi.OrderItemId) && !pi.SentForPrepOn.HasValue).ToList();
                var checkedPurchasedItemsIds = unsentOrderItems.Select(i => i.OrderItemId).ToList();

                // Exclusive-tag adjustments are validated before any submission or move, so a
                // rejection leaves the items where they were.
                _adjustmentManager.ValidateAdjustmentForIsExclusiveTag(check, unsentOrderItems);

                if (unsentOrderItems.Count > 0)
                {
                    // Only items not yet sent are submitted. The check that OrderHelper returns is
                    // stamped with the guest name and order type.
                    Check newCheckWithOrder = OrderHelper.SubmitOrderAndUpdateMasterCheck(_configuration, _transactionManager,
                                                                                          userSession.SessionId, deviceId,
                                                                                          unsentOrderItems, true);
                    newCheckWithOrder.GuestName = guestName;
                    newCheckWithOrder.OrderType = type;
                }

                // Collects every OrderItem moved or sent in this call. It becomes the response.
                var orderItemIdsMoved = new List<OrderItem>();

                // Move the unsent items from the order to the check.
                if (unsentOrderItems.Count > 0)
                {
                    // The full id list is moved from the order to the check. The ids that were not
                    // among the unsent items then go through MoveItemsToCheck. For example, with
                    // ids A, B and C where only A and B are unsent, the first call gets all three
                    // ids and the second gets only C.
                    orderItemIdsMoved.AddRange(sessionManager.MoveOrderItemsToCheck(userSession.SessionId, deviceId, checkId, purchasedItemIds));
                    // Items in purchasedItemIds includes unsent items and items is the check from server...
                    // Find the items in the purchasedItemIds that are not part of the unsentOrderItems.
                    var unsentOrderItemIds = purchasedItemIds.Where(purchasedItemId => !unsentOrderItems.Any(o => o.OrderItemId == purchasedItemId)).ToList();
                    if (unsentOrderItemIds.Any())
                    {
                        orderItemIdsMoved.AddRange(sessionManager.MoveItemsToCheck(
                                                       userSession.SessionId, deviceId, checkId, unsentOrderItemIds));
                    }
                }
                else
                {
                    // With nothing unsent, every id goes through MoveItemsToCheck.
                    orderItemIdsMoved.AddRange(sessionManager.MoveItemsToCheck(userSession.SessionId, deviceId, checkId, purchasedItemIds));
                }
                // Auto gratuity runs after the moves, so it applies to the check with its new
                // items.
                AddAutoGratuityToChecks(userSession, deviceId, new List<Guid> { check.CheckId });

                if (submitToKitchen)
                {
                    //create a mock check with unsent order items and the original check id for submitting to the kitchen.

                    List<OrderItem> addedOrderItems = new List<OrderItem>();
                    // Each previously unsent item is looked up again on the target check after the
                    // move. It gets the AreaId of the session's cached location when both the item
                    // and the location are found.
                    foreach (var item in checkedPurchasedItemsIds)
                    {
                        OrderItem orderItem =  userSession.GetCheckById(checkId).OrderItems.Where(pi => pi.OrderItemId == item).FirstOrDefault();
                        var location = _cacheManager.Locations.FirstOrDefault(l => l.LocationId == userSession.LocationId);
                        if (location != null && orderItem !=null )
                        {
                            orderItem.AreaId = location.AreaId;
                        }
                        addedOrderItems.Add(orderItem);
                    }

                    // Picks up any of those ids that are still on the order and gives them the
                    // same location area.
                    unsentOrderItems = userSession.Order.GetOrderItemList().Where(pi => checkedPurchasedItemsIds.Contains(pi.OrderItemId)).ToList();


                    foreach (var item in unsentOrderItems)
                    {
                        var location = _cacheManager.Locations.FirstOrDefault(l => l.LocationId == userSession.LocationId);
                        if (location != null)
                        {
                            item.AreaId = location.AreaId;
                        }
                    }
                    
                    // The server id is set before cloning, so the kitchen copy carries the session
                    // owner.
                    check.ServerId = userSession.OwnerId;
                    
                    Log.DebugFormat("set check.ServerId = {0} for check : {1}", check.ServerId, 
                                                                                 check.CheckNumber != null ? check.CheckNumber.ToString() : "null");

                    
                    // The deep clone lets the order items be replaced with only the unsent ones
                    // without altering the session's check.
                    Check sendCheck = check.DeepClone();

                    sendCheck.OrderItems.Clear();

                    if (unsentOrderItems.Count > 0)
                    {
                        sendCheck.OrderItems.AddRange(unsentOrderItems);
                    }

                    if (addedOrderItems.Count > 0)
                    {
                        sendCheck.OrderItems.AddRange(addedOrderItems);
                    }

                    //  Send this check to kitchen if there are any items
                    if (sendCheck.OrderItems.Any())
                    {
                        // The kitchen count from the copy is written back to the real check. Items
                        // still at sequence 0 are stamped with it, so a check whose count becomes
                        // 3 marks its newly sent items with 3.
                        SubmitCheckWithPriorityToKitchen(userSession, deviceId, priority, sendCheck);
                        check.SubmitToKitchenCount = sendCheck.SubmitToKitchenCount;

                        foreach (var item in check.OrderItems.Where(o => o.SubmitToKitchenSequence == 0))
                        {
                            item.SubmitToKitchenSequence = check.SubmitToKitchenCount;
                        }
                    }

                    // Item types excluded from the catch-up pass below. Items of these types are
                    // never sent from other checks.
                    var nonPrintableMenuItemTypes = new List<MenuItemType> { MenuItemType.Coupon, 
                                                                             MenuItemType.PriceEmbargo, 
                                                                             MenuItemType.DefaultCombo, 
                                                                             MenuItemType.AutoGratuity,
                                                                             MenuItemType.ServiceCharge,
                                                                             MenuItemType.Check, 
                                                                             MenuItemType.OnAccount,
                                                                             MenuItemType.CashRounding
                                                                           };
                    // Catch-up pass over every check in the session. Any check with unsent items
                    // of other types is cloned, reduced to those items and sent at the same
                    // priority. Its kitchen count is copied back, and those items are added to the
                    // response.
                    foreach (var session_check in userSession.Checks)
                    {
                        //create a new check from the remaining unsent items.
                        if (session_check.OrderItems.Any(o => !o.SentForPrepOn.HasValue && !nonPrintableMenuItemTypes.Contains(o.MenuItemType)))
                        {
                            Check remainingCheck = session_check.DeepClone();
                            remainingCheck.OrderItems.Clear();
                            foreach (var item in session_check.OrderItems.Where(o => !o.SentForPrepOn.HasValue && !nonPrintableMenuItemTypes.Contains(o.MenuItemType)))
                            {
                                remainingCheck.Add(item);
                            }
                            
                            if (remainingCheck.OrderItems.Any())
                            {
                                SubmitCheckWithPriorityToKitchen(userSession, deviceId, priority, remainingCheck);
                                session_check.SubmitToKitchenCount = remainingCheck.SubmitToKitchenCount;
                                orderItemIdsMoved.AddRange(remainingCheck.OrderItems);
                            }
                        }
                    }
                }

                // The response is built from every moved or sent item, together with whether a
                // kitchen send was requested.
                retVal.AddRange(GenerateAddCheckOrderItemResponse(orderItemIdsMoved, submitToKitchen, userId));
                
                // The pay link is refreshed last, after the check's items and totals have changed.
                sessionManager.UpdateNSPayLink(check);
            }
            catch (Exception e)
            {
                Log.Error(e);
                throw;
            }
            return retVal;
        }

        /// <summary>
        /// Does nothing unless the pickup date differs from the current business date. It keeps the
        /// hour, minute and second, drops milliseconds, and moves the time onto the business date.
        /// It then shifts the time by a day when the configured business date for the corrected
        /// time is later than the current one (minus a day) or earlier (plus a day). For example, a
        /// pickup on day D-1 at 01:30 first becomes day D at 01:30. If that time maps to business
        /// day D-1, it becomes day D+1 at 01:30.
        /// </summary>
        public void SetPickupTimeToTodaysBusinessDate(UserSession userSession)
        {
            // This is a fix to help detect when the business date selected was incorrectly calculated on the client.
            if (userSession.MasterCheck.PickupTime.HasValue && userSession.MasterCheck.PickupTime.Value.Date != ApplicationSettings.GetCurrentBusinessDateAsDateTimeLocalPleaseDoNotUseThis().Date)
            {
                var pickupTime = userSession.MasterCheck.PickupTime;
                var currentBusinessDate = ApplicationSettings.GetCurrentBusinessDateAsDateTimeLocalPleaseDoNotUseThis();
                // Get the pickup time into todays date
                var correctedPickupTime = new DateTime(currentBusinessDate.Year, currentBusinessDate.Month, currentBusinessDate.Day, pickupTime.Value.Hour, pickupTime.Value.Minute, pickupTime.Value.Second);
                if (ApplicationSettings.GetConfiguredBusinessDateLegacy(correctedPickupTime) > currentBusinessDate)
                {
                    correctedPickupTime = correctedPickupTime.AddDays(-1);
                }
                else if (ApplicationSettings.GetConfiguredBusinessDateLegacy(correctedPickupTime) < currentBusinessDate)
                {
                    correctedPickupTime = correctedPickupTime.AddDays(1);
                }
                // This writes into the master check, so later reads of the session see the
                // corrected time.
                userSession.MasterCheck.PickupTime = correctedPickupTime;
            }
        }

        /// <summary>
        /// Add course to server session.
        /// </summary>
        /// <param name="sessionId"></param>
        /// <param name="deviceId"></param>
        /// <param name="checkId"></param>
        /// <param name="userId"></param>
        /// <param name="mealCourse"></param>
        /// <returns></returns>
        public bool AddCourseToCheck(Guid sessionId, Guid deviceId, Guid checkId, Guid userId, MealCourse mealCourse)
        {

            try
            {

                // An unknown session faults here, so the null branch below only guards the session
                // object that is returned.
                UserSession session = GetUserSession(sessionId);

                if (session != null)
                {
                    _adminManager.ValidateUserCanActOnObject(userId, session);

                    Check check = session.GetCheckById(checkId);

                    if (check != null)
                    {
                        sessionManager.AddCourseToCheck(sessionId, deviceId, checkId, mealCourse);
                        // The acting user becomes the session owner, but only after the course has
                        // been added.
                        session.SetSessionOwnerSafe(userId);
                    }
                }
            }
            catch (Exception e)
            {
                Log.Error(e);
                throw;
            }
            return true;
        }
     
        #endregion
    }
}
