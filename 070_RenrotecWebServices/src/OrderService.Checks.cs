/*
 * Handles the check part of the order service: it creates, adds, deletes and reads checks in a
 * user session, adds items and courses to a check, and runs gift card activation, reload and
 * cashout. Most session-bound calls first validate the session and device and reject an empty
 * check id, and many log and rethrow any exception. Each gift card method follows the same path.
 * It builds a card request from the item and the session check's number, awaits the card
 * operation, and on success copies the result into the item's transaction. It then adds the item
 * to the session and submits it through SubmitGiftCardOrder, which moves it into the target check.
 * Check numbering ties AddCheck to DepositCheckGetsNewCheckNumber through the session's
 * CheckCreatedCount.
 */
using Renrotec.AlertManagement.Enums;
using Renrotec.AlertManagement.Interfaces;
using Renrotec.AuditLogManagement;
using Renrotec.Common;
using Renrotec.Common.Exceptions;
using Renrotec.Common.Exceptions.Resources;
using Renrotec.DAL.DTO;
using Renrotec.WebServices.Performance;
using System;
using Renrotec.DAL.DTO.DataCards.GiftCards;
using Renrotec.OrderManagement.Data;
using Renrotec.WebServices.WCF;
using CyvoFen;

namespace Renrotec.WebServices
{
    using DailyManagement;
    using OrderManagement;
    using Renrotec.DAL.DTO.Payments;
    using Renrotec.TransactionManagement;
    using System.Collections.Generic;
    using System.ServiceModel;
    using SessionManagement;
    using System.Linq;
    using Renrotec.Common.Utilities;
    using log4net;
    using System.Threading.Tasks;
    using Renrotec.DAL.DTO.OrderItems;
    using System.Globalization;
    using Renrotec.WebServices.Data;
    using CyvoFen.OrderEntry;
    using CyvoFen.OrderEntry.CalculationEngine;
    using Audit.WCF;

    public partial class OrderService : IOrderService
    {
        #region Public Methods
        /// <summary>
        /// A null check returns false before any session validation, so a missing body is never
        /// reported as a fault. Validation runs before the session is read, so GetUserSession is
        /// only reached for a session and device that passed.
        /// </summary>
        [AuditBehavior]
        public bool AddCheck(Guid sessionId, Guid deviceId, Check check)
        {
            if (check == null) return false;
            Validators.ValidateSessionAndDeviceWithThrowExceptionOption(sessionId, deviceId, throwException: true);
            var activeSession = _sessionManager.GetUserSession(sessionId);

            // The first check in a session reuses the master check's number, and later ones get a
            // fresh transaction number. For example, with CheckCreatedCount 0 the check takes
            // MasterCheck.CheckNumber, and with CheckCreatedCount 2 GenerateTransactionNumber
            // supplies it. DepositCheckGetsNewCheckNumber lowers this count, which changes which
            // branch a later call takes.
            check.CheckNumber = activeSession.CheckCreatedCount == 0 ? activeSession.MasterCheck.CheckNumber : _transactionManager.GenerateTransactionNumber();

            Log.DebugFormat("AddCheck:  SessionId = {0}, DeviceId = {1}, CheckId = {2}, Check # = {3}", sessionId, deviceId, check.CheckId.ToString(),check.CheckNumber);

            // The user passed on is taken from OrderEntryInstanceContext, not from any argument.
            return _orderManager.AddCheck(sessionId, OrderEntryInstanceContext.UserId, check, deviceId);
        }

        /// <summary>
        /// Takes the order type from the session's master check. When the session has no master
        /// check it returns false without validating the session or device, because validation
        /// happens only in the five-argument overload.
        /// </summary>
        public bool CreateCheck(Guid sessionId, Guid deviceId, Guid checkId)
        {
            Log.DebugFormat(@"CreateCheck:  SessionId = {0}, DeviceId = {1}, CheckId = {2}", sessionId, deviceId, checkId);
            var ret = false;

            var masterCheck = RenrotecServices.SessionMgr.GetMasterCheck(sessionId);
            if (masterCheck != null)
            {
                ret = CreateCheck(sessionId, deviceId, checkId, masterCheck.OrderType);
            }
            return ret;
        }

