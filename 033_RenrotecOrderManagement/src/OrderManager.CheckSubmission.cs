/*
 * Adds order items to checks held in a user session and sends those checks to the kitchen. Items
 * arrive one at a time through AddOrderItemToCheckAndSubmit or as a submitted order through
 * AddOrderItemsToCheckAndSubmitToKitchen. They are placed on a session check through the session
 * manager, taxed, and optionally passed to SubmitCheckWithPriorityToKitchen. That method stamps a
 * priority on the items, calls SubmitCheckToKitchen, increments SubmitToKitchenCount and
 * broadcasts a socket message for items newly sent for prep. SubmitCheckToKitchen updates taxes,
 * prints take-out labels, builds KitchenSystemData and hands it to the kitchen manager. Training
 * sessions stop before anything reaches the kitchen, and faults go back to callers as WCF
 * FaultException types.
 */
namespace Renrotec.OrderManagement
{
    using Renrotec.AdminManagement;
    using Renrotec.CacheManagement;
    using Renrotec.CacheManagement.CALSAVOJsonDAL;
    using Renrotec.Common;
    using Renrotec.Common.Exceptions;
    using Renrotec.Common.Exceptions.Resources;
    using Renrotec.Common.Events;
    using Renrotec.Common.Session;
    using Renrotec.Common.Utilities;
    using Renrotec.Common.Utils;
    using Renrotec.Common.WCF;
    using Renrotec.ConfigurationManagement;
    using Renrotec.DAL;
    using Renrotec.DAL.Configuration;
    using Renrotec.DAL.DTO;
    using Renrotec.DAL.DTO.Configuration;
    using Renrotec.DAL.DTO.Customer;
    using Renrotec.DAL.DTO.OrderItems;
    using Renrotec.DAL.DTO.Payments;
    using Renrotec.DAL.DTO.Roles;
    using Renrotec.KitchenEngine.KitchenManagement;
    using Renrotec.KitchenEngine.Interfaces;
    using Renrotec.MemberManagement;
    using Renrotec.OrderManagement.Data;
    using Renrotec.OrderManagement.Handlers;
    using Renrotec.PricingEngine;
    using Renrotec.PrintEngine.PrintManagement;
    using Renrotec.SessionManagement;
    using Renrotec.TaxEngine.Management;
    using Renrotec.TransactionManagement;
    using Unity;
    using CyvoFen.Core.Localization;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.ServiceModel;
    using Renrotec.DAL.DTO.Interface;
    using KitchenDisplayMode = Renrotec.DAL.DTO.KitchenDisplayMode;
    using OrderType = Renrotec.DAL.DTO.OrderType;

