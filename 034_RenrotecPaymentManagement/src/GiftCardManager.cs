/*
 * Runs the gift card operations (balance inquiry, phone lookup, activation, reload, cashout,
 * cancels, redeem, refund, void, adjustment and card exchange) against a processor controller.
 * Each operation first prepares a GiftCard: it clones the caller's card, or builds one from a
 * Payment's CardDetails, and for ManualSwiped or ManualReaderSwiped entries with no number it
 * reads the number (and, for payments, a tip) from the device's external reader. The factory then
 * picks a controller, by the card's bin range for a device or by the payment itself, and the
 * controller does the processing. Payment flows copy the response codes and status back onto the
 * Payment, store it through the session manager and publish a message on the GiftCardTransaction
 * topic. All log output passes through ForLog, which drops track and swipe data and masks card
 * numbers.
 */
using System;
using System.IO;
using System.Linq;
using System.Reactive.Linq;
using System.ServiceModel;
using System.Threading.Tasks;
using System.Xml;
using System.Xml.Serialization;

using Renrotec.Common.Messages;
using Renrotec.Common.Session;
using Renrotec.Common.Topic;
using Renrotec.Common.Utils;
using Renrotec.DAL.Configuration;
using Renrotec.DAL.DTO.Configuration;
using Renrotec.DAL.DTO.DataCards.GiftCards;
using Renrotec.DAL.DTO.OrderItems;
using Renrotec.DAL.DTO.Payments;
using Renrotec.PaymentManagement.Enum;
using Renrotec.PaymentManagement.OfflineQueue;
using Renrotec.PaymentManagement.Objects;
using Renrotec.PaymentProcessor;
using Renrotec.SDSEngine.SDSManagement;
using Renrotec.SessionManagement;
using Renrotec.TransactionManagement;
using Renrotec.Common.Exceptions;

using log4net;

using CyvoFen.Toolbox;
using Renrotec.Common.Exceptions.Resources;


namespace Renrotec.PaymentManagement
{
    /// <summary>
    /// Holds only the injected factory, transaction manager and session manager. Per-call data
    /// travels in parameters and in Payment objects, and several methods change those Payment
    /// objects in place, so callers see the updated amounts, codes and statuses.
    /// </summary>
    public class GiftCardManager : IGiftCardManager, IGiftCardManagerLegacyMethods
    {
        /// <summary>
        /// Resolves the controller for a card's bin range on a device, or for a stored payment, and
        /// also supplies the external card swipe for a device.
        /// </summary>
        private readonly IGiftCardControllerFactory _giftCardControllerFactory;
        /// <summary>
        /// Source of fresh transaction numbers for activation, reload, cashout, card exchange and
        /// the void step of an adjustment.
        /// </summary>
        private readonly ITransactionManager _transactionManager;
        /// <summary>
        /// Used to read user sessions, to add new payments (a false result means a duplicate) and
        /// to save updated payments back into the session.
        /// </summary>
        private readonly ISessionManager _sessionManager;

        private decimal MAXIMIM_GIFT_CARD_CASHOUT_AMOUNT = new decimal(10);

        /// <summary>
        /// Any null dependency throws ArgumentNullException, so the three readonly fields are
        /// always set once construction succeeds.
        /// </summary>
        public GiftCardManager(IGiftCardControllerFactory giftCardControllerFactory, ITransactionManager transactionManager, ISessionManager sessionManager)
        {
            if (giftCardControllerFactory == null)
            {
                throw new ArgumentNullException("giftCardControllerFactory");
            }

            if (transactionManager == null)
            {
                throw new ArgumentNullException("transactionManager");
            }

            if (sessionManager == null)
            {
                throw new ArgumentNullException("sessionManager");
            }

            _giftCardControllerFactory = giftCardControllerFactory;
            _transactionManager = transactionManager;
            _sessionManager = sessionManager;
        }

        /// <summary>
        /// Prepares the card, which may prompt the external reader, and returns the controller's
        /// response unchanged. Nothing is stored in the session and no message is published.
        /// AdjustPaymentImplAsync also calls this to check the remaining balance before raising a
        /// payment.
        /// </summary>
        public async Task<GiftCardTransactionResponse> BalanceInquiryAsync(OrderEntryConfiguration configuration, Guid sessionId, Guid userId, Guid deviceId, GiftCard giftCard)
        {
            Log.DebugFormat("Calling BalanceInquiryAsync: sessionId={0}, userId={1}, deviceId={2}, giftCard={3}", sessionId, userId, deviceId, ForLog(giftCard));
            
            // The prepared card is a clone, so a number read from the reader never reaches the
            // caller's GiftCard instance.
            giftCard = await GetGiftCardReadyToSendToProcessorAsync(configuration, deviceId, giftCard).ConfigureAwait(false);
            var controller = GetGiftCardControllerForDeviceOrThrow(deviceId, giftCard);
            return controller.BalanceInquiry(sessionId, userId, deviceId, giftCard);
        }

        /// <summary>
        /// The giftCard argument appears only in the log line. The phone number comes from the
        /// device's external reader, and an unknown device or a missing reader throws
        /// InvalidOperationException.
        /// </summary>
        public async Task<String> GetPhoneNumberAsync(OrderEntryConfiguration configuration, Guid sessionId, Guid userId, Guid deviceId, GiftCard giftCard)
        {
            Log.DebugFormat("Calling GetPhoneNumberAsync: sessionId={0}, userId={1}, deviceId={2}, giftCard={3}", sessionId, userId, deviceId, ForLog(giftCard));
            return await GetPhoneNumberReadyToSendToProcessorAsync(configuration, deviceId, giftCard).ConfigureAwait(false);
        }

        public async Task<GiftCardTransactionResponse> ActivateAsync(OrderEntryConfiguration configuration, Guid deviceId, Payment activationPaymentRequest, GiftCard giftCard)
        {
            Log.DebugFormat("Calling ActivateAsync: deviceId={0}, activationPaymentRequest={1}, giftCard={2}", deviceId, ForLog(activationPaymentRequest), ForLog(giftCard));

            // The number is generated on every call, but it is used only when the request has no
            // payment number yet.
            int transactionNumber = _transactionManager.GenerateTransactionNumber();

            giftCard = await GetGiftCardReadyToSendToProcessorAsync(configuration, deviceId, giftCard).ConfigureAwait(false);
            // The controller is chosen with the request's DeviceId, while the deviceId parameter
            // drives the reader lookup and the published message.
            var controller = GetGiftCardControllerForDeviceOrThrow(activationPaymentRequest.DeviceId, giftCard);
            // Zero means no number has been assigned. For example, a request with PaymentNumber 0
            // and a generated 5123 is sent as 5123, while a request that already has 77 keeps 77
            // and the generated number is discarded.
            if (activationPaymentRequest.PaymentNumber == 0)
            {
                activationPaymentRequest.PaymentNumber = transactionNumber;
            }

            var response = controller.Activate(activationPaymentRequest, giftCard);
            // Published whether or not response.Succeeded is true, so subscribers must check the
            // response themselves.
            PublishGiftCardTransactionEvent(GiftCardTransactionMessageFactory.CreateActivationMessage(deviceId, response));
            return response;
        }