        /// <summary>
        /// Defaults the transaction type to CheckTransactionType.Normal.
        /// </summary>
        public bool CreateCheck(Guid sessionId, Guid deviceId, Guid checkId, OrderType type)
        {
            return CreateCheck(sessionId, deviceId, checkId, type, CheckTransactionType.Normal);
        }
        /// <summary>
        /// The final CreateCheck overload, which all others reach. It validates first, throws a
        /// fault for an empty check id, and otherwise returns whatever SessionMgr.AddCheck reports.
        /// </summary>
        public bool CreateCheck(Guid sessionId, Guid deviceId, Guid checkId, OrderType orderType, CheckTransactionType checkType)
        { 
            Log.DebugFormat("CreateCheck:  SessionId = {0}, DeviceId = {1}, CheckId = {2}, TransactionType = {3}, OrderType = {4}", sessionId, deviceId, checkId, checkType, orderType);
            var ret = false;
            Validators.ValidateSessionAndDeviceWithThrowExceptionOption(sessionId, deviceId, throwException: true);

            if (ObjUtils.IsEmpty(checkId))
            {
                // The fault message is formatted with the device id, not the check id.
                throw new FaultException<RenrotecInvalidCheckException>(new RenrotecInvalidCheckException(string.Format(CommonResource.check_invalid_check, deviceId)), CommonResource.faultreason_InvalidCheck);
            }
            else
            {
                ret = RenrotecServices.SessionMgr.AddCheck(sessionId, deviceId, checkId, orderType, checkType);
            }
            return ret;
        }

        public Check GetCheck(Int32 transactionId, DateTime businessDate)
        {
            return _dailyManager.GetCheck(transactionId, businessDate);
        }

        public List<Check> GetChecksByBusinessDate(DateTime businessDate)
        {
            return _dailyManager.GetChecksByBusinessDate(businessDate);
        }
        /// <summary>
        /// Returns 0 both when the check is not in the session and when the check owes nothing, so
        /// callers cannot tell these two cases apart from the value.
        /// </summary>
        public decimal GetCheckBalanceDue(Guid sessionId, Guid checkId)
        {
            var check = _sessionManager.GetCheckById(sessionId, checkId);
            return check != null ? check.BalanceDue() : 0;
        }
        public List<Check> GetOpenChecks()
        {
            return _dailyManager.GetOpenChecks();
        }

        /// <summary>
        /// Uses the same guard as CreateCheck: a session and device validation that throws, then a
        /// fault for an empty check id. The result is the session manager's own success flag.
        /// </summary>
        public bool DeleteCheck(Guid sessionId, Guid deviceId, Guid checkId)
        {
             Log.DebugFormat("DeleteCheck:  SessionId = {0}, DeviceId = {1}, CheckId = {2}", sessionId, deviceId , checkId);

            var ret = false;
            Validators.ValidateSessionAndDeviceWithThrowExceptionOption(sessionId, deviceId, throwException: true);

            if (ObjUtils.IsEmpty(checkId))
            {
                throw new FaultException<RenrotecInvalidCheckException>(new RenrotecInvalidCheckException(string.Format(CommonResource.check_invalid_check, deviceId)), CommonResource.faultreason_InvalidCheck);
            }
            else
            {
                ret = RenrotecServices.SessionMgr.DeleteCheck(sessionId, deviceId, checkId);
            }
            return ret;
        }

        /// <summary>
        /// Forwards to the nine-argument overload with KitchenPriority.Rush fixed as the priority,
        /// so callers of this entry point cannot choose a priority.
        /// </summary>
        [AuditBehavior]
        public List<AddCheckOrderItemResponse> AddItemsToCheckAndSubmit(
            Guid sessionId,
            Guid deviceId,
            Guid checkId,
            List<Guid> purchasedItemIds,
            OrderType type,
            string guestName,
            Guid? userId,
            bool submitToKitchen, AddItemsToCheckAction addItemsToCheckAction)
        {
            return AddItemsToCheckAndSubmit(sessionId,
                deviceId,
                checkId,
                 purchasedItemIds,
                 type,
                 KitchenPriority.Rush,
                 guestName,
                 userId,
                 submitToKitchen);

        }