    public partial class OrderManager : IOrderManager
    {
        /// <summary>
        /// Adds one order item to an existing session check, taxes it on its own against a clone of
        /// that check, and optionally sends only that item to the kitchen. Returns the responses
        /// for the added item, or an empty list when no session is found for sessionId. Every
        /// exception is logged and rethrown unchanged.
        /// </summary>
        public List<AddCheckOrderItemResponse> AddOrderItemToCheckAndSubmit(
            Guid sessionId,
            Guid deviceId,
            Guid checkId,
            Guid userId,
            OrderItem orderItem,
            bool submitToKitchen)
        {
            List<AddCheckOrderItemResponse> itemResponseList = new List<AddCheckOrderItemResponse>();
            try
            {
                Log.DebugFormat("AddOrderItemToCheck called:  SessionId = {0}, DeviceID = {1}, CheckID = {2}, OrderItemId = {3}, MenuItemId = {4}", sessionId, deviceId, checkId, orderItem.OrderItemId, orderItem.MenuItemId);

                // An empty check id is rejected before the session is loaded, so nothing is added
                // to any check.
                if (ObjUtils.IsEmpty(checkId))
                {
                    throw new FaultException<RenrotecInvalidCheckException>(
                        new RenrotecInvalidCheckException(
                            string.Format(CommonResource.check_invalid_check, deviceId)),
                            CommonResource.faultreason_InvalidCheck);
                }

                UserSession userSession = GetUserSession(sessionId);

                // When no session is found, the method returns the empty list without raising.
                if (userSession != null)
                {
                    // The permission check runs before the session or the item is changed.
                    _adminManager.ValidateUserCanActOnObject(userId, userSession);

                    var itemList = new List<OrderItem>();
                    var masterCheck = userSession.GetCheckById(checkId);

                    if (masterCheck != null)
                    {
                        // Adjustments whose reason is not configured, or whose prep fails, are
                        // removed from the item rather than raised; see
                        // ValidateSuspenseOrderItemAdjustments.
                        ValidateSuspenseOrderItemAdjustments(orderItem, UnityConfiguration.Resolve<OrderAdjustmentHandler>());
                        orderItem.PrepSuspenseOrderItemAdjustments(checkId);
                        // The sequence number is one past the highest across all items in the
                        // session, taken before the new item is added. Example: items numbered 3,
                        // 7 and 5 give the new item 8; a session with no items gives 1.
                        var orderSequenceNumber = userSession.GetAllOrderItems().Any() ? userSession.GetAllOrderItems().Max(oi => oi.OrderItemSequenceNumber) : 0;
                        orderItem.OrderItemSequenceNumber = orderSequenceNumber + 1;
                        itemList.Add(orderItem);
                        sessionManager.AddItemsToCheck(sessionId, deviceId, checkId, itemList);

                        Check tempCheck = null;

                        userSession.SetSessionOwnerSafe(userId);
                        // The clone holding only the new item keeps taxing and kitchen submission
                        // limited to that item while the master check keeps all of its items. The
                        // clone holds the same orderItem object that was passed in, so the taxes
                        // applied to it show up on that object.
                        tempCheck = masterCheck.DeepClone();
                        tempCheck.OrderItems.Clear();
                        tempCheck.OrderItems.Add(orderItem);
                        _taxEngine.ApplyEligibleTaxes(_configuration, orderItem, tempCheck, ApplicationSettings.SiteServerId);

                        if (submitToKitchen)
                        {
                            SubmitCheckWithPriorityToKitchen(userSession, deviceId, KitchenPriority.Normal, tempCheck);
                            // Submission increments the counter on the clone, so the value is
                            // copied back to keep the master check's count current.
                            masterCheck.SubmitToKitchenCount = tempCheck.SubmitToKitchenCount;
                        }
                    }

                    // Auto gratuity is evaluated for the master check whether or not the item was
                    // submitted to the kitchen.
                    AddAutoGratuityToChecks(userSession, deviceId, new List<Guid>() { masterCheck.CheckId });

                    // itemList holds only the one new item, so the response describes just that
                    // item.
                    itemResponseList.AddRange(GenerateAddCheckOrderItemResponse(itemList, true, userId));
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex);
                throw;
            }

            return itemResponseList;
        }

        /// <summary>
        /// Applies the eligible taxes to the item in the context of the given check, then returns
        /// the same instance that was passed in.
        /// </summary>
        public OrderItem UpdateOrderItemTax(OrderItem orderItem, Check check)
        {
            _taxEngine.ApplyEligibleTaxes(_configuration, orderItem, check, ApplicationSettings.SiteServerId);
            return orderItem;
        }

