/*
 * Adds and removes item-level adjustments on an order held in a user session, running the matching
 * gift-card transaction against the card before the order changes. When a void is added to a
 * gift-card item, that card transaction is voided first. The remaining adjustments then go to the
 * order manager, stock is raised for items not yet sent for prep, and a kitchen void is sent for
 * each result. The recalculation variant wraps that call and gathers tax totals for every check
 * touched and for the order. Removing a void redoes the activation, reload or cashout, or takes
 * stock again, before the order manager removes the adjustment.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;
using System.Threading.Tasks;
using Renrotec.Common.Exceptions;
using Renrotec.Common.Session;
using Renrotec.Common.Utilities;
using Renrotec.DAL.DTO;
using Renrotec.DAL.DTO.DataCards.GiftCards;
using Renrotec.DAL.DTO.OrderItems;
using Renrotec.DAL.DTO.Payments;
using Renrotec.OrderManagement;
using Renrotec.OrderManagement.Data;
using Renrotec.SessionManagement;
using Renrotec.WebServices.Performance;
using Renrotec.WebServices.WCF;
using Renrotec.WebServices.ValidationHandlers;
using Renrotec.WebServices.Data;
using System.Collections.Concurrent;
using Renrotec.ConfigurationManagement;
using Renrotec.Common;
using Audit.WCF;
using log4net;

namespace Renrotec.WebServices
{
    public partial class OrderService : IOrderService
    {
        #region Service contract implementation

        [ApiValidation("sessionId", typeof(SessionValidator))]
        [ApiValidation("deviceId", typeof(DeviceValidator))]
        public bool UpdateOrderItemAdjustmentMemo(Guid deviceId, Guid userId, Guid sessionId, Guid orderItemId, Guid adjustmentId, string memo, Guid? checkId)
        {
            // The user is validated before the check id default is applied or anything reaches the
            // order manager.
            Validators.ValidateUserWithThrowExceptionOption(userId, true);
            // A missing check id is passed on as Guid.Empty so that .Value below cannot fail.
            if (checkId == null) checkId = Guid.Empty;
            return _orderManager.UpdateOrderItemAdjustmentMemo(deviceId, userId, sessionId, checkId.Value, orderItemId, adjustmentId, memo);
        }

        [ApiValidation("deviceId", typeof(DeviceValidator))]
        [ApiValidation("sessionId", typeof(SessionValidator))]
        [AuditBehavior]
        public AddOrderItemAdjustmentRecalculationResponse AddOrderItemAdjustmentsWithRecalculation(Guid sessionId, Guid deviceId, List<OrderAdjustment> adjustments)
        {
            // Initializers run in order, so adjustments are added before gratuity is computed.
            // AddOrderItemAdjustments prunes this same list in place, so gratuity and the check
            // loop below see only the adjustments that were kept.
            AddOrderItemAdjustmentRecalculationResponse response = new AddOrderItemAdjustmentRecalculationResponse
            {
                AddOrderItemAdjustmentResponses = AddOrderItemAdjustments(sessionId, deviceId, adjustments),
                GratuityResponses = _orderManager.GetGratuityResponsesForAdjustments(RenrotecServices.SessionMgr.GetUserSession(sessionId), deviceId, adjustments)
            };

            // Distinct check ids in order of first appearance: adjustments on checks A, B, A give
            // [A, B], so each check's taxes are reported once.
            var checkIds = new List<Guid>();

            foreach (var adjustment in adjustments)
            {
                if (!checkIds.Contains(adjustment.CheckId)) checkIds.Add(adjustment.CheckId);
            }

            foreach (var checkId in checkIds)
            {
                Check check = _sessionManager.GetCheckById(sessionId, checkId);
                // A check id no longer found in the session is skipped without a fault.
                if (check == null) continue;
                var checkResponse = new CheckTaxResponse
                {
                    CheckId = check.CheckId,
                    Tax = check.Tax,
                    TaxOwed = check.TaxOwed,
                    TaxForgiven = check.TaxForgiven
                };
                checkResponse.Taxes.AddRange(check.Taxes);
                response.CheckTaxResponses.Add(checkResponse);
            }

            UserSession session = _sessionManager.GetUserSession(sessionId);

            // With no order in the session, the order-level tax part of the response is left as
            // the response type built it.
            if (session.Order != null)
            {
                response.OrderTaxResponse.Tax = session.Order.Tax;
                response.OrderTaxResponse.TaxOwed = session.Order.TaxOwed;
                response.OrderTaxResponse.TaxForgiven = session.Order.TaxForgiven;
                response.OrderTaxResponse.Taxes.AddRange(session.Order.Taxes);
            }
            return response;
        }

        [ApiValidation("sessionId", typeof(SessionValidator))]
        [ApiValidation("deviceId", typeof(DeviceValidator))]
        public List<AddOrderItemAdjustmentResponse> AddOrderItemAdjustments(Guid sessionId, Guid deviceId, List<OrderAdjustment> adjustments)
        {
            // A null list is logged with a count of 0.
            Log.DebugFormat("AddOrderItemAdjustments called:  SessionId = {0}, DeviceID = {1}, OrderItemCount = {2}", sessionId, deviceId, adjustments?.Count ?? 0);

            List<AddOrderItemAdjustmentResponse> responses = new List<AddOrderItemAdjustmentResponse>();
            // The first adjustment's user id is used for every gift-card void in the batch; a null
            // or empty list leaves Guid.Empty.
            Guid userId = Guid.Empty;
            OrderAdjustment firstAdjustment = adjustments?.FirstOrDefault();
            if (firstAdjustment != null)
                userId = firstAdjustment.UserId;

            // With a null list the order manager is never called and an empty list is returned.
            if (adjustments != null)
            {
                // timedOut holds adjustments whose card void returned null; orderItems holds items
                // whose stock is raised after the adjustments are recorded.
                List<OrderAdjustment> timedOut = new List<OrderAdjustment>();
                List<OrderItem> orderItems = new List<OrderItem>();
                foreach (OrderAdjustment adjustment in adjustments)
                {
                    // The type is always recomputed from the reason id, so any type sent by the
                    // client is overwritten.
                    adjustment.AdjustmentType = GetAdjustmentTypeFromReason(adjustment.AdjustmentReasonId);
                    if (adjustment.AdjustmentType == AdjustmentType.Void)
                    {
                        // A void with no order item id passes through untouched and still reaches
                        // the order manager.
                        if (adjustment.OrderItemId.HasValue)
                        {
                            OrderItem orderItem = GetOrderItem(sessionId, adjustment.OrderItemId.Value);
                            // A missing item throws and stops the whole batch; card voids already
                            // sent for earlier adjustments in it have run, and nothing of the
                            // batch is recorded.
                            if (orderItem == null)
                            {
                                Log.DebugFormat("Orderitem not found, sessionId={0}, orderItemId={1}", sessionId, adjustment.OrderItemId.Value);
                                throw new FaultException<RenrotecInvalidOrderItemsException>(new RenrotecInvalidOrderItemsException(string.Format(Common.Exceptions.Resources.CommonResource.adjustment_InvalidOrderItem, adjustment.OrderItemId.Value)), Common.Exceptions.Resources.CommonResource.faultreason_InvalidOrderItem);
                            }

                            // Only items carrying a stored gift-card transaction need a card void,
                            // and the client must send a transaction object on the adjustment to
                            // receive the result.
                            if (orderItem.GiftCardTransaction != null)
                            {
                                if (adjustment.GiftCardTransaction == null)
                                    throw new FaultException<RenrotecMissingGiftCardDataException>(new RenrotecMissingGiftCardDataException(Common.Exceptions.Resources.CommonResource.giftcard_object_null), Common.Exceptions.Resources.CommonResource.faultreason_MissingGiftCardData);

                                // The stored transaction number is copied onto the adjustment's
                                // transaction, where TransferGiftCardTransactionResponse leaves it
                                // unchanged.
                                if(orderItem.GiftCardTransaction.TransactionNumber.HasValue)
                                {
                                    adjustment.GiftCardTransaction.TransactionNumber = orderItem.GiftCardTransaction.TransactionNumber;

                                }

                                // The parent check supplies the check number for the void request;
                                // without one the batch fails with a fault that names the device
                                // id.
                                Check checkItem = GetParentCheck(sessionId, orderItem.OrderItemId);

                                if (checkItem == null)
                                {
                                    throw new FaultException<RenrotecInvalidCheckException>(new RenrotecInvalidCheckException(string.Format(Common.Exceptions.Resources.CommonResource.check_invalid_check, deviceId)), Common.Exceptions.Resources.CommonResource.faultreason_InvalidCheck);
                                }

                                // The request is built from the stored transaction, not from
                                // client data; a null check number becomes 0 and a null approved
                                // amount 0m.
                                VoidGiftCardTransactionRequest request = new VoidGiftCardTransactionRequest
                                {
                                    CheckNumber = checkItem.CheckNumber ?? 0,
                                    AccountIdentifier = DataCardInformation.CreateFromGiftCard(orderItem.GiftCardTransaction.GiftCardInfo),
                                    Amount = orderItem.GiftCardTransaction.ApprovedAmount ?? 0m,
                                    TransactionNumber = orderItem.GiftCardTransaction.TransactionNumber, 
                                    AuthorizationCode = orderItem.GiftCardTransaction.AuthorizationCode, 
                                    ReferenceCode = orderItem.GiftCardTransaction.ReferenceCode
                                };

                                GiftCardTransactionResponse result;
                                Func<Guid, Guid, VoidGiftCardTransactionRequest, Guid, GiftCardTransactionResponse> voidMethod = null;
                                GiftCardTransactionType type;

                                // The menu item type picks both the void call and the type stamped
                                // on the result; GiftCard and ActivateGiftCard are both voided as
                                // activations. Any other type throws NotSupportedException, not a
                                // FaultException.
                                switch (GetMenuItemType(orderItem.MenuItemId))
                                {
                                    case MenuItemType.GiftCard:
                                    case MenuItemType.ActivateGiftCard:
                                        voidMethod = VoidActivateGiftCard;
                                        type = GiftCardTransactionType.Activation;
                                        break;
                                    case MenuItemType.ReloadGiftCard:
                                        voidMethod = VoidReloadGiftCard;
                                        type = GiftCardTransactionType.Reload;
                                        break;
                                    case MenuItemType.CashoutGiftCard:
                                        voidMethod = VoidCashoutGiftCard;
                                        type = GiftCardTransactionType.Cashout;
                                        break;
                                    default:
                                        throw new NotSupportedException("Unsupported menu item type");
                                }

                                result = voidMethod(sessionId, deviceId, request, userId);
                                if (result != null)
                                {
                                    // The void result is written onto the adjustment's own
                                    // transaction so it is recorded with the adjustment.
                                    TransferGiftCardTransactionResponse(result, adjustment.GiftCardTransaction, type);
                                }
                                else
                                {
                                    // Timeout, but not an exception: this adjustment is left
                                    // out and its stock is not restored.
                                    timedOut.Add(adjustment);
                                    continue;
                                }
                                // A failed void throws after its result was copied onto the
                                // adjustment, and the whole batch is abandoned.
                                if (result != null && !result.Succeeded)
                                {
                                    // Gift card transaction has failed.
                                    throw new FaultException<RenrotecGiftCardTransactionException>(new RenrotecGiftCardTransactionException(Common.Exceptions.Resources.CommonResource.faultreason_GiftCardTransaction), 
                                                    Common.Exceptions.Resources.CommonResource.gift_card_processing_error);
                                }
                            }

                            // Gift-card and plain voids alike are restocked only when the item was
                            // never sent for prep and is eligible for stock maintenance.
                            if (!orderItem.SentForPrepOn.HasValue && orderItem.CheckIfItemIsEligibleForStockLevelmaintenance())
                                orderItems.Add(orderItem);
                        }
                    } // if (adjustment.AdjustmentType == AdjustmentType.Void)
                }

                // Adjustments with this reason description are dropped after the gift-card loop
                // has run, so they never reach the order manager but their card void has already
                // been attempted above. Adjustments whose gift-card void returned null are dropped
                // too, while the others of the batch, whose voids went through, are recorded.
                adjustments.RemoveAll(a => a.AdjustmentReasonDescription == "GiftCardRefundAdjustmentReason" || timedOut.Contains(a)); 
                // When every gift-card void returned null and nothing else is left, nothing is
                // recorded: no adjustments are added, no stock is restored and no kitchen voids
                // are sent, and an empty response list is returned.
                if (adjustments.Any() || !timedOut.Any())
                {
                    // The pruned list is passed on. An empty input, or one emptied only by the
                    // reason filter, still reaches the order manager because no void timed out.
                    responses = _orderManager.AddOrderItemAdjustments(sessionId, deviceId, adjustments);

                    // orderItems was filled before the RemoveAll above and is not filtered by it.
                    if (orderItems.Any())
                        _sessionManager.IncreaseStockLevels(orderItems);

                    // A kitchen void is sent for every response returned, whatever its adjustment
                    // type; each item is read again from the session after the order manager ran,
                    // and items no longer found are skipped.
                    foreach (var orderItemId in responses.Select(o => o.OrderItemId))
                    {
                        var orderItem = GetOrderItem(sessionId, orderItemId);
                        if (orderItem != null)
                        {
                            _orderManager.SendKitchenVoid(RenrotecServices.SessionMgr.GetUserSession(sessionId), orderItem);
                        }
                    }
                }
            }
            return responses;
        }

        /// <summary>
        /// Copies a void or transaction result onto an existing transaction in place and stamps it
        /// with the given type. TransactionNumber and GiftCardInfo are left as they were.
        /// </summary>
        private void TransferGiftCardTransactionResponse(GiftCardTransactionResponse response, GiftCardTransaction transaction, GiftCardTransactionType type)
        {
            transaction.TransactionType = type;
            transaction.TransactionId = response.TransactionId;
            transaction.TransactionStatus = response.TransactionStatus;
            transaction.TransactionDateTime = response.Timestamp;
            transaction.ApprovedAmount = response.ApprovedAmount;
            transaction.AuthorizationCode = response.AuthorizationCode;
            transaction.ReferenceCode = response.ReferenceCode;
        }


        /// <summary>
        /// Removes one adjustment and returns snapshots of the items it changed, or an empty list
        /// when the removal is refused or its gift-card transaction fails.
        /// </summary>
        [ApiValidation("sessionId", typeof(SessionValidator))]
        [ApiValidation("deviceId", typeof(DeviceValidator))]
        public async Task<List<RemoveOrderItemAdjustmentResponse>> RemoveOrderItemAdjustment(Guid sessionId, Guid deviceId, OrderAdjustment adjustment)
        {

            // changedItems stays null unless the order manager removed something, which selects
            // the empty result at the end.
            List<OrderItem> changedItems = null;
            // A null adjustment fails here, before the try, so the catch below does not log it.
            Guid userId = adjustment.UserId;

            try
            {
                Log.DebugFormat("RemoveOrderItemAdjustment called:  SessionId = {0}, DeviceID = {1}, AdjustmentId = {2}", sessionId, deviceId, adjustment.AdjustmentId);

                MenuItemType typeOfItem = MenuItemType.NotSet;
                OrderItem orderItem = null;
                // isAllowed starts true, so an adjustment that is not a void, or a void with no
                // order item id, falls through to the plain removal branch.
                bool isAllowed = true;
                List<OrderItem> orderItemList = new List<OrderItem>();

                // The type is read from the adjustment stored in the session by its id, not from
                // the client's object.
                if (GetAdjustmentType(sessionId, adjustment.AdjustmentId) == AdjustmentType.Void)
                {
                    if (adjustment.OrderItemId.HasValue)
                    {
                        orderItem = GetOrderItem(sessionId, adjustment.OrderItemId.Value);

                        // For gift-card items only activation, reload and cashout items may have
                        // their void removed. A plain GiftCard item sets isAllowed false, so
                        // neither branch below runs and an empty list is returned without a fault.
                        if (orderItem != null && orderItem.GiftCardTransaction != null)
                        {
                            typeOfItem = GetMenuItemType(orderItem.MenuItemId);
                            switch (typeOfItem)
                            {
                                case MenuItemType.ActivateGiftCard:
                                case MenuItemType.ReloadGiftCard:
                                case MenuItemType.CashoutGiftCard:
                                    isAllowed = true; // allow refund for activation, reload and cashout items
                                    break;
                                case MenuItemType.GiftCard:
                                    isAllowed = false;
                                    break;
                                default:
                                    isAllowed = false;
                                    break;
                            }
                        }
                        else
                        {
                            // Removing a void puts the item back on the order, so stock is checked
                            // before anything changes and is decreased only after the order
                            // manager removes the adjustment.
                            if (!orderItem.SentForPrepOn.HasValue && orderItem.CheckIfItemIsEligibleForStockLevelmaintenance())
                            {
                                    _sessionManager.CheckStockLevel(new List<OrderItem> { orderItem });
                                    orderItemList.Add(orderItem);
                            }

                            isAllowed = true;
                        }
                    }
                }

                // For a gift-card item the card transaction is redone first; the adjustment is
                // removed only if that succeeds.
                if (isAllowed && orderItem != null && orderItem.GiftCardTransaction != null)
                {
                    GiftCardTransactionResponse response = null;
                    bool proceed = true;

                    // The client's transaction is overwritten with the stored values, and the
                    // balance is set to the stored approved amount, before any request is built
                    // from it.
                    if (adjustment.GiftCardTransaction != null)
                    {
                        adjustment.GiftCardTransaction.TransactionNumber = orderItem.GiftCardTransaction.TransactionNumber;
                        adjustment.GiftCardTransaction.ApprovedAmount = orderItem.GiftCardTransaction.ApprovedAmount;
                        adjustment.GiftCardTransaction.AuthorizationCode = orderItem.GiftCardTransaction.AuthorizationCode;
                        adjustment.GiftCardTransaction.ReferenceCode = orderItem.GiftCardTransaction.ReferenceCode;
                        adjustment.GiftCardTransaction.GiftCardInfo.Balance = orderItem.GiftCardTransaction.ApprovedAmount ?? 0m;

                        Check checkItem = GetParentCheck(sessionId, orderItem.OrderItemId);
                        if (checkItem == null)
                        {
                            throw new FaultException<RenrotecInvalidCheckException>(new RenrotecInvalidCheckException(string.Format(Common.Exceptions.Resources.CommonResource.check_invalid_check, deviceId)), Common.Exceptions.Resources.CommonResource.faultreason_InvalidCheck);
                        }

                        switch (typeOfItem)
                        {
                            case MenuItemType.GiftCard:
                            case MenuItemType.ActivateGiftCard:
                                
                                // The card is marked physical before CreateFromGiftCard reads the
                                // card info for the activation request.
                                adjustment.GiftCardTransaction.GiftCardInfo.Type = GiftCardType.PhysicalGiftCard;
                                GiftCardTransactionRequest ActivationRequest = new GiftCardTransactionRequest
                                {
                                    AccountIdentifier = DataCardInformation.CreateFromGiftCard(adjustment.GiftCardTransaction.GiftCardInfo),
                                    Amount = adjustment.GiftCardTransaction.ApprovedAmount ?? 0m,
                                    CheckNumber = checkItem.CheckNumber ?? 0
                                };
                                // ConfigureAwait(false) lets the rest of the method continue on
                                // any thread, so nothing after the await depends on the caller's
                                // context.
                                response = await ActivateGiftCard(sessionId, deviceId, ActivationRequest, userId).ConfigureAwait(false);

                                // A null response counts as a failure, the same as an unsuccessful
                                // one.
                                if (response != null && response.Succeeded)
                                    proceed = true;
                                else
                                    proceed = false;
                                break;

                            case MenuItemType.ReloadGiftCard:
                                GiftCardTransactionRequest ReloadRequest = new GiftCardTransactionRequest
                                {
                                    AccountIdentifier = DataCardInformation.CreateFromGiftCard(adjustment.GiftCardTransaction.GiftCardInfo),
                                    Amount = adjustment.GiftCardTransaction.ApprovedAmount ?? 0m,
                                    CheckNumber = checkItem.CheckNumber ?? 0 
                                };
                                response = await ReloadGiftCard(sessionId, deviceId, ReloadRequest, userId).ConfigureAwait(false);

                                if (response != null && response.Succeeded)
                                    proceed = true;
                                else
                                    proceed = false;
                                break;

                            case MenuItemType.CashoutGiftCard:
                                GiftCardTransactionRequest ReturncashRequest = new GiftCardTransactionRequest
                                {
                                    AccountIdentifier = DataCardInformation.CreateFromGiftCard(adjustment.GiftCardTransaction.GiftCardInfo),
                                    Amount = adjustment.GiftCardTransaction.ApprovedAmount ?? 0m,
                                    CheckNumber = checkItem.CheckNumber ?? 0
                                };
                                response = await CashoutGiftCard(sessionId, deviceId, ReturncashRequest, userId).ConfigureAwait(false);

                                if (response != null && response.Succeeded)
                                    proceed = true;
                                else
                                    proceed = false;
                                break;
                            // no default
                        }
                    }
                    else
                    {
                        throw new FaultException<RenrotecMissingGiftCardDataException>(new RenrotecMissingGiftCardDataException(Common.Exceptions.Resources.CommonResource.giftcard_object_null), Common.Exceptions.Resources.CommonResource.faultreason_MissingGiftCardData);
                    }

                    if (proceed)
                    {
                        // Each changed item's transaction is replaced by one built from the new
                        // card response, keeping only RequestedAmount from the item's previous
                        // transaction.
                        changedItems = new List<OrderItem>();
                        changedItems.AddRange(_orderManager.RemoveOrderItemAdjustment(sessionId, deviceId, adjustment.OrderItemId.Value, adjustment.AdjustmentId, adjustment.CheckId));
                        foreach (var item in changedItems)
                        {
                            item.GiftCardTransaction = new GiftCardTransaction
                            {
                                ApprovedAmount = response.ApprovedAmount,
                                AuthorizationCode = response.AuthorizationCode,
                                ReferenceCode = response.ReferenceCode,
                                RequestedAmount = item.GiftCardTransaction.RequestedAmount,
                                TransactionDateTime = response.Timestamp,
                                TransactionNumber = response.TransactionNumber,
                                TransactionId = response.TransactionId,
                                GiftCardInfo = response.GiftCardInfo
                            };
                        }
                    }
                    else
                    {
                        // A failed card transaction is only logged, with the number masked;
                        // changedItems stays null, so the caller gets an empty list and no fault.
                        Log.ErrorFormat("RemoveOrderItemAdjustment, Gift card transaction has failed.  Card Number:  {0}", MaskCardNumber(orderItem.GiftCardTransaction.GiftCardInfo.CardNumber));
                    }
                }
                else if (isAllowed)
                {
                    // Plain removal: stock is decreased only for the item queued above after its
                    // stock check.
                    changedItems = _orderManager.RemoveOrderItemAdjustment(sessionId, deviceId, adjustment.OrderItemId.Value, adjustment.AdjustmentId, adjustment.CheckId);

                    if (orderItemList.Any())
                        _sessionManager.DecreaseStockLevels(orderItemList);
                }
            }
            catch (Exception ex)
            {
                // The exception is logged and rethrown with throw, so the caller keeps the
                // original stack trace.
                Log.Error(ex);
                throw;
            }

            if (changedItems != null)
            {
                var result = new List<RemoveOrderItemAdjustmentResponse>();

                // As check.OrderItems setter is meant to be used for creation distinct Check instance
                // This dummy check was introduced to exploit this functionality
                var disposableCheck = new Check();
                // The copies, not the session's items, are added to the check and read for the
                // response.
                List<OrderItem> changedItemsCopy = changedItems.DeepClone();
                disposableCheck.OrderItems.AddRange(changedItemsCopy);
                
                foreach (OrderItem changedItem in changedItemsCopy)
                {
                    // The adjustments are put in a new list, so the response does not hold the
                    // item's own collection.
                    var adjustmentResponse = new RemoveOrderItemAdjustmentResponse
                    {
                        OrderItemId = changedItem.OrderItemId,
                        MenuItemId = changedItem.MenuItemId,
                        IsTaxable = changedItem.IsTaxable,
                        Tax = changedItem.Tax,
                        OrderItemTaxes = changedItem.Taxes,
                        BasePrice = changedItem.BasePrice,
                        Price = changedItem.Price,
                        AdjustedPrice = changedItem.AdjustedPrice,
                        ExtendedPrice = changedItem.ExtendedPrice,
                        Adjustments = new List<OrderAdjustment>(changedItem.OrderItemAdjustments)
                    };
                    result.Add(adjustmentResponse);
                }
                return result;
            }
            // Reached when the removal was refused, the card transaction failed, or nothing was
            // removed.
            return new List<RemoveOrderItemAdjustmentResponse>();
        }
        #endregion

        /// <summary>
        /// Masks all but the last four characters, so "12345678" becomes "****5678".
        /// Convert.ToString turns null into an empty string, so null, empty and values of four
        /// characters or fewer all give "****".
        /// </summary>
        private static string MaskCardNumber(object cardNumber)
        {
            string text = Convert.ToString(cardNumber);
            if (string.IsNullOrEmpty(text) || text.Length <= 4)
                return "****";
            return new string('*', text.Length - 4) + text.Substring(text.Length - 4);
        }
    }
}