        /// <summary>
        /// Does the same add-and-submit as the list-returning variant, then wraps the item
        /// responses together with the check's tax figures in one response object.
        /// </summary>
        [AuditBehavior]
        public AddCheckOrderItemsResponse AddItemsToCheckAndSubmit3(
             Guid sessionId,
             Guid deviceId,
             Guid checkId,
             List<Guid> purchasedItemIds,
             OrderType type,
             string guestName,
             Guid? userId,
             bool submitToKitchen, AddItemsToCheckAction addItemsToCheckAction)
        {
            var response = new AddCheckOrderItemsResponse();
            response.AddCheckOrderItemResponses =
                AddItemsToCheckAndSubmit(
               sessionId,
               deviceId,
               checkId,
                purchasedItemIds,
                type,
                KitchenPriority.Rush,
                guestName,
                userId,
                submitToKitchen);

            // The check is read back only after the items were added, so the tax values reflect
            // the new items. A check id missing from the session would make check null here and
            // the property reads throw.
            Check check = RenrotecServices.SessionMgr.GetCheckById(sessionId, checkId);
            response.Tax = check.Tax;
            response.TaxOwed = check.TaxOwed;
            response.TaxForgiven = check.TaxForgiven;
            response.Tax = check.Tax;
            // Copies the check's tax entries with ToList and appends them to the response's own
            // Taxes collection.
            response.Taxes.AddRange(check.Taxes.ToList());
            return response;
        }

        /// <summary>
        /// The shared add-and-submit path. It logs "NULL" instead of a count when purchasedItemIds
        /// is null, so the log call itself cannot fail on a null list.
        /// </summary>
        public List<AddCheckOrderItemResponse> AddItemsToCheckAndSubmit(Guid sessionId, Guid deviceId, Guid checkId, List<Guid> purchasedItemIds, OrderType type, KitchenPriority priority, string guestName, Guid? userId, bool submitToKitchen)
        {
            var responses = new List<AddCheckOrderItemResponse>();

            try
            {
                #region Logging

                Log.DebugFormat(@"AddItemsToCheckAndSubmit called:  SessionId = {0}, DeviceID = {1}, CheckID = {2}, ItemCount = {3}, submitToKitchen={4}, Priority = {5}",
                sessionId,
                deviceId,
                checkId,
                purchasedItemIds == null ? @"NULL" : purchasedItemIds.Count.ToString(CultureInfo.InvariantCulture),
                submitToKitchen,
                priority
                );

                #endregion

                // The order manager records OrderEntryInstanceContext.UserId as the acting user.
                // The alert fires only after the add returns, so a throwing add raises no
                // ItemsAddedToCheck alert.
                responses = _orderManager.AddItemsToCheckAndSubmit(sessionId, deviceId, checkId, purchasedItemIds, type, priority, guestName, OrderEntryInstanceContext.UserId, submitToKitchen);
                _alertManager.TryAlert(sessionId, AlertEventType.ItemsAddedToCheck);
            }
            catch (Exception ex)
            {
                // The bare throw rethrows the original exception with its stack trace after
                // logging it.
                Log.Error(ex);
                throw;
            }
            return responses;
        }

        /// <summary>
        /// Returns true whenever the order manager does not throw; any exception is logged and
        /// rethrown, so callers never see false.
        /// </summary>
        public bool AddCourseToCheck(Guid sessionId, Guid deviceId, Guid checkId, Guid? userId, MealCourse mealCourse)
        {
            try
            {
                _orderManager.AddCourseToCheck(sessionId, deviceId, checkId, OrderEntryInstanceContext.UserId, mealCourse);
            }
            catch (Exception ex)
            {
                Log.Error(ex);
                throw;
            }
            return true;
        }

        /// <summary>
        /// orderItem is read inside the try for logging, so a null item raises a
        /// NullReferenceException that is logged and rethrown before the order manager is called.
        /// </summary>
        public List<AddCheckOrderItemResponse> AddOrderItemToCheck(Guid sessionId, Guid deviceId, Guid checkId, Guid? userId, OrderItem orderItem, bool sendToKitchen = true)
        {
            List<AddCheckOrderItemResponse> responses;

            try
            {
                #region Logging

                Log.DebugFormat(@"AddOrderItemToCheck called:  SessionId = {0}, DeviceID = {1}, CheckID = {2}, OrderItemId = {3}, MenuItemId = {4}, SubmitToKitchen={5}",
                sessionId,
                deviceId,
                checkId,
                orderItem.OrderItemId,
                orderItem.MenuItemId,
                sendToKitchen
                );
                #endregion

                responses = _orderManager.AddOrderItemToCheckAndSubmit(sessionId, deviceId, checkId, OrderEntryInstanceContext.UserId, orderItem, sendToKitchen);
            }
            catch (Exception ex)
            {
                Log.Error(ex);
                throw;
            }
            return responses;
        }

