/*
 * Supplies the payment service with validation guards, result-copying and logging helpers, and two
 * public operations: attaching an online payment to a session check, and changing the tip on an
 * authorized payment. Validation failures are raised as WCF FaultException instances that carry
 * resource-based messages, so callers get typed faults rather than return codes. The
 * TransferResult overloads copy a payment and a vault, gift card, credit card, refund or alternate
 * result into an ApplyPaymentResponse or AuthorizePaymentResponse. Session and cached data are
 * read through the shared session manager and cache manager. Several helpers change the passed
 * Payment in place before or while its values are copied out.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;
using System.Threading.Tasks;
using AutoMapper;
using Renrotec.Common.Exceptions;
using Renrotec.Common.Exceptions.Resources;
using Renrotec.Common.Session;
using Renrotec.Common.Utils;
using Renrotec.DAL;
using Renrotec.DAL.DTO.Configuration;
using Renrotec.DAL.DTO.Customer;
using Renrotec.DAL.DTO.DataCards;
using Renrotec.DAL.DTO.DataCards.GiftCards;
using Renrotec.DAL.DTO.Payments;
using Renrotec.DAL.Mapper.Configuration;
using Renrotec.DAL.Mapper.Payment;
using Renrotec.MemberManagement;
using Renrotec.PaymentManagement;
using Renrotec.PaymentManagement.Objects;
using Renrotec.PaymentProcessor;
using Renrotec.SessionManagement;
using Renrotec.WebServices.Data;
using Renrotec.WebServices.Performance;
using Renrotec.WebServices.WCF;
using Metrics;
using CyvoFen.OrderEntry.CalculationEngine;
using CheckTransactionType = Renrotec.DAL.DTO.CheckTransactionType;
using PaymentOption = Renrotec.DAL.PaymentOption;
using TransactionType = Renrotec.DAL.DTO.Payments.TransactionType;
using Renrotec.OrderManagement.Extensions;
using Utils = Renrotec.Common.Utils;

namespace Renrotec.WebServices
{
    public partial class PaymentService : IPaymentService
    {
        #region Private Methods

        /// <summary>
        /// Authorizes a card payment through an alternate controller chosen from the payment
        /// option, then books it through CashManager and marks it as an approved authorization. The
        /// payment is changed in place: its card number, transaction type and status. The response
        /// is filled only when ApplyCashPayment returns a non-null result; otherwise the response
        /// keeps whatever it already held.
        /// </summary>
        private async Task ProcessAlternateAuthorizationAsync(Payment creditCardPayment, Check check, AuthorizePaymentResponse response)
        {
            var dal = new PaymentOptionDal();
            var paymentOption = dal.SelectRecordById(creditCardPayment.PaymentOptionId);
            // An Interface of None means there is no alternate controller, and the payment is left
            // untouched.
            if (paymentOption.Interface != PaymentOptionInterface.None)
            {
                // The controller is picked by the option's Interface value, not by the payment
                // type.
                var controller = PaymentControllerFactory.GetAlternatePaymentController(paymentOption.Interface);
                // convert to DTO
                var options = new DAL.DTO.Payments.PaymentOption
                {
                    RequireCaptureOfPmsCardNumber = paymentOption.RequireCaptureOfPmsCardNumber,
                    DefaultPmsCardNumber = paymentOption.DefaultPmsCardNumber
                };
                // When the option does not require capturing the card number, the entered card
                // number is overwritten with the option's default before authorization, so the
                // controller sees the default value.
                if (!options.RequireCaptureOfPmsCardNumber)
                    creditCardPayment.CardDetails.CardNumber = options.DefaultPmsCardNumber;
                // Authorization is awaited before the cash step below, which is given the same
                // payment object.
                await controller.AuthorizeByCardNumberAsync(creditCardPayment, check, options);
                
                //PMS Payment Start
                var cm = new CashManager(this._sessionManager);
                var pmsResult = cm.ApplyCashPayment(creditCardPayment);
                // These are set after ApplyCashPayment and regardless of its result, but before
                // TransferResult, so the response copies PaymentAuthorization and Approved.
                creditCardPayment.TransactionType = TransactionType.PaymentAuthorization;
                creditCardPayment.TransactionStatus = TransactionState.Approved;
                if (pmsResult != null)
                {
                    TransferResult(creditCardPayment, response);
                }
            }
        }

        /// <summary>
        /// Throws a duplicate-payment fault, formatted with the payment id, whenever the session
        /// manager refuses the payment by returning false; on success the method simply returns.
        /// </summary>
        private static void AddPaymentToSession(Payment paid, ISessionManager sessionMgr)
        {
            // add payment to session
            if (!sessionMgr.AddPayment(paid.SessionId, paid.DeviceId, paid))
            {
                throw new FaultException<RenrotecInvalidPaymentException>(
                    new RenrotecInvalidPaymentException(
                        string.Format(CommonResource.payment_DuplicatePayment, paid.PaymentId)),
                    CommonResource.faultReason_DuplicatePayment);
            }
        }

        /// <summary>
        /// Runs RefundPayment and copies its result into the apply response. A null refund result
        /// leaves the response unchanged.
        /// </summary>
        private async Task RefundCreditOrGiftPaymentWrapper(Payment payment, ApplyPaymentResponse applyPaymentResponse)
        {
            var refundPaymentResponse = await RefundPayment(payment);
            if (refundPaymentResponse != null)
                TransferResult(applyPaymentResponse, refundPaymentResponse);
        }

        /// <summary>
        /// Rejects a payment on a Sale check whose unpaid balance is negative, or is zero while the
        /// payment amount is not. Worked cases: a balance of -1.00 throws for any amount; a balance
        /// of 0 with amount 5.00 throws; a balance of 0 with amount 0 passes; a balance of 12.00
        /// passes here. Checks of any other transaction type never throw from this method.
        /// </summary>
        private static void ValidateSalesCheckHasPositiveBalance(Payment paid, decimal checkUnpaidBalance, Check check)
        {
            if (//payment amount exceeds check balance
                (checkUnpaidBalance < 0 ||
                //payment amount is 0. A credit card (or alternate payment) actually needs to be charged here
                 (checkUnpaidBalance == 0 && paid.Amount != 0))
                 //and payment is a standard sale.
                && check.TransactionType == CheckTransactionType.Sale)
            {
                throw new FaultException<RenrotecInvalidPaymentRequestException>(
                    new RenrotecInvalidPaymentRequestException(CommonResource.check_overpayment),
                    CommonResource.faultReason_CheckOverpayment);
            }
        }

        /// <summary>
        /// Throws only when the amount exceeds the unpaid balance, and equality passes. For
        /// example, a balance of 10.00 passes with amount 10.00 and throws with amount 12.00.
        /// Unlike the guard above, this ignores the check's transaction type.
        /// </summary>
        private static void ValidateCheckIsNotBeingOverpaid(Payment paid, decimal checkUnpaidBalance)
        {
            if (checkUnpaidBalance < paid.Amount)
            {
                throw new FaultException<RenrotecInvalidPaymentRequestException>(
                    new RenrotecInvalidPaymentRequestException(CommonResource.check_overpayment),
                    CommonResource.faultReason_CheckOverpayment);
            }
        }

        /// <summary>
        /// Returns the fractional part of the change in hundredths. Example: tender 20.00 and
        /// amount 17.35 give change 2.65, whole part 2, fraction 0.65, result 65. When tender is
        /// below amount the result is negative: tender 10.00 and amount 10.25 give -0.25, and
        /// Truncate of that is 0, so the result is -25. Convert.ToInt16 rounds any finer fraction
        /// to a whole number.
        /// </summary>
        private int CalculateCoinChange(Payment payment)
        {
            // Calculate coin change
            decimal change = payment.Tender - payment.Amount;
            return Convert.ToInt16((change - Math.Truncate(change)) * 100);
        }

        /// <summary>
        /// Requests loyalty accrual for the check's customer once the check is settled, after a
        /// permission check that may throw.
        /// </summary>
        private void AccrueRewards(Payment payment, Check check)
        {
            // ACCRUE REWARDS (always accrue rewards based on the check total and not the payment amount)
            var sessionMgr = RenrotecServices.SessionMgr;
            var session = sessionMgr.GetUserSession(payment.SessionId);
            // All three must hold: the session is not training, the check has a customer, and the
            // unpaid balance including authorizations is exactly zero. On a check paid in several
            // parts, the payments before the last one skip accrual.
            if (session.IsTraining == false && check.CustomerId != null && check.UnpaidBalanceIncludeAuthorizations() == 0)
            {
                // The permission check runs before the training-payment exit, so a training
                // payment from a user without rights still faults.
                ValidateWithThrow_UserCanActOnPayment(payment);

                if (payment.IsTraining)
                    return;

                // The customer is the session's selected customer, or the first one matching the
                // check's customer id, and may be null. tableNumber stays empty and employeeNumber
                // stays 0 when the location or user is missing from the cache.
                var customer = session.Customers.GetSelectedOrFirst(check.CustomerId);
                string tableNumber = String.Empty;
                var location = _cacheManager.Locations.FirstOrDefault(l => l.LocationId == session.LocationId);
                if (location != null)
                    tableNumber = location.TableNumber;
                Log.DebugFormat(
                "Attempting to Accrue rewards PaymentId = {0}, SessionId = {1}, CheckId = {2}, CustomerId = {3}, PayType = {4}, PaymentAmount = {5}, TipAmount = {6}, Table Number = {7}", 
                payment.PaymentId, payment.SessionId, payment.CheckId, customer != null ? customer.CustomerId : Guid.Empty, payment.PaymentType, payment.Amount, payment.TipAmount, tableNumber);

                var employeeNumber = 0;
                var user = _cacheManager.Users.FirstOrDefault(o => o.UserId == payment.UserId);
                if (user != null)
                {
                    employeeNumber = user.ExternalCode;
                }
                
                // Accrual is requested only when the Payment/LoyaltyCardProcessorEngine setting
                // names something other than "None" and a customer was found; an empty or null
                // setting skips it.
                var loyaltyCardProcessor = Utils.SystemSettings.Instance.GetSettingValue("Payment", "LoyaltyCardProcessorEngine");
                if (!String.IsNullOrEmpty(loyaltyCardProcessor) && loyaltyCardProcessor != "None" && customer != null)
                _customerManager.AccrueRewardsForCustomerIdAsync(customer, check, session.LocationId, tableNumber, employeeNumber);
            }
        }

        /// <summary>
        /// Vault deposit variant: the identity fields come from the payment, and the approved
        /// amount, time, message and success come from the result. RequestedAmount is amount plus
        /// tip, for example 20.00 + 3.00 = 23.00. OfflineQueuedPaymentId is written only when the
        /// result carries one; otherwise the response keeps its earlier value.
        /// </summary>
        private void TransferResult(Payment payment, ApplyPaymentResponse response, DepositVaultResponse result)
        {
            response.PaymentId = payment.PaymentId;
            response.PaymentNumber = payment.PaymentNumber;
            response.PaymentType = payment.PaymentType;
            response.PaymentStatus = payment.PaymentStatus;
            response.RequestedAmount = payment.Amount + payment.TipAmount;
            response.ApprovedAmount = result.Amount;
            response.Timestamp = result.Timestamp;
            response.StatusMsg = result.Message;
            response.Message = result.Message;
            response.Succeeded = result.Succeeded;
            response.Offline = result.PaymentInfo.Offline;
            if (result.PaymentInfo.OfflineQueuedPaymentId.HasValue)
                response.OfflineQueuedPaymentId = result.PaymentInfo.OfflineQueuedPaymentId.Value;

            Log.DebugFormat("ApplyPayment DepositApplied result: PaymentId={0}, PaymentNumber={1}, Succeeded={2}",
                response.PaymentId, response.PaymentNumber, response.Succeeded);

            if (payment.CardDetails != null)
            {
                // The displayed expiration is the trimmed Expiration when it is non-blank;
                // otherwise it is the trimmed year followed by the trimmed month.
                response.CardExpirationDisplay = (payment.CardDetails.Expiration.Trim() ?? "") != ""
                    ? payment.CardDetails.Expiration.Trim()
                    : payment.CardDetails.ExpirationYear.Trim() + payment.CardDetails.ExpirationMonth.Trim();
                response.CardNameDisplay = payment.CardDetails.FirstName + " " + payment.CardDetails.LastName;
                response.CardBrand = payment.CardDetails.CardBrand;
            }
        }

        /// <summary>
        /// Gift card variant: the approval code, approved amount and text come from the gift card
        /// result, while the tip, offline data and card number display come from the payment. It
        /// also writes the result's card number into payment.GiftCardNumber, so the caller's
        /// payment changes as well as the response.
        /// </summary>
        private void TransferResult(Payment payment, ApplyPaymentResponse response, GiftCardTransactionResponse result)
        {
            response.PaymentId = payment.PaymentId;
            response.PaymentNumber = payment.PaymentNumber;
            response.PaymentType = payment.PaymentType;
            response.PaymentStatus = payment.PaymentStatus;
            response.ApprovalCode = result.AuthorizationCode;
            response.RequestedAmount = payment.Amount + payment.TipAmount;
            response.ApprovedAmount = result.ApprovedAmount;
            response.ApprovedTipAmount = payment.TipAmount;
            response.Timestamp = result.Timestamp;
            response.StatusMsg = result.ResponseText;
            response.Message = result.ResponseText;
            response.Succeeded = result.Succeeded;
            response.Offline = payment.Offline;
            response.CardNumberDisplay = payment.CardNumberDisplay;
            if (payment.OfflineQueuedPaymentId.HasValue)
                response.OfflineQueuedPaymentId = payment.OfflineQueuedPaymentId.Value;

            Log.DebugFormat("ApplyPayment GiftCard result: PaymentId={0}, PaymentNumber={1}, Succeeded={2}", 
                response.PaymentId, response.PaymentNumber, response.Succeeded);

            if (payment.CardDetails != null)
            {
                response.CardExpirationDisplay = (payment.CardDetails.Expiration.Trim() ?? "") != ""
                    ? payment.CardDetails.Expiration.Trim()
                    : payment.CardDetails.ExpirationYear.Trim() + payment.CardDetails.ExpirationMonth.Trim();
                response.CardNameDisplay = payment.CardDetails.FirstName + " " + payment.CardDetails.LastName;
                response.CardBrand = payment.CardDetails.CardBrand;
            }
            payment.GiftCardNumber = result.CardNumber;
        }

        /// <summary>
        /// Credit card sale variant: identity, status, offline data and card display come from the
        /// result's PaymentInfo. Only RequestedAmount uses the payment's own amount and tip.
        /// </summary>
        private void TransferResult(ApplyPaymentResponse response, Payment payment, CreditCardResponse result)
        {
            response.PaymentId = result.PaymentInfo.PaymentId;
            response.PaymentNumber = result.PaymentInfo.PaymentNumber;
            response.PaymentType = result.PaymentInfo.PaymentType;
            response.PaymentStatus = result.PaymentInfo.PaymentStatus;
            response.ApprovalCode = result.ApprovalCode;
            response.ReferenceCode = result.ReferenceCode;
            response.RequestedAmount = payment.Amount + payment.TipAmount;
            response.ApprovedAmount = result.ApprovedAmount;
            // Every branch reports the processor's approved tip. Only when both the payment's
            // amount and tip are zero is that tip also written back to payment.TipAmount. For
            // example, amount 0 and tip 0 with an approved tip of 4.00 leaves payment.TipAmount at
            // 4.00, while a requested tip of 2.00 stays 2.00. RequestedAmount was computed above,
            // before the write-back.
            if (payment.Amount == 0M)
            {
                if (payment.TipAmount == 0M)
                {
                    response.ApprovedTipAmount = result.ApprovedTipAmount;
                    payment.TipAmount = result.ApprovedTipAmount;
                }
                else
                {
                    response.ApprovedTipAmount = result.ApprovedTipAmount;
                }
            }
            else
            {
                response.ApprovedTipAmount = result.ApprovedTipAmount;    
            }
            
            response.Balance = result.Balance;
            response.Timestamp = result.Timestamp;
            response.StatusCode = result.StatusCode;
            response.StatusMsg = result.StatusMsg;
            response.Message = result.Message;
            response.Succeeded = result.Succeeded;
            response.Offline = result.PaymentInfo.Offline;
            response.CardNumberDisplay = result.PaymentInfo.CardNumberDisplay;
            if (result.PaymentInfo.OfflineQueuedPaymentId.HasValue)
                response.OfflineQueuedPaymentId = result.PaymentInfo.OfflineQueuedPaymentId.Value;

            Log.DebugFormat("ApplyPayment ProcessCreditCardSale result: Succeeded={0}, PaymentId={1}, PaymentNumber={2}, PaymentStatus={3}, Reference Code={4}.",
                        response.Succeeded, response.PaymentId, response.PaymentNumber, response.PaymentStatus, response.ReferenceCode);

            if (result.PaymentInfo.CardDetails != null)
            {
                // Here Expiration is null-checked with ?. before trimming; the same
                // year-then-month fallback applies.
                response.CardExpirationDisplay = (result.PaymentInfo.CardDetails.Expiration?.Trim() ?? "") != ""
                     ? result.PaymentInfo.CardDetails.Expiration.Trim()
                     : result.PaymentInfo.CardDetails.ExpirationYear.Trim() + result.PaymentInfo.CardDetails.ExpirationMonth.Trim();
                response.CardNameDisplay = result.PaymentInfo.CardDetails.FirstName + " " + result.PaymentInfo.CardDetails.LastName;
                response.CardBrand = result.PaymentInfo.CardDetails.CardBrand;
            }
        }

        /// <summary>
        /// Cash or alternate variant with no processor result: Succeeded is always true and
        /// Timestamp is the local time of copying. ApprovedAmount, status text and messages are not
        /// written, so they keep whatever the response held.
        /// </summary>
        private void TransferResult(Payment payment, ApplyPaymentResponse response)
        {
            response.PaymentId = payment.PaymentId;
            response.PaymentNumber = payment.PaymentNumber;
            response.PaymentType = payment.PaymentType;
            response.PaymentStatus = payment.PaymentStatus;
            response.ApprovalCode = payment.ApprovalCode;
            response.ReferenceCode = payment.ReferenceCode;
            response.RequestedAmount = payment.Amount + payment.TipAmount;
            response.Timestamp = DateTime.Now;
            response.Succeeded = true;
            response.Offline = payment.Offline;
            if (payment.OfflineQueuedPaymentId.HasValue)
                response.OfflineQueuedPaymentId = payment.OfflineQueuedPaymentId.Value;

            Log.DebugFormat("ApplyPayment Cash/Alternate result: PaymentId={0}, PaymentNumber={1}, Succeeded={2}",
                response.PaymentId, response.PaymentNumber, response.Succeeded);

            if (payment.CardDetails != null)
            {
                response.CardExpirationDisplay = (payment.CardDetails.Expiration.Trim() ?? "") != ""
                     ? payment.CardDetails.Expiration.Trim()
                     : payment.CardDetails.ExpirationYear.Trim() + payment.CardDetails.ExpirationMonth.Trim();
                response.CardNameDisplay = payment.CardDetails.FirstName + " " + payment.CardDetails.LastName;
                response.CardBrand = payment.CardDetails.CardBrand;
            }
        }

        /// <summary>
        /// Authorization variant built from the payment alone: the approved amount and tip are the
        /// payment's own values and Succeeded is always true. When CardDetails is present,
        /// CardNumberDisplay takes CardDetails.CardNumber as stored, and the expiration, holder and
        /// brand come from CardDetails as well.
        /// </summary>
        private void TransferResult(Payment payment, AuthorizePaymentResponse response)
        {
            response.PaymentId = payment.PaymentId;
            response.PaymentNumber = payment.PaymentNumber;
            response.PaymentType = payment.PaymentType;
            response.PaymentStatus = payment.PaymentStatus;
            response.TransactionType = payment.TransactionType;
            response.ApprovalCode = payment.ApprovalCode;
            response.ApprovedAmount = payment.Amount;
            response.ApprovedTipAmount = payment.TipAmount;
            response.ReferenceCode = payment.ReferenceCode;
            response.RequestedAmount = payment.Amount + payment.TipAmount;
            response.Timestamp = DateTime.Now;
            response.Succeeded = true;
            response.Offline = payment.Offline;
            if (payment.OfflineQueuedPaymentId.HasValue)
                response.OfflineQueuedPaymentId = payment.OfflineQueuedPaymentId.Value;

            Log.DebugFormat("ApplyPayment Cash/Alternate result: PaymentId={0}, PaymentNumber={1}, Succeeded={2}", response.PaymentId, response.PaymentNumber, response.Succeeded);

            if (payment.CardDetails != null)
            {
                response.Expiration = (payment.CardDetails.Expiration.Trim() ?? "") != ""
                     ? payment.CardDetails.Expiration.Trim()
                     : payment.CardDetails.ExpirationYear.Trim() + payment.CardDetails.ExpirationMonth.Trim();
                response.CardHolder = payment.CardDetails.FirstName + " " + payment.CardDetails.LastName;
                response.CardBrand = payment.CardDetails.CardBrand;
                response.CardNumberDisplay = payment.CardDetails.CardNumber;
            }
        }

        /// <summary>
        /// Refund variant: RequestedAmount is taken from the refund result instead of being
        /// computed from amount plus tip. Timestamp is the local time of copying, and the offline
        /// and card display fields are left untouched.
        /// </summary>
        private void TransferResult(ApplyPaymentResponse response, RefundPaymentResponse result)
        {
            response.ApprovalCode = result.ApprovalCode;
            response.ApprovedAmount = result.ApprovedAmount;
            response.Balance = result.Balance;
            response.Message = result.Message;
            response.PaymentId = result.PaymentId;
            response.PaymentNumber = result.PaymentNumber;
            response.PaymentStatus = result.PaymentStatus;
            response.PaymentType = result.PaymentType;
            response.ReferenceCode = result.ReferenceCode;
            response.RequestedAmount = result.RequestedAmount;
            response.StatusCode = result.StatusCode;
            response.StatusMsg = result.StatusMsg;
            response.Succeeded = result.Succeeded;
            response.Timestamp = DateTime.Now;

            Log.DebugFormat("ApplyPayment result: ApprovalCode={0}, ApprovedAmount={1}, Succeeded={2}, PaymentNumber={3}",
                result.ApprovalCode, result.ApprovedAmount, result.Succeeded, result.PaymentNumber);
        }

        /// <summary>
        /// Authorization variant for a processor result: payment data comes from PaymentInfo, the
        /// approved tip is PaymentInfo.TipAmount, and RequestedAmount is the submitted amount plus
        /// tip. This overload does not write OfflineQueuedPaymentId.
        /// </summary>
        private static void TransferResult(AuthorizePaymentResponse response, CreditCardResponse result, Payment payment)
        {
            response.PaymentId = result.PaymentInfo.PaymentId;
            response.PaymentNumber = result.PaymentInfo.PaymentNumber;
            response.PaymentType = result.PaymentInfo.PaymentType;
            response.PaymentStatus = result.PaymentInfo.PaymentStatus;
            response.TransactionType = result.PaymentInfo.TransactionType;
            response.ApprovalCode = result.ApprovalCode;
            response.ReferenceCode = result.ReferenceCode;
            response.RequestedAmount = payment.Amount + payment.TipAmount;
            response.ApprovedAmount = result.ApprovedAmount;
            response.ApprovedTipAmount = result.PaymentInfo.TipAmount;
            response.Balance = result.Balance;
            response.Timestamp = result.Timestamp;
            response.StatusCode = result.StatusCode;
            response.StatusMsg = result.StatusMsg;
            response.Succeeded = result.Succeeded;
            response.Offline = result.PaymentInfo.Offline;
            response.CardNumberDisplay = result.PaymentInfo.CardNumberDisplay;

            Log.DebugFormat("AuthorizePayment result: PaymentId={0}, PaymentNumber={1}, Succeeded={2}",
                result.PaymentInfo.PaymentId, result.PaymentInfo.PaymentNumber, result.Succeeded);

            if (result.PaymentInfo.CardDetails != null)
            {
                response.Expiration = (result.PaymentInfo.CardDetails.Expiration.Trim() ?? "") != ""
                     ? result.PaymentInfo.CardDetails.Expiration.Trim()
                     : result.PaymentInfo.CardDetails.ExpirationYear.Trim() + result.PaymentInfo.CardDetails.ExpirationMonth.Trim();
                response.CardHolder = result.PaymentInfo.CardDetails.FirstName + " " + result.PaymentInfo.CardDetails.LastName;
                response.CardBrand = result.PaymentInfo.CardDetails.CardBrand;
            }
        }

        /// <summary>
        /// Logs an error when the amount has more than two decimals, and changes nothing.
        /// Math.Round rounds half to even by default, so 10.005 logs the rounded value 10.00 and
        /// 10.015 logs 10.02, while 10.25 logs nothing.
        /// </summary>
        private void LogRoundingErrorFromApi(Payment paid)
        {
            if (paid.Amount != Math.Round(paid.Amount, 2))
                Log.ErrorFormat("Rounding issue @ ApplyPayment: API Sent value: {0}. Rounded value: {1}", paid.Amount, Math.Round(paid.Amount, 2));
        }

        /// <summary>
        /// Debug-logs swipe metadata only for gift card payments that carry CardSwipeInfo; other
        /// payments log nothing here.
        /// </summary>
        private void LogGiftCardCardSwipeInfo(Payment paid)
        {
            if (paid.PaymentType == PaymentType.GiftCard && paid.CardDetails != null && paid.CardDetails.CardSwipeInfo != null)
            {
                Log.DebugFormat("EnteredHow = {0}", paid.CardDetails.EnteredHow);
                Log.DebugFormat("DeviceSerialNumber = {0}", paid.CardDetails.CardSwipeInfo.DeviceSerialNumber);
                Log.DebugFormat("EncryptedMP = {0}", paid.CardDetails.CardSwipeInfo.EncryptedMP);
                Log.DebugFormat("EncryptedMP = {0}", paid.CardDetails.CardSwipeInfo.KSN);
                Log.DebugFormat("MPStatus = {0}", paid.CardDetails.CardSwipeInfo.MPStatus);
                Log.DebugFormat("KSN = {0}", paid.CardDetails.CardSwipeInfo.KSN);
            }
        }

        /// <summary>
        /// Logs the masked card number with the caller's message, and logs only whether track 2
        /// data exists, never its content.
        /// </summary>
        private void LogGiftCardCardNumber(Payment paid, string msg)
        {
            if (paid.PaymentType == PaymentType.GiftCard && paid.CardDetails != null)
            {
                Log.DebugFormat("CardNumber = {0} {1}", MaskCardNumber(paid.CardDetails.CardNumber), msg);
                Log.DebugFormat("Track2Data present = {0}", !String.IsNullOrEmpty(paid.CardDetails.Track2Data));
            }
        }

        /// <summary>
        /// Keeps the last four characters and replaces the rest with asterisks, so a 16-character
        /// number becomes 12 asterisks plus its last four characters. Null, empty or
        /// four-or-fewer-character input returns exactly four asterisks, which hides the length and
        /// content of short values.
        /// </summary>
        private static string MaskCardNumber(string cardNumber)
        {
            if (String.IsNullOrEmpty(cardNumber) || cardNumber.Length <= 4)
                return "****";
            return new string('*', cardNumber.Length - 4) + cardNumber.Substring(cardNumber.Length - 4);
        }

        #endregion

        #region Methods (Other)

        /// <summary>
        /// Attaches an online payment to a check in the session, and creates a check if none
        /// matches. Any exception in the try block, including the invalid-session fault raised
        /// inside it, is logged and replaced by a single invalid-payment fault. It returns true
        /// only when every step succeeded.
        /// </summary>
        public bool ApplyPayment_Online(OnlinePayment payment)
        {
            Log.DebugFormat(
                "ApplyPayment_Online Called: PaymentId = {0}, SessionId = {1}, CheckId = {2}, PayType = {3}, Amount = {4}, TipAmount = {5}",
                payment.PaymentId, payment.SessionId, payment.CheckId, payment.PaymentType, payment.Amount, payment.TipAmount);

            Check check = null;
            try
            {
                payment.BusinessDate = Utils.ApplicationSettings.GetCurrentBusinessDateAsDateTimeLocalPleaseDoNotUseThis();

                var session = _sessionManager.GetUserSession(payment.SessionId);

                if (session == null)
                {
                    throw new FaultException<RenrotecInvalidSessionException>(
                        new RenrotecInvalidSessionException(
                            string.Format("Session was not found for session:{0}", payment.SessionId)),
                        CommonResource.faultreason_InvalidSession);
                }

                // find the check
                check = payment.CheckId == Guid.Empty
                    ? session.Checks.FirstOrDefault()
                    : session.GetCheckById(payment.CheckId);

                // When no check matches, including a session that has no checks, a new check is
                // added and that new check is used.
                if (check == null)
                {
                    // The new check is registered with the session under the payment's device
                    // before it is used.
                    var newCheck = new Check(session.SessionId);
                    session.AddCheck(payment.DeviceId, newCheck);
                    check = newCheck;
                }

                // The chosen check's id is written back, so a payment sent with Guid.Empty
                // (meaning the session's first check) is mapped and stored with a concrete check
                // id.
                payment.CheckId = check.CheckId;

                Log.DebugFormat("OnlinePayment received: OnlinePaymentMethod {0}", payment.PaymentMethod);
                Log.DebugFormat("OnlinePayment received: VendorName {0}", payment.VendorName);

                // add the payment to the check
                _sessionManager.AddPayment_Online(payment.SessionId, Mapper.Map<Payment>(payment));
            }
            catch (Exception ex)
            {
                Log.ErrorFormat("Failed ApplyPaymentOnline. {0}", ex);
                throw new FaultException<RenrotecInvalidPaymentException>(
                    new RenrotecInvalidPaymentException(CommonResource.faultreason_InvalidPayment),
                    CommonResource.faultreason_InvalidPayment);
            }

            return true;
        }

        /// <summary>
        /// Changes the tip on an authorized payment and announces the change. The steps run in
        /// order: session and device validation, session lookup, payment lookup including reference
        /// checks, user permission, and a transaction-type check that allows only
        /// PaymentAuthorization. Each failure throws a fault; success returns true.
        /// </summary>
        public bool UpdateTipAmountForAuthorizedPayment(Guid sessionId, Guid deviceId, Guid checkId, Guid paymentId, decimal tipAmount)
        {
            Log.DebugFormat("UpdateTipAmountForAuthorizedPayment sessionId: {0}, checkId: {1}, paymentId: {2}, tipAmount:{3}",
              sessionId, checkId, paymentId, tipAmount);

            // Validate session exists
            WebServices.Validators.ValidateSessionAndDeviceWithThrowExceptionOption(sessionId, deviceId, true);

            // GetUserSessionFromToday is tried first, and GetUserSession is used when it returns
            // null.
            var session = _sessionManager.GetUserSessionFromToday(sessionId) ?? _sessionManager.GetUserSession(sessionId);

            // Get payment
            var payment = GetPaymentFromUserSessionIncludingReferenceChecks(session, paymentId);
            if (payment == null)
            {
                Log.WarnFormat("PaymentId {0} not found.", paymentId);
                throw new FaultException<RenrotecInvalidPaymentException>(new RenrotecInvalidPaymentException(CommonResource.faultreason_InvalidPayment),CommonResource.faultreason_InvalidPayment);
            }

            ValidateWithThrow_UserCanActOnPayment(session, payment);

            if (payment.TransactionType != TransactionType.PaymentAuthorization)
            {
                Log.WarnFormat("Payment TransactionType = {0}. Change tip valid on for payment transactionType.PaymentAuthorization.",payment.TransactionType);
                throw new FaultException<RenrotecInvalidPaymentTypeException>(new RenrotecInvalidPaymentTypeException(
                    string.Format(CommonResource.payment_type_not_supported, payment.TransactionType)), CommonResource.faultreason_InvalidPaymentType);
            }

            // For offline payments the queued credit card request is updated first, so both the
            // queued request and the payment end up holding the new tip.
            if (payment.Offline)
            {
                PaymentManagement.OfflineQueue.OfflineCreditCardTransaction.Instance.UpdateTipAmountForPaymentRequest(payment.PaymentId,
                    tipAmount);
            }

            Log.DebugFormat("Payment {0} TipAmount: {1}",payment.PaymentId,tipAmount);

            // Update tip amount
            payment.TipAmount = tipAmount;
            // Publish receipt updates
            CreditCardManager.CreateInstance().PublishTipsUpdated(new List<Payment> { payment }, deviceId, session.LocationId);
            // Send tip adjusted Message
            _sessionManager.SendTipAdjusteddMessage(session, payment, payment.PaymentStatus.ToString());
            
            return true;
        }
        

        #endregion
    }
}