        /// <summary>
        /// Builds a new Payment with a new PaymentId for the processor. That Payment is not added
        /// to the session, so the reload is visible to other parts of the system only through the
        /// returned response and the published message.
        /// </summary>
        public async Task<GiftCardTransactionResponse> ReloadAsync(OrderEntryConfiguration configuration, Guid sessionId, Guid userId, Guid deviceId, GiftCard giftCard, int checkNumber, decimal amount)
        {
            Log.DebugFormat("Calling ReloadAsync: sessionId={0}, userId={1}, deviceId={2}, giftCard={3}, checkNumber={4}, amount={5}", sessionId, userId, deviceId, ForLog(giftCard), checkNumber, amount);

            int transactionNumber = _transactionManager.GenerateTransactionNumber();

            giftCard = await GetGiftCardReadyToSendToProcessorAsync(configuration, deviceId, giftCard).ConfigureAwait(false);
            var controller = GetGiftCardControllerForDeviceOrThrow(deviceId, giftCard);
            // The request has no ParentPaymentId and no tip, and its Amount is the caller's amount
            // exactly as given.
            var req = new Payment
            {
                PaymentId = Guid.NewGuid(),
                PaymentNumber = transactionNumber, // Note: Gift Card Use transaction ID as transaction number.
                CheckNumber = checkNumber,
                UserId = userId,
                SessionId = sessionId,
                DeviceId = deviceId,
                Amount = amount
            };

            var response = controller.Reload(req, giftCard);
            PublishGiftCardTransactionEvent(GiftCardTransactionMessageFactory.CreateReloadMessage(deviceId, response));
            return response;
        }

        public async Task<GiftCardTransactionResponse> CashoutAsync(OrderEntryConfiguration configuration, Guid deviceId, Payment request, GiftCard giftCard)
        {
            Log.DebugFormat("Calling CashoutAsync: deviceId={0}, request={1}, giftCard={2}", deviceId, ForLog(request), ForLog(giftCard));
            // Only an upper bound is checked, and it is checked before a transaction number is
            // generated or the reader is used. With the limit of 10, an amount of 10.00 passes and
            // 10.01 throws.
            if (request.Amount > MAX_CASHOUT_AMOUNT)
            {
                // The {0:C} format renders the limit in the current culture's currency format.
                throw new Exception(string.Format("Cashout amount cannot be greater than {0:C}.", MAX_CASHOUT_AMOUNT));
            }

            int transactionNumber = _transactionManager.GenerateTransactionNumber();

            giftCard = await GetGiftCardReadyToSendToProcessorAsync(configuration, deviceId, giftCard).ConfigureAwait(false);
            var controller = GetGiftCardControllerForDeviceOrThrow(request.DeviceId, giftCard);
            // Copies the caller's request but swaps in the new transaction number. A null UserId
            // becomes Guid.Empty because the processor payment needs a non-null id.
            var req = new Payment
            {
                PaymentId = request.PaymentId,
                PaymentNumber = transactionNumber, // Note: Gift Card Use transaction ID as transaction number.
                CheckNumber = request.CheckNumber,
                UserId = request.UserId ?? Guid.Empty,
                SessionId = request.SessionId,
                DeviceId = request.DeviceId,
                Amount = request.Amount
            };

            var response = controller.Cashout(req, giftCard);
            PublishGiftCardTransactionEvent(GiftCardTransactionMessageFactory.CreateCashoutMessage(deviceId, response));
            return response;
        }

        /// <summary>
        /// Synchronous. No card preparation is done, so the card must already carry a number or
        /// masked PAN that the bin range lookup can use. No message is published and the session is
        /// not touched.
        /// </summary>
        public GiftCardTransactionResponse CancelActivation(Guid sessionId, Guid userId, Guid deviceId, GiftCard giftCard, int previousTransactionNumber, string authorizationCode, string referenceCode, decimal amount)
        {
            Log.DebugFormat("Calling CancelActivation: sessionId={0}, userId={1}, deviceId={2}, giftCard={3}, previousTransactionNumber={4}, authorizationCode={5}, referenceCode={6}, amount={7}", sessionId, userId, deviceId, ForLog(giftCard), previousTransactionNumber, authorizationCode, referenceCode, amount);

            int transactionNumber = new TransactionManager().GenerateTransactionNumber();

            var controller = GetGiftCardControllerForDeviceOrThrow(deviceId, giftCard);
            // Passes Guid.Empty and null where CancelReload passes a new Guid and CancelRedeem
            // passes its check number.
            return controller.Cancel(GiftCardTransactionType.Activate, transactionNumber, authorizationCode, referenceCode, Guid.Empty, null, userId, sessionId, deviceId, giftCard, amount);
        }

        /// <summary>
        /// Same shape as CancelActivation but with the Reload transaction type, and it passes a new
        /// Guid to the controller's Cancel.
        /// </summary>
        public GiftCardTransactionResponse CancelReload(Guid sessionId, Guid userId, Guid deviceId, GiftCard giftCard, int previousTransactionNumber, string authorizationCode, string referenceCode, decimal amount)
        {
            Log.DebugFormat("Calling CancelReload: sessionId={0}, userId={1}, deviceId={2}, giftCard={3}, previousTransactionNumber={4}, authorizationCode={5}, referenceCode={6}, amount={7}", sessionId, userId, deviceId, ForLog(giftCard), previousTransactionNumber, authorizationCode, referenceCode, amount);

            int transactionNumber = new TransactionManager().GenerateTransactionNumber();

            var controller = GetGiftCardControllerForDeviceOrThrow(deviceId, giftCard);
            return controller.Cancel(GiftCardTransactionType.Reload, transactionNumber, authorizationCode, referenceCode, Guid.NewGuid(), null, userId, sessionId, deviceId, giftCard, amount);
        }

        /// <summary>
        /// Unlike the activation and reload cancels, this one passes the caller's
        /// previousTransactionNumber and checkNumber to Cancel under the Sale type. The check
        /// number defaults to 0 when it is omitted.
        /// </summary>
        public GiftCardTransactionResponse CancelRedeem(Guid sessionId, Guid userId, Guid deviceId, GiftCard giftCard, int previousTransactionNumber, string authorizationCode, string referenceCode, decimal amount, int checkNumber = 0)
        {
            Log.DebugFormat("Calling CancelRedeem: sessionId={0}, userId={1}, deviceId={2}, giftCard={3}, previousTransactionNumber={4}, authorizationCode={5}, referenceCode={6}, amount={7}, checkNumber={8}", sessionId, userId, deviceId, ForLog(giftCard), previousTransactionNumber, authorizationCode, referenceCode, amount, checkNumber);

            var controller = GetGiftCardControllerForDeviceOrThrow(deviceId, giftCard);
            return controller.Cancel(GiftCardTransactionType.Sale, previousTransactionNumber, authorizationCode, referenceCode, Guid.NewGuid(), checkNumber, userId, sessionId, deviceId, giftCard, amount);
        }