        /// <summary>
        /// Activates each gift card item in turn and returns one response for each non-null
        /// activation result, whether it succeeded or failed.
        /// </summary>
        [AuditBehavior]
        public async Task<List<GiftCardTransactionResponse>> AddGiftCardItemsToCheckAndActivate(Guid sessionId, Guid deviceId, Guid checkId, List<OrderItem> items, Guid? userId)
        {
            Log.DebugFormat(@"AddGiftCardItemsToCheckAndActivate called:  SessionId = {0}, DeviceID = {1}, CheckID = {2}, Gift Card Count = {3}",
                sessionId,
                deviceId,
                checkId,
                items == null ? "NULL" : items.Count.ToString(CultureInfo.InvariantCulture));

            try
            {
                #region Validity Checks

                // Every item is checked before any card is activated, so a bad item later in the
                // list stops the call before the first activation. An item with no transaction
                // raises a plain ArgumentException, while one with no card info raises a
                // RenrotecMissingGiftCardDataException fault.
                if (items == null) throw new ArgumentNullException("items");
                foreach (var i in items)
                {
                    if (i.GiftCardTransaction == null)
                        throw new ArgumentException("OrderItem does not have gift card information.");
                    if (i.GiftCardTransaction.GiftCardInfo == null)
                        throw new FaultException<RenrotecMissingGiftCardDataException>(new RenrotecMissingGiftCardDataException(CommonResource.giftcard_object_null), CommonResource.faultreason_MissingGiftCardData);
                }

                // Session and device validation comes after the item checks, so malformed items
                // are reported even for an invalid session.
                Validators.ValidateSessionAndDeviceWithThrowExceptionOption(sessionId, deviceId, true);

                if (ObjUtils.IsEmpty(checkId))
                {
                    throw new FaultException<RenrotecInvalidCheckException>(new RenrotecInvalidCheckException(string.Format(CommonResource.check_invalid_check, deviceId)), CommonResource.faultreason_InvalidCheck);
                }
                // The check must already exist in the session, because its number is sent with
                // each card request.
                var check = RenrotecServices.SessionMgr.GetCheckById(sessionId, checkId);
                if (check == null)
                {
                    throw new FaultException<RenrotecInvalidCheckException>(new RenrotecInvalidCheckException(string.Format(CommonResource.check_invalid_check, deviceId)), CommonResource.faultreason_InvalidCheck);
                }

                #endregion

                var responses = new List<GiftCardTransactionResponse>();

                foreach (var item in items)
                {
                    // A null GiftCardTransaction or GiftCardInfo was already rejected above, so
                    // the else branch is not reached before any card is activated.
                    if ((item.GiftCardTransaction != null) && (item.GiftCardTransaction.GiftCardInfo != null))
                    {
                        // A check with no number yet sends 0 as CheckNumber. The amount requested
                        // is taken from the item's transaction, not its price.
                        var request = new GiftCardTransactionRequest
                        {
                            AccountIdentifier =
                                DataCardInformation.CreateFromGiftCard(item.GiftCardTransaction.GiftCardInfo),
                            CheckNumber = check.CheckNumber ?? 0,
                            Amount = item.GiftCardTransaction.RequestedAmount
                        };


                        // Cards are activated one at a time, each awaited before the next. A null
                        // userId is sent as Guid.Empty. ConfigureAwait(false) means the rest of
                        // the loop need not resume on the captured synchronization context. If a
                        // later activation throws, cards handled earlier in the loop stay
                        // activated and stay added to the session.
                        var response = await ActivateGiftCard(sessionId, deviceId, request, userId.HasValue ? userId.Value : Guid.Empty).ConfigureAwait(continueOnCapturedContext:false);
                        if (response != null)
                        {
                            responses.Add(response);
                            // A null response is skipped and not added to the result. A failed
                            // response is returned, but its item is neither changed nor added.
                            if (response.Succeeded)
                            {
                                var tx = item.GiftCardTransaction;
                                tx.TransactionType = GiftCardTransactionType.Activation;
                                tx.ApprovedAmount = response.ApprovedAmount;
                                tx.TransactionId = response.TransactionId;
                                tx.TransactionNumber = response.TransactionNumber;
                                tx.TransactionDateTime = response.Timestamp;
                                tx.TransactionStatus = response.TransactionStatus;
                                tx.AuthorizationCode = response.AuthorizationCode;
                                tx.ReferenceCode = response.ReferenceCode;
                                // On success the response's GiftCardInfo is read without a null
                                // check, so a successful response is expected to carry card data.
                                tx.GiftCardInfo.CardNumber = response.GiftCardInfo.CardNumber;
                                tx.GiftCardInfo.Balance = response.GiftCardInfo.Balance;
                                item.GiftCardTransaction = tx;
                                var list = new List<OrderItem>() { item };

                                // The true argument to AddOrderItems goes with this single-item
                                // list, and submission and the move into the check run only when
                                // the session accepts the item.
                                if (RenrotecServices.SessionMgr.AddOrderItems(sessionId, deviceId, list, true))
                                {
                                    SubmitGiftCardOrder(sessionId, deviceId, checkId, userId, list, item);
                                }
                            }
                        }

                    }
                    else
                    {
                        throw new FaultException<RenrotecMissingGiftCardDataException>(new RenrotecMissingGiftCardDataException(CommonResource.giftcard_object_null), CommonResource.faultreason_MissingGiftCardData);
                    }
                }
                return responses;
            }
            catch (Exception ex)
            {
                Log.Error(ex);
                throw;
            }
        }

