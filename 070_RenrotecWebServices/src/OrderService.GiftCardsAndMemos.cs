/*
 * Runs gift card activation, reload and cash-out, plus the void of each, and updates check and
 * session memos and provider menu items for the order service. Each gift card method first rejects
 * a user enlisted in training and an empty device id. It then loads and validates the user
 * session, turns the request into a GiftCard through BuildGiftCardFromRequest and hands the work
 * to _giftCardManager. The memo and provider item methods also validate session and device before
 * acting. Failures are logged and rethrown, except in UpdateCheckMemo, which reports them per
 * check in its result list.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using System.Net.Configuration;
using System.Net.Mail;
using System.Reflection;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Json;
using System.Security.Cryptography;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.ServiceModel.Web;
using System.Threading.Tasks;
using Renrotec.AdminManagement;
using Renrotec.AlertManagement;
using Renrotec.AlertManagement.Enums;
using Renrotec.AuditLogManagement;
using Renrotec.CacheManagement;
using Renrotec.Common;
using Renrotec.Common.Exceptions;
using Renrotec.Common.Exceptions.Resources;
using Renrotec.Common.Session;
using Renrotec.Common.Utilities;
using Renrotec.Common.WCF;
using Renrotec.CouponManagement;
using Renrotec.DailyManagement;
using Renrotec.DAL;
using Renrotec.DAL.Configuration;
using Renrotec.DAL.DTO;
using Renrotec.DAL.DTO.DataCards.GiftCards;
using Renrotec.DAL.DTO.OrderItems;
using Renrotec.DAL.DTO.Payments;
using Renrotec.DAL.DTO.Teams;
using Renrotec.DAL.Mapper;
using Renrotec.DAL.Mapper.Payment;
using Renrotec.DrawerManagement;
using Renrotec.JukeboxManagement;
using Renrotec.MemberManagement;
using Renrotec.MoneyManagement;
using Renrotec.OnlineOrderManagement;
using Renrotec.OrderManagement;
using Renrotec.PaymentManagement;
using Renrotec.PricingEngine;
using Renrotec.PrintEngine.PrintManagement;
using Renrotec.ScheduleManagement;
using Renrotec.ServiceAgent.TorveTec;
using Renrotec.SessionManagement;
using Renrotec.SocketManagement;
using Renrotec.TableManagement;
using Renrotec.TeamManagement;
using Renrotec.TextMessagingManagement;
using Renrotec.TimeClockManagement;
using Renrotec.TransactionManagement;
using Renrotec.VaultManagement;
using Renrotec.WebServices.Data;
using Renrotec.WebServices.Performance;
using Metrics;
using NodaTime;
using CyvoFen.Framework.SignalR.Listener;
using CyvoFen.OrderEntry.ScaleManagement;
using Newtonsoft.Json;
using CyvoFen.Framework.Core;
using ProviderMenuItem = Renrotec.DAL.EntityFramework.ProviderMenuItem;
using MenuItemType = Renrotec.DAL.DTO.MenuItemType;

namespace Renrotec.WebServices
{
    public partial class OrderService : IOrderService
    {
        /// <summary>
        /// Static logger named after the declaring type found by reflection, shared by every
        /// OrderService instance.
        /// </summary>
        private static readonly log4net.ILog Log = log4net.LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// The training-mode check sits outside the try, so that exception reaches the caller
        /// without passing through the catch's Log.Error. Inside the try the device id and the null
        /// request are checked before anything reads the request.
        /// </summary>
        private async Task<GiftCardTransactionResponse> ActivateGiftCard(Guid sessionId, Guid deviceId, GiftCardTransactionRequest request, Guid userId)
        {
            if (OrderEntryInstanceContext.UserIsEnlistedInTraining)
                throw RenrotecExceptionWrapper.Throw(new RenrotecInvalidUserStateException(CommonResource.user_state_training_mode));
            try
            {
                if (deviceId == Guid.Empty)
                {
                    throw new FaultException<RenrotecInvalidDeviceException>(new RenrotecInvalidDeviceException(
                        string.Format(CommonResource.session_invalid_device, deviceId)), CommonResource.faultreason_InvalidDevice);
                }
                if (request == null)
                {
                    throw new FaultException<RenrotecInvalidTransactionRequest>(
                        new RenrotecInvalidTransactionRequest(CommonResource.null_object_parameter), CommonResource.faultReason_InvalidTransactionRequest);
                }

                // Placed after the null check because it reads request.CheckNumber and
                // request.Total.
                Log.DebugFormat("SessionId={0}, DeviceId={1}, CheckNumber = {2}, Amount = {3}", sessionId, deviceId, request.CheckNumber, request.Total);
                UserSession us = RenrotecServices.SessionMgr.GetUserSession(sessionId);
                Validators.ValidateSessionAndDeviceWithThrowExceptionOption(us, deviceId, true);

                var gc = BuildGiftCardFromRequest(request);

                // A fresh PaymentId is minted for each activation. Amount is not set on this
                // Payment; the value sent travels as the gift card's Balance, copied from
                // request.Total in BuildGiftCardFromRequest.
                var gcActivationRequestPayment = new Payment(){PaymentId=Guid.NewGuid(),SessionId=sessionId,DeviceId=deviceId,CheckNumber=request.CheckNumber,UserId=userId};

                // ConfigureAwait(false) lets the continuation run without returning to the
                // captured synchronization context.
                var gcActivationResponse = await _giftCardManager.ActivateAsync(_configuration, deviceId, gcActivationRequestPayment, gc).ConfigureAwait(false);
                return gcActivationResponse;

            }
            catch (Exception ex)
            {
                // Catches fault exceptions raised above as well as manager failures, logs them,
                // and uses a bare throw so the original stack trace is kept.
                Log.Error(ex);
                throw;
            }
        }

        private async Task<GiftCardTransactionResponse> ReloadGiftCard(Guid sessionId, Guid deviceId, GiftCardTransactionRequest request, Guid userId)
        {
            Log.DebugFormat("SessionId={0}, DeviceId={1}, Amount={2}", sessionId, deviceId, request.Amount);
            if (OrderEntryInstanceContext.UserIsEnlistedInTraining)
                throw RenrotecExceptionWrapper.Throw(new RenrotecInvalidUserStateException(CommonResource.user_state_training_mode));
            try
            {
                if (deviceId == Guid.Empty)
                {
                    throw new FaultException<RenrotecInvalidDeviceException>(new RenrotecInvalidDeviceException(
                        string.Format(CommonResource.session_invalid_device, deviceId))
                        , CommonResource.faultreason_InvalidDevice);
                }

                UserSession us = RenrotecServices.SessionMgr.GetUserSession(sessionId);
                Validators.ValidateSessionAndDeviceWithThrowExceptionOption(us, deviceId, true);

                var gc = BuildGiftCardFromRequest(request);
                // Unlike activation and cash-out, reload builds no Payment. It passes the session,
                // user, check number and request.Amount to the manager directly.
                var gcTxResult = await _giftCardManager.ReloadAsync(_configuration, sessionId, userId, deviceId, gc, request.CheckNumber, request.Amount).ConfigureAwait(false);

                return gcTxResult;
            }
            catch (Exception ex)
            {
                Log.Error(ex);
                throw;
            }
        }

        /// <summary>
        /// Cash-out reuses the id of the newest cash-out order item on the check as the PaymentId,
        /// so the payment and that order item share an id.
        /// </summary>
        private async Task<GiftCardTransactionResponse> CashoutGiftCard(Guid sessionId, Guid deviceId, GiftCardTransactionRequest request, Guid userId)
        {
            if (OrderEntryInstanceContext.UserIsEnlistedInTraining)
                throw RenrotecExceptionWrapper.Throw(new RenrotecInvalidUserStateException(CommonResource.user_state_training_mode));
            try
            {
                Log.DebugFormat("SessionId={0}, DeviceId={1}, Amount={2}", sessionId, deviceId, request.Amount);
                if (deviceId == Guid.Empty)
                {
                    throw new FaultException<RenrotecInvalidDeviceException>(new RenrotecInvalidDeviceException(
                        string.Format(CommonResource.session_invalid_device, deviceId))
                        , CommonResource.faultreason_InvalidDevice);
                }

                UserSession us = RenrotecServices.SessionMgr.GetUserSession(sessionId);
                Validators.ValidateSessionAndDeviceWithThrowExceptionOption(us, deviceId, true);


                // Default id used when no matching check or cash-out order item is found.
                var cashoutOrderItemId = Guid.NewGuid();
                // SingleOrDefault throws InvalidOperationException if more than one check in the
                // session has this number. The catch below logs that and rethrows it.
                var cashoutCheck = us.Checks.SingleOrDefault(c => c.CheckNumber == request.CheckNumber);
                // Deferred LINQ query over the cached menu items. It is evaluated again by Any and
                // again each time the lambda below calls Select on it.
                var cashoutMenuItems = _cacheManager.MenuItems.Where(mi => mi.Type == MenuItemType.Cashout);

                if (cashoutCheck != null && cashoutMenuItems.Any())
                {
                    // Takes the last order item whose MenuItemId belongs to a cash-out menu item.
                    // For example, with items [A cash-out, B food, C cash-out], C's OrderItemId
                    // becomes the PaymentId.
                    var lastCashoutOrderItem = cashoutCheck.OrderItems.LastOrDefault(oi => cashoutMenuItems.Select(i => i.MenuItemId).Contains(oi.MenuItemId));
                    if (lastCashoutOrderItem != null)
                    {
                        cashoutOrderItemId = lastCashoutOrderItem.OrderItemId;
                    }
                }

                // The logged id is the order item id that is about to be used as the PaymentId.
                Log.DebugFormat("Cashout linked to paymentId {0}", cashoutOrderItemId);

                var gc = BuildGiftCardFromRequest(request);
                // Unlike activation, this Payment carries request.Amount as well as the ids.
                var cashoutPayment = new Payment
                {
                    PaymentId = cashoutOrderItemId,
                    SessionId = sessionId,
                    UserId = userId,
                    DeviceId = deviceId,
                    CheckNumber = request.CheckNumber,
                    Amount = request.Amount
                };

                // The manager receives both the gift card, with Balance taken from request.Total,
                // and the Payment, with Amount taken from request.Amount.
                var gcTxResult = await _giftCardManager.CashoutAsync(_configuration, deviceId, cashoutPayment, gc).ConfigureAwait(false);

                return gcTxResult;
            }
            catch (Exception ex)
            {
                Log.Error(ex);
                throw;
            }
        }


        /// <summary>
        /// Synchronous void of an activation. A transaction number is required, but unlike the
        /// reload and cash-out voids a zero Amount is not rejected here.
        /// </summary>
        private GiftCardTransactionResponse VoidActivateGiftCard(Guid sessionId, Guid deviceId, VoidGiftCardTransactionRequest tx, Guid userId)
        {
            if (OrderEntryInstanceContext.UserIsEnlistedInTraining)
                throw RenrotecExceptionWrapper.Throw(new RenrotecInvalidUserStateException(CommonResource.user_state_training_mode));
            try
            {
                // The transaction number is formatted with the invariant culture. Logging runs
                // before validation, so an empty string stands in when no number is present.
                Log.DebugFormat("SessionId={0}, DeviceId={1}, Transaction Number={2}", sessionId, deviceId, tx.TransactionNumber.HasValue ? tx.TransactionNumber.Value.ToString(CultureInfo.InvariantCulture) : string.Empty);
                if (deviceId == Guid.Empty)
                {
                    throw new FaultException<RenrotecInvalidDeviceException>(new RenrotecInvalidDeviceException(
                        string.Format(CommonResource.session_invalid_device, deviceId)), CommonResource.faultreason_InvalidDevice);
                }
                // Rejects the request before the session is loaded, because the manager call needs
                // TransactionNumber.Value.
                if (!tx.TransactionNumber.HasValue)
                {
                    throw new FaultException<RenrotecInvalidTransactionRequest>(
                        new RenrotecInvalidTransactionRequest(CommonResource.missing_transaction_number), CommonResource.faultReason_InvalidTransactionRequest);
                }

                UserSession us = RenrotecServices.SessionMgr.GetUserSession(sessionId);
                Validators.ValidateSessionAndDeviceWithThrowExceptionOption(us, deviceId, true);

                // A VoidGiftCardTransactionRequest is accepted where BuildGiftCardFromRequest
                // expects a GiftCardTransactionRequest, so card details are read the same way as
                // for the forward transactions.
                var gc = BuildGiftCardFromRequest(tx);
                // Passes the request's transaction number, authorization code, reference code and
                // amount, along with the session, user and device.
                var giftCardTransactionResponse = _giftCardManager.CancelActivation(sessionId, userId, deviceId, gc, tx.TransactionNumber.Value, tx.AuthorizationCode, tx.ReferenceCode, tx.Amount);
                return giftCardTransactionResponse;
            }
            catch (Exception ex)
            {
                Log.Error(ex);
                throw;
            }
        }

        /// <summary>
        /// Synchronous void of a reload. It requires a transaction number and a nonzero amount
        /// before touching the session.
        /// </summary>
        private GiftCardTransactionResponse VoidReloadGiftCard(Guid sessionId, Guid deviceId, VoidGiftCardTransactionRequest tx, Guid userId)
        {
            if (OrderEntryInstanceContext.UserIsEnlistedInTraining)
                throw RenrotecExceptionWrapper.Throw(new RenrotecInvalidUserStateException(CommonResource.user_state_training_mode));
            try
            {
                Log.DebugFormat("SessionId={0}, DeviceId={1}, Transaction Number={2}", sessionId, deviceId, tx.TransactionNumber.HasValue ? tx.TransactionNumber.Value.ToString() : string.Empty);
                if (deviceId == Guid.Empty)
                {
                    throw new FaultException<RenrotecInvalidDeviceException>(new RenrotecInvalidDeviceException(
                        string.Format(CommonResource.session_invalid_device, deviceId))
                        , CommonResource.faultreason_InvalidDevice);
                }
                if (!tx.TransactionNumber.HasValue)
                {
                    throw new FaultException<RenrotecInvalidTransactionRequest>(
                        new RenrotecInvalidTransactionRequest(CommonResource.missing_transaction_number), CommonResource.faultReason_InvalidTransactionRequest);
                }
                // Only exactly zero is rejected; negative amounts pass this check.
                if (tx.Amount == 0M)
                {
                    throw new FaultException<RenrotecInvalidTransactionRequest>(
                        new RenrotecInvalidTransactionRequest(CommonResource.missing_transaction_amount), CommonResource.faultReason_InvalidTransactionRequest);
                }

                UserSession us = RenrotecServices.SessionMgr.GetUserSession(sessionId);
                Validators.ValidateSessionAndDeviceWithThrowExceptionOption(us, deviceId, true);

                // The card is rebuilt from the void request so the manager gets the same card
                // fields as the original flows produce.
                var gc = BuildGiftCardFromRequest(tx);
                var giftCardTransactionResponse = _giftCardManager.CancelReload(sessionId, userId, deviceId, gc, tx.TransactionNumber.Value, tx.AuthorizationCode, tx.ReferenceCode, tx.Amount);
                return giftCardTransactionResponse;
            }
            catch (Exception ex)
            {
                Log.Error(ex);
                throw;
            }
        }

        /// <summary>
        /// Synchronous void of a cash-out, with the same validation order as the reload void:
        /// device, transaction number, nonzero amount, then session.
        /// </summary>
        private GiftCardTransactionResponse VoidCashoutGiftCard(Guid sessionId, Guid deviceId, VoidGiftCardTransactionRequest tx, Guid userId)
        {
            if (OrderEntryInstanceContext.UserIsEnlistedInTraining)
                throw RenrotecExceptionWrapper.Throw(new RenrotecInvalidUserStateException(CommonResource.user_state_training_mode));
            try
            {
                Log.DebugFormat("SessionId={0}, DeviceId={1}, Transaction Number={2}", sessionId, deviceId, tx.TransactionNumber.HasValue ? tx.TransactionNumber.Value.ToString(CultureInfo.InvariantCulture) : string.Empty);
                if (deviceId == Guid.Empty)
                {
                    throw new FaultException<RenrotecInvalidDeviceException>(new RenrotecInvalidDeviceException(
                        string.Format(CommonResource.session_invalid_device, deviceId))
                        , CommonResource.faultreason_InvalidDevice);
                }
                if (!tx.TransactionNumber.HasValue)
                {
                    throw new FaultException<RenrotecInvalidTransactionRequest>(
                        new RenrotecInvalidTransactionRequest(CommonResource.missing_transaction_number), CommonResource.faultReason_InvalidTransactionRequest);
                }
                if (tx.Amount == 0M)
                {
                    throw new FaultException<RenrotecInvalidTransactionRequest>(
                        new RenrotecInvalidTransactionRequest(CommonResource.missing_transaction_amount), CommonResource.faultReason_InvalidTransactionRequest);
                }

                UserSession us = RenrotecServices.SessionMgr.GetUserSession(sessionId);
                Validators.ValidateSessionAndDeviceWithThrowExceptionOption(us, deviceId, true);

                var gc = BuildGiftCardFromRequest(tx);
                // Forwards the void details to CancelCashout; the response comes back unchanged.
                var giftCardTransactionResponse = _giftCardManager.CancelCashout(sessionId, userId, deviceId, gc, tx.TransactionNumber.Value, tx.AuthorizationCode, tx.ReferenceCode, tx.Amount);
                return giftCardTransactionResponse;
            }
            catch (Exception ex)
            {
                Log.Error(ex);
                throw;
            }
        }


        /// <summary>
        /// Needs a non-null request and AccountIdentifier, since both are dereferenced at once.
        /// Balance is always request.Total, whichever transaction is being built.
        /// </summary>
        private static GiftCard BuildGiftCardFromRequest(GiftCardTransactionRequest request)
        {
            var gc = new GiftCard()
            {
                Balance = request.Total,
                PinCode = request.AccountIdentifier.PinCode,
                EnteredHow = request.AccountIdentifier.EnteredHow,
            };
            
            // Each call performs a fresh payment option lookup; nothing is cached here.
            gc.PaymentOptionId = GetGiftCardPaymentOptionId();

            // The runtime type of AccountIdentifier must match the entry mode. Uid, Manual and
            // CardSwipe cast to CardSwipe, and Printed casts to CardNumber; a mismatch throws
            // InvalidCastException. Any other EnteredHow leaves CardNumber unset.
            switch (gc.EnteredHow)
            {
                case EntryType.Uid:
                case EntryType.Manual:
                    gc.CardNumber = ((CardSwipe)request.AccountIdentifier).CardNumber;
                    break;
                // A swipe keeps both the raw swipe data and the card number taken from it.
                case EntryType.CardSwipe:
                    gc.CardSwipeInfo = ((CardSwipe)request.AccountIdentifier).Swipe;
                    gc.CardNumber = ((CardSwipe)request.AccountIdentifier).CardNumber;
                    break;
                case EntryType.Printed:
                    gc.CardNumber = ((CardNumber)request.AccountIdentifier).PrintedCardNumber;
                    break;
            }

            return gc;
        }

        /// <summary>
        /// Looks up the payment option record for PaymentType.CardManagerGiftCard through a new
        /// PaymentOptionDal on each call, and returns its PaymentOptionId.
        /// </summary>
        private static Guid GetGiftCardPaymentOptionId()
        {
            var paymentOptionDal = new PaymentOptionDal();
            var record = paymentOptionDal.SelectRecordByPaymentType((int)PaymentType.CardManagerGiftCard);

            // The thrown InvalidOperationException surfaces in the calling gift card method's
            // catch, where it is logged and rethrown.
            if (record == null)
                throw new InvalidOperationException("PaymentOption Record Not Found For Type: " + PaymentType.CardManagerGiftCard);
            return record.PaymentOptionId;
        }

        #region IOrderService Members

        /// <summary>
        /// Returns one response per input check id, in input order. If the session or device fails
        /// validation, every check gets a failed response carrying that message, and nothing is
        /// thrown or logged. Otherwise each check is handled on its own, so one bad id does not
        /// stop the rest.
        /// </summary>
        public List<UpdateCheckMemoResponse> UpdateCheckMemo(Guid sessionId, Guid deviceId, List<Guid> checks, string memo)
        {
            Log.DebugFormat("UpdateCheckMemo called: SessionId = {0}, DeviceID = {1}, New Memo = {2}", sessionId, deviceId, memo);

            var responses = new List<UpdateCheckMemoResponse>();
            UserSession us;

            try
            {
                us = RenrotecServices.SessionMgr.GetUserSession(sessionId);
                Validators.ValidateSessionAndDeviceWithThrowExceptionOption(us, deviceId, true);
            }
            catch (Exception e)
            {
                foreach (var checkId in checks)
                    responses.Add(new UpdateCheckMemoResponse { CheckId = checkId, Status = false, ErrorMessage = e.Message });
                return responses;
            }

            foreach (var checkId in checks)
            {
                try
                {
                    // An empty check id fails only that entry, through the catch below.
                    if (checkId.IsEmpty())
                    {
                        throw new FaultException<RenrotecInvalidCheckException>(new RenrotecInvalidCheckException(
                            string.Format(CommonResource.check_invalid_check, deviceId)), CommonResource.faultreason_InvalidCheck);
                    }

                    var check = us.GetCheckById(checkId);
                    if (check == null)
                    {
                        throw new FaultException<RenrotecInvalidCheckException>(new RenrotecInvalidCheckException(
                            string.Format(CommonResource.check_not_found, checkId)), CommonResource.faultreason_InvalidCheck);
                    }

                    // The memo is set on the check object before UpdateCheck is called. The
                    // response Status is whatever UpdateCheck returns.
                    check.Memo = memo;

                    // ErrorMessage is empty for any check that reached UpdateCheck, including one
                    // where it returned false.
                    responses.Add(new UpdateCheckMemoResponse { CheckId = checkId, Status = (us.UpdateCheck(check)), ErrorMessage = "" });
                }
                catch (Exception exception)
                {
                    Log.Error(exception);
                    responses.Add(new UpdateCheckMemoResponse { CheckId = checkId, Status = false, ErrorMessage = exception.Message });
                }
            }
            return responses;
        }

        /// <summary>
        /// Sets the memo on the session itself, not on any check. Every failure is rethrown, so the
        /// method either returns true or throws.
        /// </summary>
        public bool UpdateSessionMemo(Guid sessionId, Guid deviceId, string memo)
        {
            Log.DebugFormat("UpdateSessionMemo called: SessionId = {0}, DeviceID = {1}, New Memo = {2}", sessionId, deviceId, memo);

            var status = false;

            try
            {
                var us = RenrotecServices.SessionMgr.GetUserSession(sessionId);
                Validators.ValidateSessionAndDeviceWithThrowExceptionOption(us, deviceId, true);
                us.Memo = memo;
                status = true;
            }
            catch (Exception exception)
            {
                Log.Error(exception);
                throw;
            }

            return status;
        }

        /// <summary>
        /// After the session and device are validated, the scan code goes to _orderManager
        /// unchanged and its list is returned.
        /// </summary>
        public List<ProviderMenuItem> GetProviderMenuItemsByScanCode(Guid sessionId, Guid deviceId, string scanCode)
        {
            Log.DebugFormat("GetProviderMenuItemsByScanCode called: SessionId = {0}, DeviceID = {1}, Scan code = {2}", sessionId, deviceId, scanCode);

            try
            {
                var us = RenrotecServices.SessionMgr.GetUserSession(sessionId);
                Validators.ValidateSessionAndDeviceWithThrowExceptionOption(us, deviceId, true);

                return _orderManager.GetProviderMenuItemsByScanCode(scanCode);
            }
            catch (Exception exception)
            {
                Log.Error(exception);
                throw;
            }
        }

        /// <summary>
        /// Same validate-then-delegate pattern, handing the scan code and quantity to _orderManager
        /// and returning its updated item list.
        /// </summary>
        public List<ProviderMenuItem> UpdateProviderMenuItemPriceByQuantity(Guid sessionId, Guid deviceId,
            string scanCode, int quantity)
        {
            Log.DebugFormat("UpdateProviderMenuItemPriceByQuantity called: SessionId = {0}, DeviceID = {1}, scanCode = {2}, quantity = {3}",
                sessionId, deviceId, scanCode, quantity);

            try
            {
                var us = RenrotecServices.SessionMgr.GetUserSession(sessionId);
                Validators.ValidateSessionAndDeviceWithThrowExceptionOption(us, deviceId, true);

                return _orderManager.UpdateProviderMenuItemsPriceByQuantity(scanCode, quantity);
            }
            catch (Exception exception)
            {
                Log.Error(exception);
                throw;
            }
        }

        #endregion

        /// <summary>
        /// Data contract for a web ordering request: a correlation id, a type string, an optional
        /// transaction reference, a success flag and an untyped payload. Because Data is declared
        /// as object, serializing it requires the payload's runtime type to be known to the data
        /// contract serializer.
        /// </summary>
        [DataContract]
        public sealed class WebOrderingRequestRendition
        {
            [DataMember]
            public Guid CorrelationId { get; set; }

            [DataMember]
            public string Type { get; set; }

            [DataMember]
            public int? TransactionReference { get; set; }

            [DataMember]
            public bool Success { get; set; }

            [DataMember]
            public object Data { get; set; }
        }

        /// <summary>
        /// Response counterpart of the request contract, with the same members plus ErrorMessage,
        /// so a reply can be matched to its request by CorrelationId.
        /// </summary>
        [DataContract]
        public sealed class WebOrderingResponseRendition
        {
            [DataMember]
            public Guid CorrelationId { get; set; }

            [DataMember]
            public string Type { get; set; }

            [DataMember]
            public int? TransactionReference { get; set; }

            [DataMember]
            public bool Success { get; set; }

            [DataMember]
            public object Data { get; set; }

            [DataMember]
            public string ErrorMessage { get; set; }
        }
    }
}