        /// <summary>
        /// Cashout cancels are sent under the UseCredit type, with the previous transaction number
        /// and no check number.
        /// </summary>
        public GiftCardTransactionResponse CancelCashout(Guid sessionId, Guid userId, Guid deviceId, GiftCard giftCard, int previousTransactionNumber, string authorizationCode, string referenceCode, decimal amount)
        {
            Log.DebugFormat("Calling CancelCashout: sessionId={0}, userId={1}, deviceId={2}, giftCard={3}, previousTransactionNumber={4}, authorizationCode={5}, referenceCode={6}, amount={7}", sessionId, userId, deviceId, ForLog(giftCard), previousTransactionNumber, authorizationCode, referenceCode, amount);

            var controller = GetGiftCardControllerForDeviceOrThrow(deviceId, giftCard);
            return controller.Cancel(GiftCardTransactionType.UseCredit, previousTransactionNumber, authorizationCode, referenceCode, Guid.NewGuid(), null, userId, sessionId, deviceId, giftCard, amount);
        }

        /// <summary>
        /// The sequence is: reset status and timestamps, build the card (which may read the card
        /// number and tip from the reader), refuse any card already used on an order item in the
        /// session, redeem, split the approved amount into tip and subtotal, save the payment to
        /// the session and publish. pmt is changed in place throughout.
        /// </summary>
        public async Task<GiftCardTransactionResponse> RedeemAsync(OrderEntryConfiguration configuration, Payment pmt, Guid userId)
        {
            Log.DebugFormat("Calling RedeemAsync: pmt={0}, userId={1}", ForLog(pmt), userId);
            if (pmt == null)
            {
                throw new ArgumentNullException("pmt");
            }

            // Initialize timestamps.
            pmt.TransactionStatus = TransactionState.NotSet;
            // The business date comes from application settings, while the timestamp is the local
            // machine time.
            pmt.BusinessDate = ApplicationSettings.GetCurrentBusinessDateAsDateTimeLocalPleaseDoNotUseThis();
            pmt.TransactionTimestamp = DateTime.Now;

            // Must run before the duplicate-card scan, because for reader entries the card number
            // only exists after this call writes it into pmt.CardDetails. It can also replace
            // pmt.TipAmount with a tip entered on the device.
            var giftCard = await ToGiftCardAsync(configuration, pmt).ConfigureAwait(false);

            //Get the user's session to check for already-applied giftcard payments (for the same card)
            var userSession = _sessionManager.GetUserSession(pmt.SessionId);
            // With no session found, the duplicate scan is skipped and the redeem still goes
            // ahead.
            if (userSession != null)
            {
                foreach (var check in userSession.Checks)
                {
                    foreach (var orderItem in check.OrderItems)
                    {
                        if (orderItem.GiftCardTransaction != null && orderItem.GiftCardTransaction.GiftCardInfo != null)
                        {
                            // Only the part before the first '=' is compared, so "6012345=2512"
                            // matches "6012345". Null numbers count as empty strings, so an order
                            // item without a number matches a card without a number.
                            if ((orderItem.GiftCardTransaction.GiftCardInfo.CardNumber ?? "").Split('=').FirstOrDefault() == (giftCard.CardNumber ?? "").Split('=').FirstOrDefault())
                            {
                                // A plain Exception rather than a FaultException, raised before
                                // any processor call is made.
                                throw new Exception("Gift Card was previously activated/loaded on a check. Start a new session to use for payment.");
                            }
                        }
                    }
                }
            }

            
            // The controller here comes from the payment, not from the device and bin range as in
            // BalanceInquiryAsync.
            var controller = GetGiftCardControllerForPaymentOrThrow(pmt);
            var response = RedeemImpl(controller, giftCard, pmt);
            Log.DebugFormat("Calling RedeemAsync, right after RedeemImpl returns: pmt={0}", ForLog(pmt));
            

            if (response.Succeeded)
            {
                // The tip is taken first and capped at the approved amount. With 30 approved and a
                // 5 tip, the tip is 5 and the amount 25. With 3 approved and a 5 tip, the tip is 3
                // and the amount 0.
                Decimal tipToApply = Math.Min(response.ApprovedAmount, pmt.TipAmount);
                Decimal approvedAmountToQueue = response.ApprovedAmount - tipToApply;
                 // Both the payment and the response get the same split, so the published message
                 // and the stored payment agree.
                 pmt.TipAmount = response.Tip = tipToApply;
                 pmt.Amount = response.Subtotal = approvedAmountToQueue;
                 // Assumes GiftCardInfo and CardDetails are present on every successful response.
                 pmt.CardDetails.Balance = response.GiftCardInfo.Balance;
                 pmt.PaymentStatus = AuthorizationStatus.Accepted;
            }
            else
            {
                // On failure the amounts are left as they were requested. Only the status changes.
                pmt.PaymentStatus = AuthorizationStatus.Rejected;
            }
            
            // With the Sale type, a success also sets TransactionStatus to Completed. This call
            // clears the swipe info and saves pmt into the session. RedeemAsync never calls
            // AddPayment itself.
            UpdatePaymentStatus(_sessionManager, GiftCardTransactionType.Sale, response, pmt);
            Log.DebugFormat("Calling RedeemAsync, right after UpdatePaymentStatus returns: pmt={0}", ForLog(pmt));

            PublishGiftCardTransactionEvent(GiftCardTransactionMessageFactory.CreateSaleMessage(pmt.DeviceId, response, pmt));
            return response;
        }

        /// <summary>
        /// A thin wrapper so that RedeemAsync and both redeem steps of AdjustPaymentImplAsync go
        /// through the same logged call.
        /// </summary>
        private GiftCardTransactionResponse RedeemImpl(IGiftCardController controller, GiftCard giftCard, Payment request)
        {
            Log.DebugFormat("Calling RedeemImpl: giftCard={0}, request={1}", ForLog(giftCard), ForLog(request));
            return controller.Redeem(request, giftCard);
        }