        /// <summary>
        /// Unlike activation, the reload response is not checked for null, so a null result throws
        /// at Succeeded, and the error is logged and rethrown.
        /// </summary>
        [AuditBehavior]
        public async Task<GiftCardTransactionResponse> AddGiftCardItemToCheckAndReload(Guid sessionId, Guid deviceId, Guid checkId, OrderItem item, Guid? userId)
        {
            Log.DebugFormat(@"AddGiftCardItemToCheckAndReload called:  SessionId = {0}, DeviceID = {1}, CheckID = {2}, Order Item Price = {3}",
               sessionId,
               deviceId,
               checkId,
               item.Price);

            try
            {
                #region Validity Checks
                // Both the transaction and its card info are required up front. Either one missing
                // raises the same missing-gift-card-data fault.
                if (item.GiftCardTransaction == null) throw new FaultException<RenrotecMissingGiftCardDataException>(new RenrotecMissingGiftCardDataException(CommonResource.giftcard_object_null), CommonResource.faultreason_MissingGiftCardData);
                if (item.GiftCardTransaction.GiftCardInfo == null) throw new FaultException<RenrotecMissingGiftCardDataException>(new RenrotecMissingGiftCardDataException(CommonResource.giftcard_object_null), CommonResource.faultreason_MissingGiftCardData);

                Validators.ValidateSessionAndDeviceWithThrowExceptionOption(sessionId, deviceId, true);

                if (ObjUtils.IsEmpty(checkId))
                {
                    throw new FaultException<RenrotecInvalidCheckException>(new RenrotecInvalidCheckException(string.Format(CommonResource.check_invalid_check, deviceId)), CommonResource.faultreason_InvalidCheck);
                }
                var check = RenrotecServices.SessionMgr.GetCheckById(sessionId, checkId);
                if (check == null)
                {
                    throw new FaultException<RenrotecInvalidCheckException>(new RenrotecInvalidCheckException(string.Format(CommonResource.check_invalid_check, deviceId)), CommonResource.faultreason_InvalidCheck);
                }

                #endregion

                var request = new GiftCardTransactionRequest
                {
                    AccountIdentifier = DataCardInformation.CreateFromGiftCard(item.GiftCardTransaction.GiftCardInfo),
                    CheckNumber = check.CheckNumber ?? 0,
                    Amount = item.GiftCardTransaction.RequestedAmount
                };

                var response = await ReloadGiftCard(sessionId, deviceId, request, userId.HasValue ? userId.Value : Guid.Empty).ConfigureAwait(continueOnCapturedContext:false);

                // A failed reload returns the response unchanged and leaves the item off the
                // check.
                if (response.Succeeded)
                {
                    var tx = item.GiftCardTransaction;
                    tx.TransactionType = GiftCardTransactionType.Reload;
                    tx.ApprovedAmount = response.ApprovedAmount;
                    tx.TransactionId = response.TransactionId;
                    tx.TransactionNumber = response.TransactionNumber;
                    tx.TransactionDateTime = response.Timestamp;
                    tx.TransactionStatus = response.TransactionStatus;
                    tx.AuthorizationCode = response.AuthorizationCode;
                    tx.ReferenceCode = response.ReferenceCode;
                    tx.GiftCardInfo.CardNumber = response.GiftCardInfo.CardNumber;
                    tx.GiftCardInfo.Balance = response.GiftCardInfo.Balance;
                    item.GiftCardTransaction = tx;
                    var list = new List<OrderItem>() { item };

                    // Takes the same route as activation: the item is added to the session,
                    // submitted, and moved into checkId.
                    if (RenrotecServices.SessionMgr.AddOrderItems(sessionId, deviceId, list, true))
                    {
                        SubmitGiftCardOrder(sessionId, deviceId, checkId, userId, list, item);
                    }
                }
                return response;
            }
            catch (Exception ex)
            {
                Log.Error(ex);
                throw;
            }
        }

