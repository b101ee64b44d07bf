/*
 * Post-processes credit card gateway responses: it normalizes the card brand, adjusts payment
 * amounts for partial or excess approvals, and updates the user session and check for
 * pre-authorizations and captures. It then publishes a TPS100 message holding a session snapshot
 * and stores the payment back in the session. All of this runs under one static lock, so
 * concurrent results are handled one at a time. A prepaid card used for pre-authorization is
 * marked failed, and after publication a cancel request is queued on the thread pool.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.ServiceModel;
using System.Threading;
using Renrotec.Common.Exceptions;
using Renrotec.Common.Exceptions.Resources;
using Renrotec.Common.Messages;
using Renrotec.Common.Session;
using Renrotec.Common.Topic;
using Renrotec.DAL.DTO.Payments;
using Renrotec.PaymentManagement.Enum;
using Renrotec.PaymentManagement.Objects;
using Renrotec.SessionManagement;

namespace Renrotec.PaymentManagement
{
    public static class PaymentPostProcessing
    {
        /// <summary>
        /// Logger for this class; unknown card brand details go to the separate logger declared
        /// below.
        /// </summary>
        private static readonly log4net.ILog Log = log4net.LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
        /// <summary>
        /// Canonical brand spellings; IsValidCardType accepts only these four exact, case-sensitive
        /// strings, and the brand repair maps looser spellings onto them.
        /// </summary>
        private const string CardMasterCard = "MasterCard";
        private const string CardVisa = "Visa";
        private const string CardDiscover = "Discover";
        private const string CardAmex = "Amex";

        /// <summary>
        /// Shared by every call to ProcessCreditCardPaymentResult, so session, check and payment
        /// changes from different responses never interleave.
        /// </summary>
        private static readonly object LockObject = new object();

        /// <summary>
        /// Named logger that collects diagnostics for responses whose card brand is not one of the
        /// four canonical values.
        /// </summary>
        private static readonly log4net.ILog cardLog = log4net.LogManager.GetLogger("UnknownCardBrand");

        private static bool IsValidCardType(string cardType)
        {
            return cardType == CardVisa || cardType == CardMasterCard || cardType == CardAmex || cardType == CardDiscover;
        }

        /// <summary>
        /// Expects a CreditCardPaymentResponse carrying PaymentInfo and throws otherwise; any
        /// exception is logged and rethrown to the caller. isOfflineRecovery skips publishing and
        /// the session update, while the amount changes and a prepaid cancel still happen.
        /// </summary>
        public static void ProcessCreditCardPaymentResult(CreditCardResponse result, ISessionManager sessionManager, ICreditCardManager creditCardManager, bool isPreAuthorization = false, bool isOfflineRecovery = false)
        {
            lock (LockObject)
            {
                try
                {
                    // response and result are the same object, so later reads through
                    // result.PaymentInfo see the same Payment that is edited through payment.
                    var response = result as CreditCardPaymentResponse;
                    if (response == null)
                    {
                        Log.Error("Not able to cast response result to CreditCardPaymentResponse");
                        throw new Exception("Processing the payment result failed, not able to cast response result to CreditCardPaymentResponse");
                    }

                    if (response.PaymentInfo == null)
                    {
                        Log.Error("the PaymentInfo was null; from ProcessCreditPaymentResult");
                        throw new Exception("Processing the payment result failed, the PaymentInfo was null; from ProcessCreditPaymentResult");
                    }

                    var payment = response.PaymentInfo;

                    // Brand repair has its own try, so a failure here is only logged and the
                    // amounts are still processed.
                    try
                    {
                        if (payment.CardDetails != null)
                        {
                            // A null brand is compared as empty, so it counts as unknown and
                            // reaches the default branch below unchanged.
                            if (!IsValidCardType(payment.CardDetails.CardBrand ?? string.Empty))
                            {
                                cardLog.DebugFormat(">> Unknown Card Brand: {0}", payment.CardDetails.CardBrand);
                                cardLog.DebugFormat("SessionId: {0}, CheckId: {1}, CheckNumber: {2} PaymentNumber {3}", payment.SessionId, result.PaymentInfo.CheckId, result.PaymentInfo.CheckNumber, result.PaymentInfo.PaymentNumber);
                                cardLog.DebugFormat("Gateway: {0}, TransactionType: {1}, PaycardType: {2}", creditCardManager.Gateway, result.Type, result.PaymentInfo.PaymentType);
                                cardLog.DebugFormat("CardNumber: {0}, EnteredHow: {1}, EntryMethod: {2}", payment.CardNumberDisplay, payment.CardDetails.EnteredHow, payment.CardDetails.EntryMethod);
                                cardLog.DebugFormat("<<");

                                cardLog.DebugFormat("Attempting to fix Card Brand for PaymentNumber: {0}", payment.PaymentNumber);

                                // Matching is done on the trimmed, lower-cased value; for example
                                // " MASTER CARD " becomes "master card" and is rewritten to
                                // "MasterCard".
                                switch ((payment.CardDetails.CardBrand ?? string.Empty).Trim().ToLower())
                                {
                                    case "master card":
                                    case "mastercard":
                                        payment.CardDetails.CardBrand = CardMasterCard;
                                        cardLog.DebugFormat("Card Brand was set to: {0}", payment.CardDetails.CardBrand);
                                        break;
                                    case "visa":
                                        payment.CardDetails.CardBrand = CardVisa;
                                        cardLog.DebugFormat("Card Brand was set to: {0}", payment.CardDetails.CardBrand);
                                        break;
                                    case "discover":
                                        payment.CardDetails.CardBrand = CardDiscover;
                                        cardLog.DebugFormat("Card Brand was set to: {0}", payment.CardDetails.CardBrand);
                                        break;
                                    case "amex":
                                        payment.CardDetails.CardBrand = CardAmex;
                                        cardLog.DebugFormat("Card Brand was set to: {0}", payment.CardDetails.CardBrand);
                                        break;

                                    default:
                                        cardLog.DebugFormat("Card Brand could not be fixed and remains {0}", payment.CardDetails.CardBrand);
                                        break;
                                }
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        Log.Error(ex);
                    }

                    //Mapping the Credit Card Manager return for authorization message to the payment transaction message in order to
                    //add this information to the Transaction as well as to RENROTEC
                    payment.AuthorizationMessage = response.Message;

                    // Swipe data is removed before the payment is published and written to the
                    // session, so neither copy carries it.
                    if (payment.CardDetails != null && payment.CardDetails.CardSwipeInfo != null)
                    {
                        payment.CardDetails.CardSwipeInfo = null;
                    }

                    switch (response.Type)
                    {
                        case CreditCardTransactionType.Sale:
                            // Only approved sales are adjusted; other statuses pass through with
                            // their amounts unchanged.
                            if (result.PaymentInfo.PaymentStatus == AuthorizationStatus.Approved)
                            {
                                result.PaymentInfo.PreviousTransactionStatus = TransactionState.Opened;
                                // Requested total is base amount plus tip, compared with the
                                // approved amount to detect partial or excess approval.
                                var paymentAmount = payment.Amount + payment.TipAmount;
                                if (paymentAmount > result.ApprovedAmount)
                                {
                                    Log.DebugFormat("Authorizatoin was partially approved, requested amount={0} approved amount={1}", paymentAmount, result.ApprovedAmount);
                                    // Example: Amount 50 and tip 10 with 8 approved gives tip 8
                                    // and amount 0; with 40 approved the tip stays 10 and the
                                    // amount becomes 30.
                                    if (payment.TipAmount > result.ApprovedAmount)
                                    {
                                        Log.DebugFormat("tip amount will be set to={0} amount will be set to=0", result.ApprovedAmount);
                                        payment.TipAmount = result.ApprovedAmount;
                                        payment.Amount = 0;
                                    }
                                    else
                                    {
                                        Log.DebugFormat("due to partial approval payment amount will be set to={0}", result.ApprovedAmount - payment.TipAmount);
                                        payment.Amount = result.ApprovedAmount - payment.TipAmount;
                                    }
                                }
                                
                                else if (paymentAmount < result.ApprovedAmount)
                                {
                                    Log.DebugFormat("amount approved was higher than expected, we will apply the overrage to the tip old tip {0} new tip {1}", payment.TipAmount, result.ApprovedAmount - payment.Amount);
                                    payment.TipAmount = result.ApprovedAmount - payment.Amount;
                                }
                            }
                            break;
                        case CreditCardTransactionType.Authorization:
                            // Only credit authorizations are adjusted; other payment types leave
                            // the amounts and the session flag untouched.
                            if (response.PaymentInfo.PaymentType == PaymentType.Credit)
                            {
                                // Folds the tip into the approved and requested totals; the
                                // partial-approval check below reads the approved total after this
                                // addition.
                                response.ApprovedAmount = result.ApprovedAmount + payment.TipAmount;
                                response.RequestedAmount = result.RequestedAmount + payment.TipAmount;

                                if (isPreAuthorization)
                                {
                                    // Prepaid cards are refused for pre-authorization by turning
                                    // the response into a failure; the already approved hold is
                                    // cancelled near the end of this method.
                                    if (response.IsPrepaidCreditCard)
                                    {

                                        Log.Info("Prepaid Credit Card for Pre-Authorization:  Not allowed for Pre-authorization.");
                                        response.PaymentInfo.PaymentStatus = AuthorizationStatus.Failed;
                                        response.PaymentInfo.AuthorizationMessage = "Prepaid card is not accepted for pre-authorization.";
                                        response.StatusMsg = "Prepaid card is not accepted for pre-authorization.";
                                        response.Message = response.StatusMsg;
                                        response.Succeeded = false;
                                    }

                                    // Runs after any prepaid rejection, so the session flag is
                                    // false whenever the status was just set to Failed.
                                    UpdateSessionPreAuthorizedFlag(response, sessionManager);
                                }

                                // A zero approved amount leaves the payment untouched; otherwise
                                // the amount is capped, e.g. Amount 50 against 45 approved becomes
                                // 45.
                                if (result.ApprovedAmount != 0 && payment.Amount > result.ApprovedAmount)
                                {
                                    Log.DebugFormat("Authorizatoin was partially approved, requested amount={0} approved amount={1} requested amount will be set to approved amount", payment.Amount, result.ApprovedAmount);
                                    payment.Amount = result.ApprovedAmount;
                                }
                            }
                            break;
                        case CreditCardTransactionType.Capture:
                            // Captures move the matching pre-authorization onto its check or mark
                            // it authorized; a missing check or parent id throws out of this
                            // method.
                            UpdateAuthorizationOrPreAuthorization(response, sessionManager);
                            break;
                        case CreditCardTransactionType.SaleRefund:
                            break;
                        case CreditCardTransactionType.OriginalCreditRefund:
                            break;
                        case CreditCardTransactionType.Verification:
                            break;
                        case CreditCardTransactionType.Void:
                            break;
                        case CreditCardTransactionType.VoidAuthorization:
                            break;
                        case CreditCardTransactionType.GetVasMerchandiseAmount:
                            break;
                        case CreditCardTransactionType.AppPrimePayment:
                            break;
                    }

                    // The message is published before the session copy of the payment is replaced.
                    if (!isOfflineRecovery)
                    {
                        //Publish event with payment information
                        PublishCreditCardResponseEvent(response, sessionManager);
                        sessionManager.UpdateSessionPayment(payment.SessionId, payment.DeviceId, payment);
                    }

                    // Cancels the hold left by a prepaid card after the failure has been
                    // published; the cancel is queued and does not block this method.
                    if (response.Type == CreditCardTransactionType.Authorization && isPreAuthorization && response.IsPrepaidCreditCard && payment.PaymentType == PaymentType.Credit)
                    {
                        SendCancelAuthorizationRequest(payment, creditCardManager);
                    }
                }
                catch (Exception ex)
                {
                    Log.ErrorFormat("ProcessCreditCardPaymentResult, Exception Error = {0}", ex);
                    throw;
                }
            }
        }

        /// <summary>
        /// Sets the session's pre-authorized flag to true only for an approved status; a session
        /// that is not found is skipped without error.
        /// </summary>
        private static void UpdateSessionPreAuthorizedFlag(CreditCardResponse response, ISessionManager sessionManager)
        {
            UserSession userSession = sessionManager.GetUserSession(response.PaymentInfo.SessionId);
            if (userSession != null)
            {
                userSession.PaymentCardPreAuthorized = response.PaymentInfo.PaymentStatus == AuthorizationStatus.Approved;
            }
        }

        /// <summary>
        /// Unsuccessful responses change nothing. A pre-authorization still held on the session is
        /// attached to the check and removed from the session. Otherwise the parent payment is
        /// looked up on the check itself and, when approved, its status becomes Authorized with the
        /// old status kept as the previous one.
        /// </summary>
        private static void UpdateAuthorizationOrPreAuthorization(CreditCardResponse response, ISessionManager sessionManager)
        {
            if (response.Succeeded)
            {
                UserSession userSession = sessionManager.GetUserSession(response.PaymentInfo.SessionId);
                if (userSession != null)
                {
                    var check = userSession.GetCheckById(response.PaymentInfo.CheckId);
                    if (check == null)
                    {
                        Log.ErrorFormat("Payment capture is referencing a non existing check={0}", response.PaymentInfo.CheckId);
                        // Thrown as a typed service fault so the caller can report a missing
                        // check.
                        throw new FaultException<RenrotecInvalidCheckException>(new RenrotecInvalidCheckException(string.Format(CommonResource.check_not_found, response.PaymentInfo.CheckId)), CommonResource.faultreason_InvalidCheck);
                    }

                    if (!response.PaymentInfo.ParentPaymentId.HasValue)
                    {
                        throw new Exception("UpdateAuthorization failed, ParentPaymentId is null");
                    }
                    
                    var authorization = userSession.GetApprovedPreAuthorization(response.PaymentInfo.ParentPaymentId.Value, false);
                    if (authorization != null)
                    {
                        authorization.CheckId = check.CheckId;
                        // The Contains guard keeps a repeated capture from adding the same
                        // authorization twice.
                        if (!check.AppliedPayments.Contains(authorization))
                        {
                            check.AppliedPayments.Add(authorization);
                        }
                        userSession.RemoveApprovedAuthorization(authorization);
                        userSession.PaymentCardPreAuthorized = response.PaymentInfo.PaymentStatus == AuthorizationStatus.Approved;
                    }
                    else
                    {
                        //Pre-Authorizaiton Capture
                        authorization = check.GetPaymentById(response.PaymentInfo.ParentPaymentId.Value);
                        if (authorization != null)
                        {
                            authorization.CheckId = check.CheckId;

                            //Capture was successful
                            if (response.PaymentInfo.PaymentStatus == AuthorizationStatus.Approved)
                            {
                                // Keeps the prior status before overwriting it, so both states
                                // remain available on the payment.
                                authorization.PreviousTransactionStatus = authorization.TransactionStatus;
                                authorization.TransactionStatus = TransactionState.Authorized;
                            }
                        }
                        else
                        {
                            Log.Error("Payment capture is referencing a non existing authorization or pre-authorization.");
                        }
                    }
                }
            }
        }
        

        /// <summary>
        /// Builds a new payment whose parent is the original authorization, copying its reference
        /// code, ids and amounts, and queues the cancel on a thread-pool thread. Errors while
        /// queueing are only logged.
        /// </summary>
        private static void SendCancelAuthorizationRequest(Payment authorization, ICreditCardManager creditCardManager)
        {
            var payment = new Payment
            {
                //PaymentId needs to be a new Guid for cancel authorization to work
                PaymentId = Guid.NewGuid(),
                ParentPaymentId = authorization.PaymentId,
                ReferenceCode = authorization.ReferenceCode,
                CheckId = authorization.CheckId,
                SessionId = authorization.SessionId,
                Amount = authorization.Amount,
                TipAmount = authorization.TipAmount,
                DeviceId = authorization.DeviceId
            };

            try
            {
                // Packs the payment and its manager into one object, since QueueUserWorkItem
                // passes a single state argument to the callback.
                var parameters = new Dictionary<Payment, ICreditCardManager>
                {
                    {payment, creditCardManager}
                };
                ThreadPool.QueueUserWorkItem(SendCancelPreAuthorizationCommand, parameters);
            }
            catch (Exception ex)
            {
                Log.Error(ex);
            }
        }

        /// <summary>
        /// Thread-pool callback: unpacks the single payment/manager pair and starts the cancel. Any
        /// exception, including a null state, is logged and not rethrown, because no caller is
        /// waiting on this thread.
        /// </summary>
        private static void SendCancelPreAuthorizationCommand(object param)
        {
            try
            {
                if (param == null)
                {
                    throw new ArgumentNullException();
                }

                var parameters = (Dictionary<Payment, ICreditCardManager>)param;
                if (parameters.Any())
                {
                    // Uses only the first entry; SendCancelAuthorizationRequest always builds a
                    // dictionary with exactly one pair.
                    parameters.Values.First().CancelPreAuthorizationAsync(parameters.Keys.First());
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex);
            }
        }

        /// <summary>
        /// Returns without publishing when CreateMessage has no message for the transaction type.
        /// </summary>
        public static void PublishCreditCardResponseEvent(CreditCardResponse response, ISessionManager sessionManager)
        {
            RenrotecMessage renrotecMessage = CreateMessage(response);

            if (renrotecMessage == null)
            {
                return;
            }

            UpdateMessageUserSessionData(response.PaymentInfo.SessionId, sessionManager, renrotecMessage);

            //Publishes the message to the TPS100 topic
            PaymentMessaging.PublishMessage(RenrotecTopic.TPS100, renrotecMessage);
        }

        /// <summary>
        /// Same as PublishCreditCardResponseEvent, but stamps the given location id on the message
        /// before session data is attached.
        /// </summary>
        public static void PublishCreditCardLocationResponseEvent(CreditCardResponse response, ISessionManager sessionManager, Guid locationId)
        {
            RenrotecMessage renrotecMessage = CreateMessage(response);

            if (renrotecMessage == null)
            {
                return;
            }

            renrotecMessage.LocationId = locationId;

            UpdateMessageUserSessionData(response.PaymentInfo.SessionId, sessionManager, renrotecMessage);

            //Publishes the message to the TPS100 topic
            PaymentMessaging.PublishMessage(RenrotecTopic.TPS100, renrotecMessage);
        }

        /// <summary>
        /// Attaches a clone of the session rather than the live object; when no session is found
        /// the message is published without session data.
        /// </summary>
        private static void UpdateMessageUserSessionData(Guid sessionId, ISessionManager sessionManager, RenrotecMessage renrotecMessage)
        {
            UserSession userSession = sessionManager.GetUserSession(sessionId);
            if (userSession != null)
            {
                renrotecMessage.UserSessionData = (UserSession)userSession.Clone();
            }
        }

        /// <summary>
        /// Chooses the message factory by transaction type, and several types share one message
        /// kind. Any type not listed returns null, which the publish methods treat as nothing to
        /// send.
        /// </summary>
        private static RenrotecMessage CreateMessage(CreditCardResponse response)
        {
            RenrotecMessage renrotecMessage = null;

            switch (response.Type)
            {
                case CreditCardTransactionType.Authorization:
                {
                    renrotecMessage = PaymentMessaging.CreateCreditCardAuthorizationResponseMessage(response);
                    break;
                }
                case CreditCardTransactionType.Capture:
                {
                    renrotecMessage = PaymentMessaging.CreateCreditCardCaptureSaleResponseMessage(response);
                    break;
                }
                case CreditCardTransactionType.Sale:
                case CreditCardTransactionType.AppPrimePayment:
                {
                    renrotecMessage = PaymentMessaging.CreateCreditCardSaleResponseMessage(response);
                    break;
                }
                case CreditCardTransactionType.SaleRefund:
                case CreditCardTransactionType.OriginalCreditRefund:
                {
                    renrotecMessage = PaymentMessaging.CreateCreditCardRefundResponseMessage(response);
                    break;
                }
                // Verification and merchandise-amount lookups are reported with the same message
                // as a payment void.
                case CreditCardTransactionType.Verification:
                case CreditCardTransactionType.Void:
                case CreditCardTransactionType.GetVasMerchandiseAmount:
                {
                    renrotecMessage = PaymentMessaging.CreateCreditCardVoidPaymentResponseMessage(response);
                    break;
                }
                case CreditCardTransactionType.VoidAuthorization:
                {
                    renrotecMessage = PaymentMessaging.CreateCreditCardVoidAuthorizationResponseMessage(response);
                    break;
                }
            }
            return renrotecMessage;
        }
    }
}