        /// <summary>
        /// The refund is processed as a reload onto the given card. The payment is added to the
        /// session before anything else, so a repeated PaymentId is rejected before the reader or
        /// the processor is used.
        /// </summary>
        public async Task<GiftCardTransactionResponse> RefundAsync(OrderEntryConfiguration configuration, Payment pmt, Guid userId)
        {
            Log.DebugFormat("Calling RefundAsync: pmt={0}, userId={1}", ForLog(pmt), userId);
            if (pmt == null)
            {
                throw new ArgumentNullException("pmt");
            }

            // Initialize timestamps.
            pmt.TransactionStatus = TransactionState.NotSet;
            pmt.BusinessDate = ApplicationSettings.GetCurrentBusinessDateAsDateTimeLocalPleaseDoNotUseThis();
            pmt.TransactionTimestamp = DateTime.Now;

            // A false result means a payment with this id is already in the session.
            if (!_sessionManager.AddPayment(pmt.SessionId, pmt.DeviceId, pmt))
            {
                throw new FaultException<RenrotecInvalidPaymentException>(new RenrotecInvalidPaymentException(string.Format(CommonResource.payment_DuplicatePayment, pmt.PaymentId)), CommonResource.faultReason_DuplicatePayment);
            }

            // For reader entries this fills in the card number on pmt, which the original-card
            // check below depends on.
            var giftCard = await ToGiftCardAsync(configuration, pmt).ConfigureAwait(false);

            //Get the user's session to check for already-applied giftcard payments (for the same card)
            var userSession = _sessionManager.GetUserSession(pmt.SessionId);
            if (userSession != null)
            {
                foreach (var check in userSession.Checks)
                {
                    foreach (var appliedPayment in check.AppliedPayments)
                    {
                        // Only payments with card details on a check other than the refund's check
                        // are considered. A card used on the same check can therefore still
                        // receive the refund.
                        if (appliedPayment.CardDetails != null)
                        {
                            if (appliedPayment.CheckNumber != pmt.CheckNumber)
                            {
                                // Same comparison as in RedeemAsync: the text before the first
                                // '=', with null treated as empty.
                                if ((appliedPayment.CardDetails.CardNumber ?? "").Split('=').FirstOrDefault() == (giftCard.CardNumber ?? "").Split('=').FirstOrDefault())
                                {
                                    //Cannot Apply Refund to the original card
                                    throw new Exception("Cannot apply refund to original gift card. Please apply to a different gift card.");
                                }
                            }
                        }
                    }
                }
            }

            // The controller is resolved from the refund payment itself.
            var controller = GetGiftCardControllerForPaymentOrThrow(pmt);

            // Gift Card Refund is same as Gift Card Reload.
            var req = new Payment
            {
                PaymentId = pmt.PaymentId,
                PaymentNumber = pmt.PaymentNumber, // Note: Gift Card Use transaction ID as transaction number.
                CheckNumber = pmt.CheckNumber,
                SessionId = pmt.SessionId,
                DeviceId = pmt.DeviceId,
                Amount = Math.Abs(pmt.Amount + pmt.TipAmount)
            };
            // The amount sent is the absolute total of amount and tip, so a refund stored as -20
            // with a -2 tip reloads 22. The request carries no UserId.
            var response = controller.Reload(req, giftCard);

            // With the Refund type, a success marks the payment Completed and copies the card
            // balance from the response.
            UpdatePaymentStatus(_sessionManager, GiftCardTransactionType.Refund, response, pmt);
            PublishGiftCardTransactionEvent(GiftCardTransactionMessageFactory.CreateRefundMessage(pmt.DeviceId, response, pmt));

            return response;
        }

        /// <summary>
        /// Voids a stored gift card payment by creating the opposite payment in the session,
        /// sending a void to the processor and marking the parent voided if it succeeds. The
        /// request must name its parent through ParentPaymentId.
        /// </summary>
        public async Task<GiftCardTransactionResponse> VoidPaymentAsync(OrderEntryConfiguration configuration, Payment request, Guid userId)
        {
            Log.DebugFormat("Calling VoidPaymentAsync: request={0}, userId={1}", ForLog(request), userId);

            if (request == null)
            {
                throw new ArgumentNullException("request");
            }

            // A missing session is reported as a FaultException for an invalid user session.
            var session = _sessionManager.GetUserSession(request.SessionId);
            if (session == null)
            {
                throw new FaultException<RenrotecInvalidUserSessionException>(new RenrotecInvalidUserSessionException(string.Format(CommonResource.user_session_not_found, request.SessionId)), CommonResource.faultreason_InvalidUserSession);
            }

            // A null ParentPaymentId and an empty Guid are both rejected the same way.
            if (!request.ParentPaymentId.HasValue || request.ParentPaymentId == Guid.Empty)
            {
                throw new FaultException<RenrotecInvalidPaymentException>(new RenrotecInvalidPaymentException(CommonResource.payment_parent_not_specified), CommonResource.faultreason_InvalidPayment);
            }

            // The parent must be found in the same session as the void request.
            var parent = session.RetrievePayment(request.ParentPaymentId.Value);
            if (parent == null)
            {
                throw new FaultException<RenrotecInvalidPaymentException>(new RenrotecInvalidPaymentException(CommonResource.payment_parent_object_not_found), CommonResource.faultreason_InvalidParentPayment);
            }

            request.ParentPayment = parent;

            // The void is placed on the parent's check, whatever check number the caller sent.
            request.CheckNumber = parent.CheckNumber;
            request.TransactionStatus = TransactionState.NotSet;
            request.BusinessDate = ApplicationSettings.GetCurrentBusinessDateAsDateTimeLocalPleaseDoNotUseThis();
            request.TransactionTimestamp = DateTime.Now;
            // The void carries the opposite sign of the parent. A reversal parent of -15 with a -2
            // tip gives 15 and 2, while an ordinary parent of 15 with a 2 tip gives -15 and -2.
            if (parent.TransactionType == TransactionType.Reversal)
            {
                request.Amount = Math.Abs(parent.Amount);
                request.TipAmount = Math.Abs(parent.TipAmount);
            }
            else 
            {
                request.Amount = Math.Abs(parent.Amount) * -1;
                request.TipAmount = Math.Abs(parent.TipAmount) * -1;
            }
           

            // The void is recorded in the session before the processor is contacted, and a
            // repeated PaymentId is rejected here.
            if (!_sessionManager.AddPayment(request.SessionId, request.DeviceId, request))
            {
                throw new FaultException<RenrotecInvalidPaymentException>(new RenrotecInvalidPaymentException(string.Format(CommonResource.payment_DuplicatePayment, request.PaymentId)), CommonResource.faultReason_DuplicatePayment);
            }

            var giftCard = await ToGiftCardAsync(configuration, parent).ConfigureAwait(false);
            // The void request's own PaymentNumber becomes the new transaction number for the
            // processor.
            var response = await VoidPaymentImplAsync(configuration, userId, request.DeviceId, parent, request.PaymentNumber).ConfigureAwait(false);
            
            // Only a successful void marks the parent. The void payment itself is saved with
            // whatever status the response produces.
            if (response.Succeeded)
            {
                parent.Voided = true;
            }
            var adjustedGiftCard = ToGiftCardAsync(configuration, request);
            var controller = GetGiftCardControllerForPaymentOrThrow(parent);
            // The void is saved and published as a Refund-type transaction.
            UpdatePaymentStatus(_sessionManager, GiftCardTransactionType.Refund, response, request);
            PublishGiftCardTransactionEvent(GiftCardTransactionMessageFactory.CreateRefundMessage(request.DeviceId, response, request));

            return response;
        }