        /// <summary>
        /// The cashout path checks only that a transaction is present, then validates the session
        /// and the check in the same way as reload.
        /// </summary>
        public async Task<GiftCardTransactionResponse> AddGiftCardItemToCheckAndCashout(Guid sessionId, Guid deviceId, Guid checkId, OrderItem item, Guid? userId)
        {
            Log.DebugFormat(@"AddGiftCardItemToCheckAndCashout called:  SessionId = {0}, DeviceID = {1}, CheckID = {2}, Order Item Price = {3}",
              sessionId,
              deviceId,
              checkId,
              item.Price);

            try
            {
                #region Validity Checks
                if (item.GiftCardTransaction == null)
                    throw new ArgumentException("OrderItem does not have gift card information.");

                Validators.ValidateSessionAndDeviceWithThrowExceptionOption(sessionId, deviceId, true);

                if (ObjUtils.IsEmpty(checkId))
                {
                    throw new FaultException<RenrotecInvalidCheckException>(new RenrotecInvalidCheckException(string.Format(CommonResource.check_invalid_check, deviceId)), CommonResource.faultreason_InvalidCheck);
                }
                var check = RenrotecServices.SessionMgr.GetCheckById(sessionId, checkId);
                if (check == null)
                {
                    throw new FaultException<RenrotecInvalidCheckException>(new RenrotecInvalidCheckException(string.Format(CommonResource.check_invalid_check, deviceId)), CommonResource.faultreason_InvalidCheck);
                }

                #endregion

                var request = new GiftCardTransactionRequest
                {

                    AccountIdentifier = DataCardInformation.CreateFromGiftCard(item.GiftCardTransaction.GiftCardInfo),
                    CheckNumber = check.CheckNumber ?? 0,
                    Amount = item.GiftCardTransaction.RequestedAmount
                };
                // Two spaces before CashoutGiftCard have no effect. The pattern is the same as the
                // other card calls: a null user becomes Guid.Empty, and the response is returned
                // whether or not it succeeded.
                var response = await  CashoutGiftCard(sessionId, deviceId, request, userId.HasValue ? userId.Value : Guid.Empty).ConfigureAwait(continueOnCapturedContext:false);
                if (response.Succeeded)
                {
                    var tx = item.GiftCardTransaction;
                    tx.TransactionType = GiftCardTransactionType.Cashout;
                    tx.ApprovedAmount = response.ApprovedAmount;
                    tx.TransactionId = response.TransactionId;
                    tx.TransactionNumber = response.TransactionNumber;
                    tx.TransactionDateTime = response.Timestamp;
                    tx.TransactionStatus = response.TransactionStatus;
                    tx.AuthorizationCode = response.AuthorizationCode;
                    tx.ReferenceCode = response.ReferenceCode;
                    // The item is priced at the negative approved amount. For example, an approved
                    // 25.00 gives BasePrice and Price of -25.00, so the cashout enters the check
                    // as a negative line. The card number and balance are not copied from the
                    // response on this path.
                    item.BasePrice =response.ApprovedAmount * -1;
                    item.Price = response.ApprovedAmount * -1;
                    var list = new List<OrderItem>() { item };

                    if (RenrotecServices.SessionMgr.AddOrderItems(sessionId, deviceId, list, true))
                    {
                        SubmitGiftCardOrder(sessionId, deviceId, checkId, userId, list, item);
                    }
                }
                return response;
            }
            catch (Exception ex)
            {
                Log.Error(ex);
                throw;
            }
        }