        /// <summary>
        /// Takes one of two paths. If any requested ids match items on the session's pending order,
        /// those items are submitted through OrderHelper, moved onto the target check and
        /// optionally sent to the kitchen. Otherwise the items are only moved with
        /// MoveItemsToCheck, and only when SubmitToKitchen is false. With no match and
        /// SubmitToKitchen true, nothing moves and an empty list is returned.
        /// </summary>
        public List<AddCheckOrderItemResponse> AddOrderItemsToCheckAndSubmitToKitchen(SubmittedOrder orderToSubmit)
        {
            List<AddCheckOrderItemResponse> itemResponseList = new List<AddCheckOrderItemResponse>();
            // The Where is lazy and is evaluated again by both Any and ToList.
            var submittedOrderItems = orderToSubmit.UserSession.Order.GetOrderItemList().Where(x => orderToSubmit.OrderItemIds.Contains(x.OrderItemId));

            if (submittedOrderItems.Any())
            {
                // The guest name and order type from the submitted order overwrite those on the
                // check returned by the helper.
                var check = OrderHelper.SubmitOrderAndUpdateMasterCheck(_configuration, _transactionManager, orderToSubmit.UserSession.SessionId, orderToSubmit.DeviceId, submittedOrderItems.ToList(), true);
                check.GuestName = orderToSubmit.GuestName;
                check.OrderType = orderToSubmit.OrderType;

                try
                {
                    var orderItems = sessionManager.MoveOrderItemsToCheck(orderToSubmit.UserSession.SessionId, orderToSubmit.DeviceId, orderToSubmit.CheckId, orderToSubmit.OrderItemIds);

                    var masterCheck = orderToSubmit.UserSession.GetCheckById(orderToSubmit.CheckId);

                    if (masterCheck != null)
                    {
                        // The check's server becomes the session's current owner at the time of
                        // submission.
                        masterCheck.ServerId = orderToSubmit.UserSession.OwnerId;
                        Log.DebugFormat("set check.ServerId = {0} for check : {1}", masterCheck.ServerId, (masterCheck.CheckNumber!=null?masterCheck.CheckNumber.ToString():"null"));
                    }

                    if (orderToSubmit.SubmitToKitchen && masterCheck != null)
                    {
                        // The whole master check is sent. The filter in
                        // SubmitCheckWithPriorityToKitchen keeps already-sent items out of the
                        // socket message.
                        SubmitCheckWithPriorityToKitchen(orderToSubmit.UserSession, orderToSubmit.DeviceId, orderToSubmit.KitchenPriority, masterCheck);
                    }

                    foreach (var item in orderItems)
                    {
                        itemResponseList.Add(new AddCheckOrderItemResponse
                        {
                            MenuItemId = item.MenuItemId,
                            OrderItemId = item.OrderItemId,
                            SentForPrepOn = item.SentForPrepOn,
                            Tax = item.Tax,
                            IsTaxable = item.IsTaxable
                        });

                        // SubmittedBy is set only when the order goes to the kitchen, a submitting
                        // user is given and the item has no submitter yet, so an earlier submitter
                        // is kept. This runs after the kitchen send and after the item's response
                        // was built.
                        if (orderToSubmit.SubmitToKitchen)
                        {
                            if (orderToSubmit.SubmittedByUserId.HasValue)
                            {
                                if (!item.SubmittedBy.HasValue)
                                {
                                    item.SubmittedBy = orderToSubmit.SubmittedByUserId;
                                }
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    Log.Error(ex);
                    throw;
                }
            }
            else
            {
                if (!orderToSubmit.SubmitToKitchen)
                {
                    // Moves the requested ids onto the check without submitting anything, and
                    // builds a response for each moved item.
                    var orderItems = sessionManager.MoveItemsToCheck(orderToSubmit.UserSession.SessionId, orderToSubmit.DeviceId, orderToSubmit.CheckId, orderToSubmit.OrderItemIds);
                    foreach (var item in orderItems)
                    {
                        itemResponseList.Add(new AddCheckOrderItemResponse
                        {
                            MenuItemId = item.MenuItemId,
                            OrderItemId = item.OrderItemId,
                            SentForPrepOn = item.SentForPrepOn,
                            Tax = item.Tax,
                            IsTaxable = item.IsTaxable
                        });
                    }
                }
            }

            return itemResponseList;
        }

        /// <summary>
        /// Runs each adjustment through the handler's prep when its reason id is configured. An
        /// unknown reason, or any exception from prep, marks that adjustment for removal. Removal
        /// waits until after the loop because the list cannot change while it is being enumerated.
        /// Example: of three adjustments, the second has an unknown reason, so the item keeps the
        /// first and the third.
        /// </summary>
        private void ValidateSuspenseOrderItemAdjustments(OrderItem oi, OrderAdjustmentHandler orderAdjustmentHandler)
        {
            if (!oi.OrderItemAdjustments.IsNullOrEmpty())
            {
                var removeAdjustment = new List<Guid>();

                foreach (var oia in oi.OrderItemAdjustments)
                {
                    try
                    {
                        if (_configuration.Definitions.AdjustmentReasons.ContainsKey(oia.AdjustmentReasonId))
                        {
                            orderAdjustmentHandler.PrepOrderItemAdjustment(oi, oia, false);
                        }
                        else
                        {
                            // Thrown only to be caught just below, so an unknown reason takes the
                            // same removal path as a failed prep.
                            throw RenrotecExceptionWrapper.Throw(new RenrotecInvalidAdjustmentException(CommonResource.faultreason_InvalidAdjustment));
                        }

                    }
                    catch (Exception ex)
                    {
                        removeAdjustment.Add(oia.AdjustmentId);
                        Log.Debug("Invalid adjustment", ex);
                        continue;
                    }
                }

                if (removeAdjustment.Count > 0)
                {
                    // Removal matches by AdjustmentId, so any other adjustment sharing an id with
                    // a failed one is also removed.
                    oi.OrderItemAdjustments.RemoveAll(oia => removeAdjustment.Contains(oia.AdjustmentId));
                }

            }
        }

        /// <summary>
        /// Checks permission first, then requires a check with a non-empty id and a check number
        /// before handing it to the session manager. Returns the manager's result. A null check
        /// reaches the permission check before it is rejected.
        /// </summary>
        public bool AddCheck(Guid sessionId, Guid userId, Check check, Guid deviceId)
        {
            var userSession = GetUserSession(sessionId);

            _adminManager.ValidateUserCanActOnObject(userId, userSession);

            if (check == null || ObjUtils.IsEmpty(check.CheckId))
            {
                throw new FaultException<RenrotecInvalidCheckException>(
                    new RenrotecInvalidCheckException(
                        string.Format(CommonResource.check_invalid_check, deviceId)),
                        CommonResource.faultreason_InvalidCheck);
            }

            if (check.CheckNumber == null)
            {
                throw new FaultException<RenrotecInvalidCheckException>(
                    new RenrotecInvalidCheckException(
                        "check.CheckNumber cannot be null."));
            }

            return sessionManager.AddCheck(sessionId, deviceId, check);
        }

        /// <summary>
        /// Submits every order item on the master check through OrderHelper, then sends the check
        /// to the kitchen only for non-manual sessions with a dine-in, take-out or quick-service
        /// check. Returns true only when the check was sent. A missing check raises a not-found
        /// fault.
        /// </summary>
        public bool SubmitCheck(UserSession us, Guid deviceId, Guid checkId)
        {
            Log.DebugFormat("SubmitCheck called. sessionId = {0}, deviceId = {1}, checkId = {2}", us.SessionId, deviceId, checkId);
            var result = false;
            var masterCheck = us.GetCheckById(checkId);

            if (masterCheck != null)
            {
                // The helper runs whatever the session handling or order type is, so items are
                // submitted even when the result is false.
                var check = OrderHelper.SubmitOrderAndUpdateMasterCheck(_configuration, _transactionManager, us.SessionId, deviceId, masterCheck.GetOrderItemList(), true);
                check.GuestName = masterCheck.GuestName;
                check.OrderType = masterCheck.OrderType;

                Log.DebugFormat("SubmitCheck: Check OrderType = {0}", masterCheck.OrderType);
                // Example: a Manual session with a DineIn check submits through the helper, sends
                // nothing and returns false. Any other order type behaves the same way in a
                // non-manual session.
                switch (us.SessionHandling)
                {
                    case UserSessionHandling.Manual:
                        result = false;
                        break;
                    default:
                        switch (masterCheck.OrderType)
                        {
                            case OrderType.DineIn:
                            case OrderType.TakeOut:
                            case OrderType.QuickService:
                                SubmitCheckWithPriorityToKitchen(us, deviceId, KitchenPriority.Normal, masterCheck);
                                result = true;
                                break;
                            default:
                                result = false;
                                break;
                        }
                        break;
                }

            }
            else
            {
                Log.DebugFormat("SubmitCheck No checks found. sessionId = {0}, deviceId = {1}, checkId = {2}", us.SessionId, deviceId, checkId);
                throw new FaultException<RenrotecInvalidCheckException>(
                    new RenrotecInvalidCheckException(
                        string.Format(CommonResource.check_not_found, checkId)),
                        CommonResource.faultreason_InvalidCheck);
            }

            return result;
        }

        /// <summary>
        /// This overload uses the check's own id as the check id in the socket event.
        /// </summary>
        private void SubmitCheckWithPriorityToKitchen(UserSession userSession, Guid deviceId, KitchenPriority priority, Check check)
        {
            SubmitCheckWithPriorityToKitchen(userSession, deviceId, priority, check, check.CheckId);
        }

        /// <summary>
        /// Sets the priority on every item, records which items are unsent, sends the check, bumps
        /// the counter and broadcasts the newly sent items. A training session returns early,
        /// leaving the priority and counter unchanged. Any exception is logged and wrapped in a
        /// send-order fault that carries the original message.
        /// </summary>
        private void SubmitCheckWithPriorityToKitchen(UserSession userSession, Guid deviceId, KitchenPriority priority, Check check, Guid checkId)
        {
            if (userSession.IsTraining)
            {
                Log.DebugFormat("Training session {0}. Do not send to kitchen", userSession.SessionId);
                return;
            }
            try
            {
                foreach (var oi in check.GetOrderItemList())
                {
                    oi.KitchenPriorityLevel = priority;
                }
                // The ids are captured before sending. The message then includes only items that
                // were unsent here and carry SentForPrepOn afterwards, which are the ones this
                // call sent.
                var unsentItems = check.OrderItems.Where(oi => oi.SentForPrepOn == null).Select(oi => oi.OrderItemId).ToList();
                SubmitCheckToKitchen(userSession, deviceId, check);
                check.SubmitToKitchenCount++;

                // The time comes from the session's master check only when this check has none, so
                // the first submit time is kept.
                if (!check.SubmitToKitchenTime.HasValue)
                {
                    check.SubmitToKitchenTime = userSession.MasterCheck.SubmitToKitchenTime;
                }

                SocketMessageHandler.SendCheckOrderItemChangedMessages(
                    sessionManager,
                    new OrderItemEventDetail<CheckChangedEventType>(
                        userSession,
                        deviceId,
                        CheckChangedEventType.NewItemSubmitedForPrep,
                        check.OrderItems.Where(oi => unsentItems.Contains(oi.OrderItemId) && oi.SentForPrepOn.HasValue).ToList(),
                        checkId));

            }
            catch (Exception ex)
            {
                Log.Error(ex);
                throw new FaultException<RenrotecSendOrderException>(
                    new RenrotecSendOrderException(
                        string.Format(CommonResource.send_order_error, ex.Message)),
                    CommonResource.faultReason_SendOrderError);
            }
        }

        /// <summary>
        /// Builds and sends the kitchen payload in this order: session tax update, label printing,
        /// server names, customer delivery footer, guest identifier and phone, device printer,
        /// course number, then the send itself, and finally marking meal courses as submitted.
        /// Label and printer lookup failures are only logged or swallowed; other errors are logged
        /// and rethrown unchanged.
        /// </summary>
        private void SubmitCheckToKitchen(UserSession session, Guid deviceId, Check check)
        {
            Log.Debug("SubmitCheck called");
            if (session.IsTraining)
            {
                Log.DebugFormat("Training session {0}. Do not send to kitchen", session.SessionId);
                return;
            }
            try
            {
                if (check == null)
                {
                    throw new ArgumentNullException("check");
                }

                if (session.SessionHandling != UserSessionHandling.QuickService)
                {
                    // Quick-service sessions skip the session-wide tax update.
                    sessionManager.UpdateTaxForSession(session.SessionId, deviceId);
                }
                Log.Debug("Checking for label printing.");

                try
                {
                    // Labels print only when some take-out item is still unsent. If the setting
                    // exists with a value, labels go to that printer only when its model matches
                    // the configured label printer model. If the setting is missing or has an
                    // empty value, labels use the routed printing path.
                    Setting itemPrinter = SystemSettings.Instance.GetSetting("Receipt", "LabelPrinter");
                    Log.DebugFormat("PrinterSetting exists={0}", (itemPrinter != null));
                    IPrintEngineManager mgr = PrintEngineManager.Instance;
                    if (itemPrinter != null)
                    {
                        if ((itemPrinter.Value??"") != "")
                        {
                            // A value that is not a valid Guid throws here and is logged by the
                            // catch below without stopping the submission.
                            var printer = new LocationPrinterDal().SelectPrinterById(new Guid(itemPrinter.Value));

                            if (printer != null)
                            {
                                if (check.OrderItems.Any(oi => oi.OrderType == OrderType.TakeOut && oi.SentForPrepOn == null))
                                {
                                    if (printer.PrinterModelId == new Guid(ApplicationSettings.getLabelPrinterModelId))
                                    {
                                        mgr.PrintOrderItemLabels(session.SessionId, deviceId, check.CheckId, printer.Name);
                                    }
                                }
                            }
                            else
                            {
                                Log.ErrorFormat("Unable to print labels on printer {0}", itemPrinter.Name);
                            }
                        }
                        else
                        {
                            if (check.OrderItems.Any(oi => oi.OrderType == OrderType.TakeOut && oi.SentForPrepOn == null))
                            {
                                mgr.PrintOrderItemLabelsRoute(session.SessionId, deviceId, check.CheckId);
                            }
                        }
                    }
                    else
                    {
                        if (check.OrderItems.Any(oi => oi.OrderType == OrderType.TakeOut && oi.SentForPrepOn == null))
                        {
                            mgr.PrintOrderItemLabelsRoute(session.SessionId, deviceId, check.CheckId);
                        }
                    }
                }
                catch (Exception ex)
                {
                    Log.ErrorFormat("Unable to print labels. {0}", ex.Message);
                }

                // The server name defaults to the guest label. With owners present, their user
                // names are joined with ", ", for example two owners give "Ann, Bo".
                string serverNames = GeneralResource.GUEST;
                if (session != null && session.Owners.Count > 0)
                {
                    var ownerNames = _configuration.Labor.Users.GetRange(session.Owners).Select(u => u.UserName).ToList();
                    serverNames = string.Join(", ", ownerNames);
                }
                Log.DebugFormat("Sending check to kitchen manager CheckId={0}, CheckNumber={1}, OrderType={2}", check.CheckId, check.CheckNumber, check.OrderType);
                var addition = string.Empty;

                if (session.Customers.Count > 0)
                {
                    // The customer lookup prefers the check's customer id when it is non-empty and
                    // falls back to the session's. A missing customer aborts the submission with a
                    // customer account exception, which the outer catch logs and rethrows.
                    var customer = session.Customers.GetSelectedOrFirst(check.CustomerId != Guid.Empty ? check.CustomerId : session.CustomerId);
                    if (customer == null)
                    {
                        if (check.CustomerId != null)
                            throw RenrotecExceptionWrapper.Throw(new RenrotecCustomerAccountException(
                                CommonResource.customer_invalid_associated_customer));

                        throw RenrotecExceptionWrapper.Throw(new RenrotecCustomerAccountException(
                            CommonResource.customer_object_was_null));
                    }

                    // A check without a customer inherits the session's customer id.
                    if (check.CustomerId == null || check.CustomerId == Guid.Empty)
                    {
                        check.CustomerId = session.CustomerId;
                    }

                    // The delivery footer is added only when the source location record is found,
                    // using that location's AreaId.
                    var locationObj = new LocationDal().SelectRecordById(check.SourceLocationId);
                    if (locationObj != null)
                    {
                        addition = GenerateCustomerDeliveryInfo(customer, locationObj.AreaId);
                    }
                }

                string guestIdentifier = string.Empty;
                string phoneNumber = string.Empty;
                if (ServerSystemSetting.DisplayGuestIdentifierInKitchen && !string.IsNullOrEmpty(session.GuestIdentifier))
                {
                    guestIdentifier = session.GuestIdentifier;
                }

                // A non-empty phone number gets "1" prefixed, so "5551234" becomes "15551234".
                if (session.GuestPhoneNumber != null && session.GuestPhoneNumber != "")
                {
                    phoneNumber = session.GuestPhoneNumber;
                    phoneNumber = "1" + phoneNumber;
                }

                // The device printer string is "0" followed by the printer id and name. Any lookup
                // exception is swallowed, which leaves the string empty.
                string printerdevice = "";
                try
                {
                    Renrotec.DAL.DTO.Configuration.Printer printer = _configurationManager.GetDevicePrinter(deviceId);
                    if (printer != null)
                    {
                        printerdevice = "0" + printer?.PrinterId + printer?.Name;
                    }
                }
                catch (Exception)
                {

                }

                int courseNumber = check.CourseNumber;

                // If the cache or CALSAVOJson is null, menuCategories is null, and .Count below throws
                // under CourseControl.
                var menuCategories = _cacheManager?.CALSAVOJson?.CacheData.MenuItemPrepCategories.GetAllItems()
                                                        .Where(p => check.GetOrderItemList().Select(o => o.MenuItemId).Contains(p.MenuItemId)).ToList();

                // Under CourseControl, the course number goes up by one when any item on the check
                // has a prep category, for example 2 becomes 3, and the new number is written back
                // to the session.
                if (_kitchenSystem.KitchenSystemType == KitchenSystemTypeEnum.CourseControl && menuCategories.Count != 0)
                {
                    courseNumber++;
                    check.CourseNumber = courseNumber;
                    session.UpdateCheckCourseNumber(check);
                }

                // Quick-service sessions, and checks with no source location, are sent as take-out
                // with table 999 and selection-screen mode. Any other check is sent from its
                // location.
                if (session.SessionHandling == UserSessionHandling.QuickService
                    || check.SourceLocationId == Guid.Empty)
                {
                    var sysData = new KitchenSystemData
                    {
                        Check = check,
                        PickUpTime = session.MasterCheck.PickupTime,
                        SessionOwnerNames = serverNames,
                        Mode = KitchenDisplayMode.SelectionScreen,
                        TableNumber = 999,
                        TableDescription = TAKE_OUT,
                        DestinationId = 0,
                        CheckDestinationName = TAKE_OUT,
                        FooterNote = addition,
                        GuestIdentifier = guestIdentifier,
                        GuestPhoneNumber = phoneNumber,
                        devicePrinter = printerdevice
                    };
                    _kitchenManager.Send(_configuration, sysData);
                }
                else
                {
                    // When no device printer was found, the first printer of the check's source
                    // location is used in the same "0" + id + name form.
                    if (printerdevice == "")
                    {
                        var location = new LocationDal().SelectRecordById(check.SourceLocationId);
                        if (location != null)
                        {
                            if (location.LocationPrinters.Any())
                            {
                                printerdevice = "0" + location.LocationPrinters.First().Printer.PrinterId + location.LocationPrinters.First().Printer.Name;
                            }
                        }
                    }
                    var sysdata = new KitchenSystemData
                    {
                        Check = check,
                        PickUpTime = session.MasterCheck.PickupTime,
                        SessionOwnerNames = serverNames,
                        FooterNote = addition,
                        GuestIdentifier = guestIdentifier,
                        GuestPhoneNumber = phoneNumber,
                        devicePrinter = printerdevice
                    };
                    _kitchenManager.SendFromLocation(_configuration, sysdata);
                }

                // SingleOrDefault throws if two session checks share the id. Every meal course on
                // the matching check not yet marked as submitted is marked submitted after the
                // send.
                var submitedCheck = session.Checks.SingleOrDefault(o => o.CheckId == check.CheckId);
                if (submitedCheck != null)
                {
                    foreach (var mc in submitedCheck.MealCourses.Where(o => o.SubmittedToKitchen == false))
                    {
                        mc.SubmittedToKitchen = true;
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex);
                throw;
            }
        }
    }
}