        /// <summary>
        /// Builds the processor's void request from the payment being voided. It is shared by
        /// VoidPaymentAsync and AdjustPaymentImplAsync. The user and device ids are the current
        /// ones, while the session, check, codes and transaction number come from the original
        /// payment.
        /// </summary>
        private async Task<GiftCardTransactionResponse> VoidPaymentImplAsync(OrderEntryConfiguration configuration, Guid userId, Guid deviceId, Payment paymentToVoid, int newTransactionNumber)
        {
            Log.DebugFormat("Calling VoidPaymentImplAsync: userId={0}, deviceId={1}, paymentToVoid={2}, newTransactionNumber={3}", userId, deviceId, ForLog(paymentToVoid), newTransactionNumber);
            
            // For reader entries with no stored number this can prompt the reader again. After
            // RedeemAsync, though, the number is normally already present in CardDetails.
            var giftCard = await ToGiftCardAsync(configuration, paymentToVoid).ConfigureAwait(false);

            var controller = GetGiftCardControllerForPaymentOrThrow(paymentToVoid);
            var request = new GiftCardVoidRedeemRequest
            {
                //current device/user/check ids
                DeviceId = deviceId,
                UserId = userId,
                SessionId = paymentToVoid.SessionId,
                CheckNumber = paymentToVoid.CheckNumber,

                //payment details
                GiftCard = giftCard,
                OriginalPaymentId = paymentToVoid.PaymentId,
                OriginalReferenceCode = paymentToVoid.ReferenceCode,
                OriginalAuthorizationCode = paymentToVoid.ApprovalCode,
                NewTransactionNumber = newTransactionNumber,
                OriginalTransactionNumber = paymentToVoid.PaymentNumber
            };

            if (paymentToVoid.TransactionType == TransactionType.Reversal)
            {
                // A reversal is stored with negative values, so its total is turned positive. For
                // example, -15 with a -2 tip gives 17.
                request.Amount = Math.Abs(paymentToVoid.Amount + paymentToVoid.TipAmount);
            }
            else
            {
                // An ordinary payment's total is sent as stored. For example, 15 with a 2 tip
                // gives 17.
                request.Amount = paymentToVoid.Amount + paymentToVoid.TipAmount;
                request.NewTransactionNumber = newTransactionNumber; //We are generating reversal here.
            }

            return controller.VoidRedeem(request);
        }

        /// <summary>
        /// Moves a card onto newCard. A null newCard, or a manually entered card with no number, is
        /// rejected as a FaultException before the controller is resolved. Swiped cards may arrive
        /// without a number.
        /// </summary>
        public GiftCardTransactionResponse ExchangeCard(Guid userId, Guid deviceId, string oldCardNumber, GiftCard newCard)
        {
            Log.DebugFormat("Calling ExchangeCard: userId={0}, deviceId={1}, oldCardNumber={2}, newCard={3}", userId, deviceId, MaskCardNumber(oldCardNumber), ForLog(newCard));

            if (newCard == null)
            {
                throw new FaultException<RenrotecGiftCardTransactionException>(new RenrotecGiftCardTransactionException(CommonResource.card_is_invalid), CommonResource.faultreason_invalid_card);
            }

            if (newCard.EnteredHow == EntryType.Manual && String.IsNullOrEmpty(newCard.CardNumber))
            {
                throw new FaultException<RenrotecInvalidGiftCardParameterException>(new RenrotecInvalidGiftCardParameterException(CommonResource.card_number_is_invalid), CommonResource.faultreason_InvalidGiftCardParameter);
            }
            // The controller is resolved outside the try block, so a failed bin range lookup
            // escapes as InvalidOperationException rather than a FaultException.
            var controller = GetGiftCardControllerForDeviceOrThrow(deviceId, newCard);
            try
            {
                int transactionNumber = _transactionManager.GenerateTransactionNumber();
                return controller.ExchangeCard(Guid.NewGuid(), transactionNumber, userId, deviceId, oldCardNumber, newCard);
            }
            catch (FaultException)
            {
                // Faults raised by the controller pass through unchanged so their detail type
                // survives.
                throw;
            }
            catch (Exception e)
            {
                // Any other exception is logged and then wrapped, so callers over the service
                // boundary always receive a RenrotecGiftCardTransactionException fault.
                Log.Error(e);
                var errorMessage = string.Format(CommonResource.default_error_message, e.Message);
                throw new FaultException<RenrotecGiftCardTransactionException>(new RenrotecGiftCardTransactionException(errorMessage), errorMessage);
            }
        }

        /// <summary>
        /// Records the processor's outcome on a payment and saves it into the session. Callers pass
        /// the transaction type that decides whether a success counts as completed.
        /// </summary>
        private static void UpdatePaymentStatus(ISessionManager sessionManager, GiftCardTransactionType type, GiftCardTransactionResponse response, Payment pmt)
        {
            Log.DebugFormat("Calling UpdatePaymentStatus: type={0}, response={1}, pmt={2}", ForLog(type), ForLog(response), ForLog(pmt));

            if (pmt == null)
            {
                throw new ArgumentNullException("pmt");
            }

            if (response == null)
            {
                throw new ArgumentNullException("response");
            }

            // The codes and response text are copied whether or not the transaction succeeded, so
            // a rejected payment still keeps the processor's message.
            pmt.ApprovalCode = response.AuthorizationCode;
            pmt.ReferenceCode = response.ReferenceCode;
            pmt.AuthorizationMessage = response.ResponseText;

            if (response.Succeeded)
            {
                pmt.PaymentStatus = AuthorizationStatus.Accepted;
                // Only Sale, Refund and Reversal successes become Completed and take the card
                // balance, which requires CardDetails and GiftCardInfo. Any other successful type
                // is marked Unknown.
                switch (type)
                {
                    case GiftCardTransactionType.Sale:
                    case GiftCardTransactionType.Refund:
                    case GiftCardTransactionType.Reversal:
                        pmt.TransactionStatus = TransactionState.Completed;
                        pmt.CardDetails.Balance = response.GiftCardInfo.Balance;
                        break;
                    default:
                        pmt.TransactionStatus = TransactionState.Unknown;
                        break;
                }
            }
            else
            {
                // On failure only TransactionStatus is set. PaymentStatus is left to the caller,
                // as RedeemAsync does by setting Rejected.
                pmt.TransactionStatus = TransactionState.Unknown;
            }

            //Remove Track2 sensitive data
            if (pmt.CardDetails != null)
            {
                // The swipe data is cleared before the payment is saved, so the stored session
                // copy never keeps it.
                pmt.CardDetails.CardSwipeInfo = null;
            }

            // The save is keyed by the payment's own session and device, not by any parameter of
            // the calling method.
            sessionManager.UpdateSessionPayment(pmt.SessionId, pmt.DeviceId, pmt);
        }