        /// <summary>
        /// Called after a gift card item is in the session. It submits the single-item list as a
        /// Takeout order with an empty guest name, then moves only that item, found by OrderItemId,
        /// into the target check.
        /// </summary>
        private void SubmitGiftCardOrder(Guid sessionId, Guid deviceId, Guid checkId, Guid? userId, List<OrderItem> list,
            OrderItem item)
        {
            if (SubmitGiftCardOrder(sessionId, deviceId, OrderType.Takeout, string.Empty, list))
            {
                // MoveItemsToCheck returns the items that actually moved, and the server
                // assignment below depends on at least one having moved.
                var itemsThatMovedToCheck = RenrotecServices.SessionMgr.MoveItemsToCheck(sessionId,
                    deviceId, checkId, new List<Guid> {item.OrderItemId});


                // A null or empty userId leaves the check's server unchanged.
                if (itemsThatMovedToCheck.Any() && userId.HasValue &&
                    (userId.HasValue && userId != Guid.Empty))
                {
                    var userSession = RenrotecServices.SessionMgr.GetUserSession(sessionId);
                    if (userSession != null)
                    {
                        var check = userSession.GetCheckById(checkId);
                        if (check != null)
                        {
                            // The server is set to the session owner, not to the userId argument.
                            // userId only decides whether the assignment happens.
                            check.ServerId = userSession.OwnerId;
                            Log.DebugFormat("set check.ServerId = {0} for check : {1}", check.ServerId,
                                check.CheckNumber == null ? "null" : check.CheckNumber.ToString());
                        }
                    }
                }
            }
        }

        /// <summary>
        /// The deposit form of SubmitGiftCardOrder. It moves every item in the list, not just one,
        /// and gives the check a new number before assigning the server.
        /// </summary>
        private void SubmitDepositOrder(Guid sessionId, Guid deviceId, Guid checkId, Guid? userId, List<OrderItem> list)
        {
            if (SubmitDepositOrder(sessionId, deviceId, OrderType.Takeout, string.Empty, list))
            {
                var ids = new List<Guid>();

                // Collects the id of each item so that MoveItemsToCheck can move the whole
                // submitted list into checkId.
                foreach (var item in list)
                {
                    ids.Add(item.OrderItemId);
                }

                var itemsThatMovedToCheck = RenrotecServices.SessionMgr.MoveItemsToCheck(sessionId,
                    deviceId, checkId, ids);


                // The new number and the server assignment happen only when items moved, userId is
                // non-null and non-empty, and both the session and the check are found.
                if (itemsThatMovedToCheck.Any() && userId.HasValue &&
                    (userId.HasValue && userId != Guid.Empty))
                {
                    var userSession = RenrotecServices.SessionMgr.GetUserSession(sessionId);
                    if (userSession != null)
                    {
                        var check = userSession.GetCheckById(checkId);
                        if (check != null)
                        {
                            // the deposit check gets its own number so that it can never be reused for a different check.
                            DepositCheckGetsNewCheckNumber(check, userSession);

                            check.ServerId = userSession.OwnerId;
                            Log.DebugFormat("set check.ServerId = {0} for check : {1}", check.ServerId,
                                check.CheckNumber == null ? "null" : check.CheckNumber.ToString());
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Gives a check a freshly generated number and lowers the session's CheckCreatedCount by
        /// one.
        /// </summary>
        private void DepositCheckGetsNewCheckNumber(Check check, Renrotec.Common.Session.UserSession us)
        {
            check.CheckNumber = _transactionManager.GenerateTransactionNumber();
            // Because AddCheck reuses the master check's number when CheckCreatedCount is 0,
            // lowering a count of 1 to 0 makes the next AddCheck in this session take the master
            // number again. Nothing here stops the count from going below 0.
            us.CheckCreatedCount--;
        }

        /// <summary>
        /// Single-item wrapper around AddRefundItemsToCheck that returns the first response.
        /// </summary>
        public AddRefundItemsToCheckResponse AddRefundItemToCheck(Guid sessionId, Guid deviceId, Guid checkId, OrderItem item, Guid? userId)
        {
            var responses = AddRefundItemsToCheck(sessionId, deviceId, checkId, new List<OrderItem>() { item }, userId);
            // Returns null both when the batch call returns null and when it returns an empty
            // result. Any responses after the first are dropped, though with one input item at
            // most one is expected.
            if ((responses == null) || (responses.Count() < 1))
                return null;
            return responses[0];
        }
        #endregion Public Methods
    }
}