        /// <summary>
        /// Looks up the session with GetUserSessionFromToday, so only sessions from the current day
        /// can be adjusted. Invalid sessions or checks throw InvalidOperationException, not faults.
        /// </summary>
        public async Task<GiftCardTransactionResponse> AdjustPaymentAsync(OrderEntryConfiguration configuration, Guid sessionId, Guid deviceId, Guid userId, Payment request)
	    {
            Log.DebugFormat("Calling AdjustPaymentAsync: sessionId={0}, deviceId={1}, userId={2}, request={3}", sessionId, deviceId, userId, ForLog(request));

            if (request == null)
            {
                throw new ArgumentNullException("request");
            }

            var session = _sessionManager.GetUserSessionFromToday(sessionId);
            if (session == null)
            {
                throw new InvalidOperationException("Invalid session");
            }

            var check = session.GetCheckById(request.CheckId);
            if (check == null)
            {
                throw new InvalidOperationException("Invalid check");
            }

            return await AdjustPaymentImplAsync(configuration, session, check, deviceId, userId, request).ConfigureAwait(false);
        }

        /// <summary>
        /// Changes a redeemed amount by voiding the original and redeeming the new total. If the
        /// new redeem fails, it redeems the original amount again. The results are written onto the
        /// existing payment, which keeps its PaymentId.
        /// </summary>
        private async Task<GiftCardTransactionResponse> AdjustPaymentImplAsync(OrderEntryConfiguration configuration, UserSession session, Check check, Guid deviceId, Guid userId, Payment request)
        {
            Log.DebugFormat("Calling AdjustPaymentImplAsync: check={0}, deviceId={1}, userId={2}, request={3}", ForLog(check), deviceId, userId, ForLog(request));

            // Both the request and the payment it adjusts must be gift card payments.
            ValidatePaymentIsGiftCard(request);
            var paymentToAdjust = GetParentGiftCardPaymentFromCheck(check, request);
            request.ParentPayment = paymentToAdjust;
            
            // CardDetails.CardNumber is swapped for GiftCardNumber so that ToGiftCardAsync builds
            // the card from it. Every return path below puts the saved value back.
            var tempCardNumber = paymentToAdjust.CardDetails.CardNumber ?? "";
            paymentToAdjust.CardDetails.CardNumber = request.ParentPayment.GiftCardNumber;

            var giftCard = await ToGiftCardAsync(configuration, paymentToAdjust).ConfigureAwait(false);

            // The request's amounts are deltas. A parent of 20 with a 2 tip and a request of 5
            // with a 1 tip give 25 and 3, so the previous total is 22 and the new total 28.
            request.Amount += paymentToAdjust.Amount;
            request.TipAmount += paymentToAdjust.TipAmount;
            var previousTotal = paymentToAdjust.Amount + paymentToAdjust.TipAmount;
            var newTotal = request.Amount + request.TipAmount;

            var controller = GetGiftCardControllerForPaymentOrThrow(request);
            // The balance is checked only when the total grows. In the example above, the extra 6
            // is compared with the card's balance.
            if (newTotal > previousTotal)
            {
                var additionalAmount = newTotal - previousTotal;
                var inquiryResponse = await BalanceInquiryAsync(configuration, session.SessionId, userId, deviceId, giftCard).ConfigureAwait(false);
                // On insufficient balance the method returns without voiding anything, after
                // restoring the card number.
                if (inquiryResponse.GiftCardInfo.Balance < additionalAmount)
                {
                    paymentToAdjust.CardDetails.CardNumber = tempCardNumber;
                    return new GiftCardTransactionResponse { Succeeded = false, ResponseText = "Insufficient balance." };
                }
            }

            // The void uses a freshly generated transaction number. If it fails, the original
            // payment stays in force and the void's response is returned.
            var voidResponse = await VoidPaymentImplAsync(configuration, userId, deviceId, paymentToAdjust, _transactionManager.GenerateTransactionNumber()).ConfigureAwait(false);
            if (!voidResponse.Succeeded)
            {
                paymentToAdjust.CardDetails.CardNumber = tempCardNumber;
                return voidResponse;
            }

            // The new total is redeemed through the controller resolved from the request.
            var response = RedeemImpl(controller, giftCard, request);
            if (response.Succeeded)
            {
                paymentToAdjust.CardDetails.CardNumber = tempCardNumber;
                // The request supplies the amount that TransferResponseCodesToPayment splits,
                // while the original payment object receives the result.
                TransferResponseCodesToPayment(paymentToAdjust, request, response);
                return response;
            }
            
            Log.ErrorFormat("Unable to redeem new amount. ResponseCode = {0}, ResponseText = {1}", response.ResponseCode, response.ResponseText);
            
            // Re-redeems the original payment's amounts to restore them after the void. The
            // response of that attempt is written onto the payment, but the caller still gets the
            // failed response of the new amount.
            var reverseAdjustedRedeem = RedeemImpl(controller, giftCard, paymentToAdjust);
            paymentToAdjust.CardDetails.CardNumber = tempCardNumber;
            TransferResponseCodesToPayment(paymentToAdjust, paymentToAdjust, reverseAdjustedRedeem);
            return response;
        }

        /// <summary>
        /// Copies the codes onto the payment and splits the approved amount. With a request amount
        /// of 25 and 28 approved, the amount is 25 and the tip 3. With 20 approved, the amount is
        /// 20 and the tip 0.
        /// </summary>
        private void TransferResponseCodesToPayment(Payment payment, Payment request, GiftCardTransactionResponse response)
        {
            Log.DebugFormat("Calling TransferResponseCodesToPayment: payment={0}, request={1}, response={2}", ForLog(payment), ForLog(request), ForLog(response));

            payment.ReferenceCode = response.ReferenceCode;
            payment.ApprovalCode = response.AuthorizationCode;

            if (response.ApprovedAmount >= request.Amount)
            {
                payment.Amount = request.Amount;
                payment.TipAmount = response.ApprovedAmount - request.Amount;
            }
            else 
            {
                payment.Amount = response.ApprovedAmount;
                payment.TipAmount = decimal.Zero;
            }

            payment.PaymentStatus = response.Succeeded ? AuthorizationStatus.Accepted : AuthorizationStatus.Rejected;
            
            // The response is tied to the adjusted payment. In both branches ApprovedAmount is
            // recomputed to the same value the processor approved.
            response.AdjustedPaymentId = payment.PaymentId;
            response.ApprovedAmount = payment.Amount + payment.TipAmount;
            response.Tip = payment.TipAmount;

            // Requires CardDetails on the payment and GiftCardInfo on the response.
            payment.CardDetails.Balance = response.GiftCardInfo.Balance;
        }

        /// <summary>
        /// Throws InvalidOperationException for any payment type other than GiftCard.
        /// </summary>
        private void ValidatePaymentIsGiftCard(Payment payment)
        {
            Log.DebugFormat("Calling ValidatePaymentIsGiftCard: payment={0}", ForLog(payment));

            if (payment.PaymentType != PaymentType.GiftCard)
            {
                throw new InvalidOperationException("Payment must be a gift card payment.");
            }
        }

        /// <summary>
        /// Finds the parent among the check's applied payments. A null list or no match gives
        /// "Invalid payment". SingleOrDefault also throws InvalidOperationException if two payments
        /// share the id.
        /// </summary>
        private Payment GetParentGiftCardPaymentFromCheck(Check check, Payment request)
        {
            Log.DebugFormat("Calling GetParentGiftCardPaymentFromCheck: check={0}, request={1}", ForLog(check), ForLog(request));

            if (request.ParentPaymentId == null)
            {
                throw new InvalidOperationException("Must provide payment to adjust.");
            }

            var paymentToAdjust = check.AppliedPayments?.SingleOrDefault(p => p.PaymentId == request.ParentPaymentId.Value);
            if (paymentToAdjust == null)
            {
                throw new InvalidOperationException("Invalid payment.");
            }

            ValidatePaymentIsGiftCard(paymentToAdjust);

            return paymentToAdjust;
        }

        /// <summary>
        /// All gift card events go to the GiftCardTransaction topic.
        /// </summary>
        private void PublishGiftCardTransactionEvent(RenrotecMessage gm)
        {
            Log.DebugFormat("Calling PublishGiftCardTransactionEvent: check={0}", ForLog(gm));
            PublishMessage(RenrotecTopic.GiftCardTransaction, gm);
        }

        /// <summary>
        /// The publish itself is delegated to the static PaymentMessaging helper.
        /// </summary>
        private void PublishMessage(RenrotecTopic topic, RenrotecMessage message)
        {
            Log.DebugFormat("Calling PublishMessage: topic={0}, message={1}", ForLog(topic), ForLog(message));
            PaymentMessaging.PublishMessage(topic, message);
        }

        /// <summary>
        /// Always returns a clone. Only ManualSwiped and ManualReaderSwiped cards without a number
        /// get their number and track data from the device's external reader. All other cards are
        /// returned as they were sent.
        /// </summary>
        private async Task<GiftCard> GetGiftCardReadyToSendToProcessorAsync(OrderEntryConfiguration configuration, Guid deviceId, GiftCard giftCard)
        {
            Log.DebugFormat("Calling GetGiftCardReadyToSendToProcessorAsync: deviceId={0}, giftCard={1}", deviceId, ForLog(giftCard));
            
            giftCard = giftCard.Clone();

             switch (giftCard.EnteredHow)
            {
                case EntryType.ManualSwiped:
                case EntryType.ManualReaderSwiped:
                    if (giftCard.CardNumber == null)
                    {
                        // Throws if the device is not in the configuration or has no external
                        // reader.
                        var device = GetDeviceOrThrow(configuration, deviceId);
                        var info = await GetCardNumberFromExternalReaderAsync(configuration, device).ConfigureAwait(false);
                        giftCard.CardNumber = info.CardNumber;
                        giftCard.Track2Data = info.Track2Data;
                    }
                    break;
            }

            return giftCard;
        }

        /// <summary>
        /// Resolves the device from the configuration and asks its reader for a phone number. The
        /// card is used only for logging.
        /// </summary>
        private async Task<String> GetPhoneNumberReadyToSendToProcessorAsync(OrderEntryConfiguration configuration, Guid deviceId, GiftCard giftCard)
        {
            Log.DebugFormat("Calling GetPhoneNumberReadyToSendToProcessorAsync: deviceId={0}, giftCard={1}", deviceId, ForLog(giftCard));
            
            var device = GetDeviceOrThrow(configuration, deviceId);
            return await GetPhoneNumberFromExternalReaderAsync(configuration, device).ConfigureAwait(false);
        }

        /// <summary>
        /// Asks the device's reader for a tip. The result is -1 when the reader does not take tips
        /// on the device.
        /// </summary>
        private async Task<decimal> GetTipReadyToSendToProcessorAsync(OrderEntryConfiguration configuration, Guid deviceId, GiftCard giftCard, Payment payment)
        {
            Log.DebugFormat("Calling GetTipReadyToSendToProcessorAsync: deviceId={0}, giftCard={1}", deviceId, ForLog(giftCard));

            var device = GetDeviceOrThrow(configuration, deviceId);
            return await GetTipFromExternalReaderAsync(configuration, device, payment).ConfigureAwait(false);
        }

        /// <summary>
        /// Builds the GiftCard sent to the processor from payment.CardDetails. For reader entries
        /// it also writes the number, track data and any device tip back onto the payment, so later
        /// calls for the same payment find the number already there.
        /// </summary>
        private async Task<GiftCard> ToGiftCardAsync(OrderEntryConfiguration configuration, Payment payment)
        {
            Log.DebugFormat("Calling ToGiftCardAsync: payment={0}", ForLog(payment));
            var paymentCard = payment.CardDetails;
            // Any other card type throws NotSupportedException before any reader is contacted.
            if (paymentCard.PayCardType != CardType.GiftCard)
            {
                throw new NotSupportedException("PayCardType should be CardType.GiftCard");
            }

            var card = new GiftCard { EnteredHow = paymentCard.EnteredHow };
            switch (paymentCard.EnteredHow)
            {
                case EntryType.ManualReaderSwiped:
                case EntryType.ManualSwiped:
                    // The reader is asked for the tip first and the card number second, and this
                    // order decides the order of the prompts on the device.
                    if (paymentCard.CardNumber == null)
                    {
                        var device = GetDeviceOrThrow(configuration, payment.DeviceId);
                        var giftCardTip = await GetTipFromExternalReaderAsync(configuration, device, payment).ConfigureAwait(false);
                        var info = await GetCardNumberFromExternalReaderAsync(configuration, device).ConfigureAwait(false);
                        card.CardNumber = info.CardNumber;
                        card.Track2Data = info.Track2Data;
                        // The swipe info is copied, so clearing it on the payment later does not
                        // affect this card.
                        card.CardSwipeInfo = paymentCard.CardSwipeInfo?.Copy();

                        paymentCard.CardNumber = card.CardNumber;
                        paymentCard.Track2Data = card.Track2Data;
                        // -1 means the reader takes no tips, so the payment's own tip is kept. A
                        // tip of 0 or more replaces it.
                        if (giftCardTip >= decimal.Zero)
                        {
                            payment.TipAmount = giftCardTip;
                        }
                    }
                    else
                    {
                        card.CardNumber = paymentCard.CardNumber;
                        card.Track2Data = paymentCard.Track2Data;
                    }
                    break;

                // Swiped and Chip entries copy the number, track data and a copy of the swipe info
                // as given. Manual entries carry no swipe info.
                case EntryType.Swiped:
                    card.CardNumber = paymentCard.CardNumber;
                    card.Track2Data = paymentCard.Track2Data;
                    card.CardSwipeInfo = paymentCard.CardSwipeInfo?.Copy();
                    break;

                case EntryType.Chip:
                    card.CardNumber = paymentCard.CardNumber;
                    card.Track2Data = paymentCard.Track2Data;
                    card.CardSwipeInfo = paymentCard.CardSwipeInfo?.Copy();
                    break;

                case EntryType.Manual:
                    card.CardNumber = paymentCard.CardNumber;
                    card.Track2Data = paymentCard.Track2Data;
                    break;

                default:
                    // Any other entry type throws, with the card details' string form as the
                    // message.
                    throw new NotSupportedException(paymentCard.ToString());
            }

            //Logically Clean up Gift Card Number
            if ((payment.GiftCardNumber ?? "") == "")
            {
                // Fills GiftCardNumber only when it is null or empty, using the trimmed card
                // number. An existing value is never overwritten.
                payment.GiftCardNumber = payment.CardDetails?.CardNumber?.Trim();
            }

            Log.DebugFormat("Calling ToGiftCardAsync Completed: payment={0}", ForLog(payment));
            
            return card;
        }

        private async Task<GiftCardData> GetCardNumberFromExternalReaderAsync(OrderEntryConfiguration configuration, Device device)
        {
            // Both this method and the phone and tip readers below resolve the reader again on
            // each call.
            return await GetExternalCardReaderForTerminalOrThrow(configuration, device).GetGiftCardNumberAsync().ConfigureAwait(false);
        }

        private async Task<String> GetPhoneNumberFromExternalReaderAsync(OrderEntryConfiguration configuration, Device device)
        {
            return await GetExternalCardReaderForTerminalOrThrow(configuration, device).GetPhoneNumberAsync().ConfigureAwait(false);
        }

        private async Task<decimal> GetTipFromExternalReaderAsync(OrderEntryConfiguration configuration, Device device, Payment payment)
        {
            var reader = GetExternalCardReaderForTerminalOrThrow(configuration, device);
            // The tip is requested only when the reader is set up for gift card tips on the
            // device.
            if (reader.GCTipOnDevice)
            {
                return await reader.GetTipAsync(payment).ConfigureAwait(false);
            }
            else
            {
                // -1 is the marker ToGiftCardAsync checks for, since a real tip is never negative.
                return decimal.MinusOne;
            }
        }

        private IExternalCardReader GetExternalCardSwipeAndUnwrap(Guid deviceId)
        {
            Log.DebugFormat("Calling GetExternalCardSwipeAndUnwrap: deviceId={0}", deviceId);
            
            var maybeCardReader = _giftCardControllerFactory.GetExternalCardSwipe(deviceId);
            // Throws InvalidOperationException when the factory has no external card swipe for the
            // device.
            return maybeCardReader.Unwrap(() => { throw new InvalidOperationException("External card swipe is not configured."); });
        }

        private Device GetDeviceOrThrow(OrderEntryConfiguration configuration, Guid deviceId)
        {
            Log.DebugFormat("Calling GetDeviceOrThrow: deviceId={0}", deviceId);

            Device device;
            // A device missing from the hardware configuration produces the same "no external card
            // reader" exception as a device without a reader.
            if (configuration.Hardware.Devices.TryGetValue(deviceId, out device))
            {
                return device;
            }

            throw GetNoTerminalConfiguredException();
        }

        private IExternalCardReader GetExternalCardReaderForTerminalOrThrow(OrderEntryConfiguration configuration, Device device)
        {
            // Builds a new CardReaderFactory from the configuration each time, and throws when the
            // device has no reader.
            return new CardReaderFactory(configuration).GetCardReaderForDevice(device).Unwrap(() => { throw GetNoTerminalConfiguredException(); });
        }

        private IGiftCardController GetGiftCardControllerForDeviceOrThrow(Guid deviceId, GiftCard giftCard)
        {
            Log.DebugFormat("Calling GetGiftCardControllerForDeviceOrThrow: deviceId={0}, giftCard={1}", deviceId, ForLog(giftCard));
            
            // The lookup key is the card number, or the swipe's masked PAN when the number is
            // null. The factory's error text becomes the exception message.
            var result = _giftCardControllerFactory.GetControllerForBinRange(deviceId, giftCard.CardNumber ?? giftCard.CardSwipeInfo?.MaskedPAN);
            return result.Unwrap((err) => { throw new InvalidOperationException(err); });
        }

        private IGiftCardController GetGiftCardControllerForPaymentOrThrow(Payment payment)
        {
            Log.DebugFormat("Calling GetGiftCardControllerForPaymentOrThrow: payment={0}", ForLog(payment));

            // Throws when the factory has no controller for the payment.
            return _giftCardControllerFactory.GetControllerForPayment(payment).Unwrap(() => { throw GetGiftCardProcessingNotConfiguredException(); });
        }

        /// <summary>
        /// These helpers return the exception and leave throwing to the caller, so a lambda can
        /// throw the same instance.
        /// </summary>
        private Exception GetNoTerminalConfiguredException()
        {
            return new InvalidOperationException("This device does not have an external card reader.");
        }

        private Exception GetGiftCardProcessingNotConfiguredException()
        {
            return new InvalidOperationException("Gift card processing is not configured.");
        }

        /// <summary>
        /// Returns an empty string for null. Otherwise the object is serialized with XmlSerializer
        /// using its runtime type, so a derived payment is written with all of its own fields.
        /// </summary>
        public static string Serialize(object dataToSerialize)
        {
            string xmlString = "";
            if (dataToSerialize != null)
            {
                using(StringWriter textWriter = new StringWriter())
                {
                    XmlSerializer xmlSerializer = new XmlSerializer(dataToSerialize.GetType());
                    xmlSerializer.Serialize(textWriter, dataToSerialize);
                    xmlString = textWriter.ToString();
                }
            };

            return xmlString;
        }

        /// <summary>
        /// Produces the text for log lines. An empty result is returned directly, since LoadXml
        /// would fail on an empty string.
        /// </summary>
        private static string ForLog(object dataToSerialize)
        {
            string xmlString = Serialize(dataToSerialize);
            if (xmlString.Length == 0)
            {
                return xmlString;
            }

            var document = new XmlDocument();
            document.LoadXml(xmlString);
            // Track2Data and CardSwipeInfo elements at any depth are emptied of children, text and
            // attributes. The elements themselves stay in the output.
            foreach (XmlNode node in document.SelectNodes("//*[local-name()='Track2Data' or local-name()='CardSwipeInfo']"))
            {
                node.RemoveAll();
            }
            foreach (XmlNode node in document.SelectNodes("//*[local-name()='CardNumber' or local-name()='GiftCardNumber']"))
            {
                // A number such as "6012345678901234=2512" is logged as "************1234".
                node.InnerText = MaskCardNumber(node.InnerText);
            }

            return document.OuterXml;
        }

        /// <summary>
        /// Keeps only the text before the first '=' and trims it. Null and empty input are returned
        /// unchanged. "1234" becomes "****", and "98765" becomes "*8765".
        /// </summary>
        private static string MaskCardNumber(string cardNumber)
        {
            if (string.IsNullOrEmpty(cardNumber))
            {
                return cardNumber;
            }

            var number = cardNumber.Split('=')[0].Trim();
            return number.Length <= 4 ? new string('*', number.Length) : new string('*', number.Length - 4) + number.Substring(number.Length - 4);
        }

        /// <summary>
        /// All log lines from this class go to the logger named "Giftcard".
        /// </summary>
        private static readonly ILog Log = LogManager.GetLogger("Giftcard");

        /// <summary>
        /// The cashout limit checked by CashoutAsync, in the currency's main unit.
        /// </summary>
        private static readonly decimal MAX_CASHOUT_AMOUNT = new decimal(10);
    }
}
