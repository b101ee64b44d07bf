/*
 * Handles the authorization side of payments: changing the charge or tip on an authorized payment,
 * authorizing a credit or alternate payment, pre-authorizing a cash or credit payment, and
 * capturing an authorized payment. Each entry point first validates the session and the user's
 * right to act on the payment, then looks up the check or payment through the session manager.
 * AuthorizePayment and CapturePayment lock the check through TimedLock, so two of these calls for
 * the same check exclude each other. The payment work is done by CreditCardManager, CashManager or
 * an alternate payment controller, and their results are copied into a response object. Argument
 * errors become invalid-request faults, but each method handles other errors in its own way.
 */
using Renrotec.CacheManagement;
using Renrotec.Common;
using Renrotec.Common.Exceptions;
using Renrotec.Common.Exceptions.Resources;
using Renrotec.Common.Infrastructure;
using Renrotec.Common.Session;
using Renrotec.Common.Utils;
using Renrotec.DAL;
using Renrotec.DAL.DTO;
using Renrotec.DAL.DTO.Payments;
using Renrotec.DAL.DTO.Taxes;
using Renrotec.DAL.Mapper.Payment;
using Renrotec.OrderManagement.Extensions;
using Renrotec.PaymentManagement;
using Renrotec.PaymentManagement.OfflineQueue;
using Renrotec.PaymentProcessor;
using Renrotec.SessionManagement;
using Renrotec.TableManagement;
using Renrotec.WebServices.Data;
using Renrotec.WebServices.Performance;
using Renrotec.WebServices.WCF;
using Audit.WCF;
using log4net;
using Metrics.Utils;
using CyvoFen.Framework;
using CyvoFen.OrderEntry.CalculationEngine;
using NodaTime;
using System;
using System.Collections.Generic;
using System.ServiceModel;
using System.Threading;
using System.Threading.Tasks;
using Guid = System.Guid;
using Renrotec.VaultManagement;
using System.ServiceProcess;
using Renrotec.SocketManagement;
using Renrotec.ConfigurationManagement;
using Renrotec.PrintEngine.PrintManagement;
using Renrotec.ServiceAgent.TorveTec;
using Renrotec.PrintEngine;
using AlternatePaymentModuleInterface = Renrotec.DAL.DTO.Payments.PaymentOptionInterface;

namespace Renrotec.WebServices
{
    public partial class PaymentService : IPaymentService
    {
        /// <summary>
        /// Sets the authorized payment's Amount to chargeAmount, replacing the old value rather
        /// than adding to it. For example, a 50.00 authorization called with 60.00 becomes 60.00.
        /// checkId is only logged; the payment is found by paymentId within the sender session.
        /// </summary>
        public bool UpdateChargeAmountForAuthorizedPayment(Guid sessionId,
           Guid deviceId,
           Guid checkId,
           Guid paymentId,
           decimal chargeAmount)
        {
            Log.DebugFormat("UpdateChargeAmountForAuthorizedPayment sessionId: {0}, checkId: {1}, paymentId: {2}, chargeAmount:{3}", sessionId, checkId, paymentId, chargeAmount);

            // The true argument makes validation throw on an invalid session or device instead of
            // only reporting it.
            Validators.ValidateSessionAndDeviceWithThrowExceptionOption(sessionId, deviceId, true);

            // Looks in today's sessions first and falls back to the general session lookup when
            // that returns null.
            var senderSession = _sessionManager.GetUserSessionFromToday(sessionId) ?? _sessionManager.GetUserSession(sessionId);

            // The search also covers reference checks, so a payment that lives on a check other
            // than the session's own can still be found.
            var payment = GetPaymentFromUserSessionIncludingReferenceChecks(senderSession, paymentId);

            if (payment == null)
            {
                Log.WarnFormat("PaymentId {0} not found.", paymentId);
                throw new FaultException<RenrotecInvalidPaymentException>(
                    new RenrotecInvalidPaymentException(CommonResource.faultreason_InvalidPayment), CommonResource.faultreason_InvalidPayment);
            }

            // Throws if the session's user may not act on this payment, before the payment is
            // changed.
            ValidateWithThrow_UserCanActOnPayment(senderSession, payment);

            // Only PaymentAuthorization payments can be adjusted. Sales or other transaction types
            // are rejected with an invalid-payment-type fault.
            if (payment.TransactionType != TransactionType.PaymentAuthorization)
            {
                Log.WarnFormat("Payment TransactionType = {0}. Change charge valid on for payment transactionType.PaymentAuthorization.", payment.TransactionType);
                throw new FaultException<RenrotecInvalidPaymentTypeException>(
                    new RenrotecInvalidPaymentTypeException(string.Format(CommonResource.payment_type_not_supported, payment.TransactionType)),
                    CommonResource.faultreason_InvalidPaymentType);
            }

            // An offline payment also has its queued request updated with the same absolute
            // amount, so the value sent later matches the new Amount.
            if (payment.Offline)
            {
                OfflineCreditCardTransaction.Instance.UpdateChargeAmountForPaymentRequest(payment.PaymentId, chargeAmount);
            }
            
            Log.DebugFormat("Payment {0} ChargeAmount: {1}", payment.PaymentId, chargeAmount);
            // Only the in-memory payment is changed here. The change is then published to other
            // listeners on the next line.
            payment.Amount = chargeAmount;

            // Publishes a single-item list so that listeners for this location receive the new
            // amount, tagged with the device that made the change.
            CreditCardManager.CreateInstance().PublishTipsUpdated(new List<Payment>() { payment }, deviceId, senderSession.LocationId);

            return true;
        }

        /// <summary>
        /// Unlike the charge-only variant, tipAmount and chargeAmount here are deltas that are
        /// added to the current values. For example, Amount 50.00 and TipAmount 5.00, called with
        /// tip 3.00 and charge 10.00, become 60.00 and 8.00. It also sends a tip-adjusted session
        /// message.
        /// </summary>
        public bool UpdateTipAndChargeAmountForAuthorizedPayment(Guid sessionId,
            Guid deviceId,
            Guid checkId,
            Guid paymentId,
            decimal tipAmount,
            decimal chargeAmount)
        {
            Log.DebugFormat("UpdateTipAndChargeAmountForAuthorizedPayment sessionId: {0}, checkId: {1}, paymentId: {2}, tipAmount:{3} chargeAmount:{4}", sessionId, checkId, paymentId, tipAmount, chargeAmount);

            Validators.ValidateSessionAndDeviceWithThrowExceptionOption(sessionId, deviceId, true);

            var senderSession = _sessionManager.GetUserSessionFromToday(sessionId) ?? _sessionManager.GetUserSession(sessionId);

            var payment = GetPaymentFromUserSessionIncludingReferenceChecks(senderSession, paymentId);

            if (payment == null)
            {
                Log.WarnFormat("PaymentId {0} not found.", paymentId);
                throw new FaultException<RenrotecInvalidPaymentException>(
                    new RenrotecInvalidPaymentException(CommonResource.faultreason_InvalidPayment), CommonResource.faultreason_InvalidPayment);
            }

            ValidateWithThrow_UserCanActOnPayment(senderSession, payment);

            if (payment.TransactionType != TransactionType.PaymentAuthorization)
            {
                Log.WarnFormat("Payment TransactionType = {0}. Change charge valid on for payment transactionType.PaymentAuthorization.", payment.TransactionType);
                throw new FaultException<RenrotecInvalidPaymentTypeException>(
                    new RenrotecInvalidPaymentTypeException(string.Format(CommonResource.payment_type_not_supported, payment.TransactionType)),
                    CommonResource.faultreason_InvalidPaymentType);
            }

            if (payment.Offline)
            {
                // The offline totals are computed from the values before they are updated below.
                // Moving these calls after that update would add the delta twice: with the figures
                // above, 70.00 would be queued instead of 60.00.
                OfflineCreditCardTransaction.Instance.UpdateChargeAmountForPaymentRequest(payment.PaymentId, chargeAmount + payment.Amount);
                OfflineCreditCardTransaction.Instance.UpdateTipAmountForPaymentRequest(payment.PaymentId, tipAmount + payment.TipAmount);
            }

            // Logs the deltas that were passed in, not the resulting totals.
            Log.DebugFormat("Payment {0} TipAmount:{1} ChargeAmount: {2}", payment.PaymentId, tipAmount, chargeAmount);
            payment.Amount = payment.Amount + chargeAmount;
            payment.TipAmount = payment.TipAmount + tipAmount;

            CreditCardManager.CreateInstance().PublishTipsUpdated(new List<Payment>() { payment }, deviceId, senderSession.LocationId);

            // Notifies the session of the tip adjustment, passing the payment status as text.
            _sessionManager.SendTipAdjusteddMessage(senderSession, payment, payment.PaymentStatus.ToString());

            return true;
        }

        /// <summary>
        /// Authorizes a Credit or Alternate payment against a check. It rejects the request if the
        /// check is already locked or if the amount exceeds the unpaid balance including existing
        /// authorizations, then does the authorization while holding the check's TimedLock.
        /// </summary>
        [AuditBehavior]
        public async Task<AuthorizePaymentResponse> AuthorizePayment(Payment creditCardPayment)
        {
            // Succeeded stays false unless a branch below fills it in. If CreditCardManager
            // returns null, a failed response is returned without an exception.
            var response = new AuthorizePaymentResponse
            {
                Succeeded = false
            };

            try
            {
                // The table lookup inside this log call runs on every request, and because it sits
                // inside the try block, a failure there is handled by the catch blocks below.
                Log.DebugFormat("AuthorizePayment Called: PaymentId = {0}, SessionId = {1}, CheckId={2}, Amount = {3}, Table Number = {4}, PaymentType = {5}",
                    creditCardPayment.PaymentId,
                    creditCardPayment.SessionId,
                    creditCardPayment.CheckId,
                    creditCardPayment.Amount,
                    _tableManager.GetTableLocationOfDevice(creditCardPayment.DeviceId),
                    creditCardPayment.PaymentType
                );

                Log.DebugFormat(" ValidateSessionWithThrowExceptionOption called");
                Validators.ValidateSessionWithThrowExceptionOption(creditCardPayment.SessionId, true);

                Log.DebugFormat("ValidateWithThrow_UserCanActOnPayment called");
                ValidateWithThrow_UserCanActOnPayment(creditCardPayment);

                Log.DebugFormat("Check if payment type is allowed to process, PaymentType={0}, TransactionType={1}", creditCardPayment.PaymentType, creditCardPayment.TransactionType);
                // Any payment type other than Credit or Alternate is refused, so the default
                // branch of the switch below only ever handles Credit.
                if (creditCardPayment.PaymentType != PaymentType.Credit && creditCardPayment.PaymentType != PaymentType.Alternate)
                {
                    throw new FaultException<RenrotecInvalidPaymentTypeException>(
                        new RenrotecInvalidPaymentTypeException(CommonResource.faultreason_InvalidPaymentType));
                }

                ISessionManager sessionMgr = RenrotecServices.SessionMgr;

                Log.DebugFormat("Getting check");
                // The check is read through RenrotecServices.SessionMgr rather than the injected
                // _sessionManager field.
                var check = sessionMgr.GetCheckById(creditCardPayment.SessionId, creditCardPayment.CheckId);

                // Fails at once with a check-lock fault if another operation holds the check,
                // instead of waiting out the five-second acquisition timeout below.
                if (TimedLock.IsLocked(check.CheckId))
                    throw new FaultException<RenrotecCheckLockException>(new RenrotecCheckLockException(CommonResource.check_payment_lock),
                       CommonResource.faultreason_CheckHasLock);

                // The check number is copied and the amount is validated before the lock is taken,
                // so an overpayment is rejected without locking the check.
                SetCheckNumberOnPayment(creditCardPayment, check);
                ValidateAuthorizationAmountIsNotMoreThanBalanceDue(creditCardPayment, check);

                // Waits up to 5 seconds to get the lock. The lock expires after 120 seconds if it
                // is not released, and disposing it at the end of the using block releases it.
                using (TimedLock.Lock(check.CheckId, acquisitionTimeout: TimeSpan.FromSeconds(5), expirationTimeout: TimeSpan.FromSeconds(120), lockOriginator: LockOriginator.AuthorizePayment, deviceId: null))
                {
                    switch (creditCardPayment.PaymentType)
                    {
                        case PaymentType.Alternate:
                            await ProcessAlternateAuthorizationAsync(creditCardPayment, check, response);
                            break;
                        default:
                            // Credit authorization goes through the card manager. A non-null
                            // result is copied into the response whether or not it succeeded.
                            var result = await CreditCardManager.CreateInstance().AuthorizePaymentAsync(creditCardPayment);

                            if (result != null)
                            {
                                TransferResult(response, result, creditCardPayment);

                                // Passes the offline queue id back to the caller when the
                                // authorization was queued instead of sent.
                                if (result.PaymentInfo.OfflineQueuedPaymentId != null)
                                    response.OfflineQueuedPaymentId = result.PaymentInfo.OfflineQueuedPaymentId.Value;

                                // Rewards accrue whenever a result comes back. This does not
                                // depend on result.Succeeded.
                                AccrueRewards(creditCardPayment, check);
                            }
                            break;
                    }
                    // Blocks the thread for 200 ms while the check lock is still held, so the lock
                    // is released only after this pause.
                    Thread.Sleep(200);
                }
            }
            catch (ArgumentException ex)
            {
                Log.Error("AuthorizePayment ArgumentException", ex);
                // Argument errors from any step become an invalid-request fault that carries the
                // original message.
                throw new FaultException<RenrotecInvalidPaymentRequestException>(new RenrotecInvalidPaymentRequestException(ex.Message));
            }
            catch (FaultException ex)
            {
                // Faults thrown above, such as the lock, payment-type and overpayment faults, are
                // logged and rethrown unchanged. This catch must stay before the general one, or
                // those faults would be rewrapped.
                Log.Error(ex);
                throw;
            }
            catch (Exception ex)
            {
                Log.Error(ex);
                // Any other error is rethrown as a plain Exception. It carries the inner
                // exception's message when there is one, and otherwise its own message.
                throw new Exception(ex.InnerException?.Message ?? ex.Message);
            }

            return response;
        }

        /// <summary>
        /// Rejects a payment on a Sale check when the unpaid balance, which includes existing
        /// authorizations, minus the payment amount is below zero. For example, a balance of 40.00
        /// and an amount of 45.00 give -5.00 and throw, while 40.00 gives zero and passes. Checks
        /// of any other transaction type are not checked.
        /// </summary>
        private static void ValidateAuthorizationAmountIsNotMoreThanBalanceDue(Payment creditCardPayment, Check check)
        {
            Log.DebugFormat("UnpaidBalanceWithAuths: {0} Payment Amount: {1}", CyvoFen.OrderEntry.CalculationEngine.CheckExtensions.UnpaidBalanceIncludeAuthorizations(check), creditCardPayment.Amount);

            if (CyvoFen.OrderEntry.CalculationEngine.CheckExtensions.UnpaidBalanceIncludeAuthorizations(check) - creditCardPayment.Amount < 0 &&
                check.TransactionType == CheckTransactionType.Sale)
            {
                throw new FaultException<RenrotecInvalidPaymentRequestException>(
                       new RenrotecInvalidPaymentRequestException(
                           CommonResource.check_overpayment),
                       CommonResource.faultreason_InvalidCheck);
            }
        }


        /// <summary>
        /// Pre-authorizes a Cash or Credit payment without locking the check and without checking
        /// the balance. For any other payment type, neither switch branch runs and an unsuccessful
        /// response is returned without an error.
        /// </summary>
        public async Task<PreAuthorizePaymentResponse> PreAuthorizePayment(Payment creditCardPayment)
        {
            var response = new PreAuthorizePaymentResponse();
            response.Succeeded = false;

            try
            {
                Log.DebugFormat("PreAuthorizePayment Called: PaymentId = {0}, SessionId = {1}, Amount = {2}, Table Number = {3}",
                    creditCardPayment.PaymentId,
                    creditCardPayment.SessionId,
                    creditCardPayment.Amount,
                    _tableManager.GetTableLocationOfDevice(creditCardPayment.DeviceId)
                );

                Validators.ValidateSessionWithThrowExceptionOption(creditCardPayment.SessionId, true);

                ValidateWithThrow_UserCanActOnPayment(creditCardPayment);

                switch (creditCardPayment.PaymentType)
                {
                    case PaymentType.Cash:
                        // Cash pre-authorization is handled locally by CashManager through the
                        // injected session manager.
                        var cashManager = new CashManager(_sessionManager);
                        var result = cashManager.PreAuthorizePayment(creditCardPayment);

                        if (result  != null)
                        {
                            response.PaymentId = result.PaymentInfo.PaymentId;
                            response.PaymentNumber = result.PaymentInfo.PaymentNumber;
                            response.PaymentType = result.PaymentInfo.PaymentType;
                            response.PaymentStatus = result.PaymentInfo.PaymentStatus;
                            response.TransactionType = result.PaymentInfo.TransactionType;
                            // For cash, the requested amount is taken from the result's amount
                            // plus tip. The approval code and status text are fixed values set
                            // whatever result.Succeeded holds.
                            response.RequestedAmount = result.PaymentInfo.Amount + result.PaymentInfo.TipAmount;
                            response.ApprovalCode = "CASH";
                            response.StatusMsg = "Approved";
                            response.Timestamp = result.Timestamp;
                            response.Succeeded = result.Succeeded;

                            Log.DebugFormat("PreAuthorizePayment Cash result: PaymentId={0}, PaymentNumber={1}, Succeeded={2}", result.PaymentInfo.PaymentId, result.PaymentInfo.PaymentNumber, result.Succeeded);
                        }
                        break;
                    case PaymentType.Credit:
                        var creditCardResponse = await CreditCardManager.CreateInstance().PreAuthorizePaymentAsync(creditCardPayment);

                        if (creditCardResponse != null)
                        {
                            response.PaymentId = creditCardResponse.PaymentInfo.PaymentId;
                            response.PaymentNumber = creditCardResponse.PaymentInfo.PaymentNumber;
                            response.PaymentType = creditCardResponse.PaymentInfo.PaymentType;
                            response.PaymentStatus = creditCardResponse.PaymentInfo.PaymentStatus;
                            response.TransactionType = creditCardResponse.PaymentInfo.TransactionType;
                            response.ApprovalCode = creditCardResponse.ApprovalCode;
                            response.ReferenceCode = creditCardResponse.ReferenceCode;
                            // For credit, the requested amount comes from the incoming payment,
                            // while the approved amount and balance come from the processor
                            // result.
                            response.RequestedAmount = creditCardPayment.Amount + creditCardPayment.TipAmount;
                            response.ApprovedAmount = creditCardResponse.ApprovedAmount;
                            response.Balance = creditCardResponse.Balance;
                            response.Timestamp = creditCardResponse.Timestamp;
                            response.StatusCode = creditCardResponse.StatusCode;
                            response.StatusMsg = creditCardResponse.StatusMsg;
                            response.Succeeded = creditCardResponse.Succeeded;
                            response.Offline = creditCardResponse.PaymentInfo.Offline;
                            response.CardNumberDisplay = creditCardResponse.PaymentInfo.CardNumberDisplay;
                            // Only the card's last name goes into CardHolder. CardDetails is read
                            // without a null test, so an error here reaches the catch below and is
                            // rethrown.
                            response.CardHolder = creditCardResponse.PaymentInfo.CardDetails.LastName;
                            response.Expiration = creditCardResponse.PaymentInfo.CardDetails.Expiration;

                            if (creditCardResponse.PaymentInfo.OfflineQueuedPaymentId != null)
                                response.OfflineQueuedPaymentId = creditCardResponse.PaymentInfo.OfflineQueuedPaymentId.Value;

                            Log.DebugFormat("PreAuthorizePayment Credit result: PaymentId={0}, PaymentNumber={1}, Succeeded={2}", creditCardResponse.PaymentInfo.PaymentId, creditCardResponse.PaymentInfo.PaymentNumber, creditCardResponse.Succeeded);
                        }
                        break;
                }
            }
            catch (ArgumentException ex)
            {
                Log.Error("PreAuthorizePayment ArgumentException", ex);
                // Argument errors become an invalid-request fault with the original message.
                throw new FaultException<RenrotecInvalidPaymentRequestException>(new RenrotecInvalidPaymentRequestException(ex.Message));
            }
            catch (Exception ex)
            {
                Log.Error(ex);
                // All other errors, including faults, are logged and rethrown unchanged.
                throw;
            }

            return response;
        }

        /// <summary>
        /// Captures a payment on a check while holding the check's TimedLock and an
        /// ObjectLockManager lock. Apart from argument errors, failures are not thrown: the
        /// response is marked unsuccessful and the error message is written to both the response
        /// and the request.
        /// </summary>
        [AuditBehavior]
        public async Task<CapturePaymentResponse> CapturePayment(Payment request)
        {
            Log.DebugFormat("CapturePayment Called: PaymentId={0}, SessionId={1}, CheckId = {2}, Amount={3}, Reference = {4}, Table Number = {5}", request.PaymentId, request.SessionId, request.CheckId, request.Amount, request.ReferenceCode, _tableManager.GetTableLocationOfDevice(request.DeviceId));

            var response = new CapturePaymentResponse();
            response.Succeeded = false;

            try
            {
                // Uses the same check-keyed TimedLock as AuthorizePayment, so a capture and an
                // authorization on one check cannot run at the same time. Unlike AuthorizePayment,
                // it does not fail fast when the check is already locked.
                using (TimedLock.Lock(request.CheckId, acquisitionTimeout: TimeSpan.FromSeconds(5), expirationTimeout: TimeSpan.FromSeconds(120), lockOriginator: LockOriginator.AuthorizePayment, deviceId: null))
                {
                    // Only the general session lookup is used here, without the today-first lookup
                    // used by the charge-update methods.
                    var senderSession = _sessionManager.GetUserSession(request.SessionId);

                    ValidateWithThrow_UserCanActOnPayment(senderSession, request);

                    var check = senderSession.GetCheckById(request.CheckId);

                    if (check == null)
                    {
                        throw new FaultException<RenrotecInvalidCheckException>(new RenrotecInvalidCheckException(string.Format(CommonResource.check_invalid_check, request.CheckId)), CommonResource.faultreason_InvalidCheck);
                    }

                    Log.DebugFormat("UnpaidBalance: {0} Payment Amount: {1}", CyvoFen.OrderEntry.CalculationEngine.CheckExtensions.UnpaidBalance(check), request.Amount);
                    // Uses the unpaid balance without authorizations, unlike AuthorizePayment. For
                    // example, a balance of 30.00 and a capture of 30.00 give zero and pass, while
                    // 31.00 throws on a Sale check. Because this throw is inside the try block,
                    // the general catch turns it into a failed response.
                    if (CyvoFen.OrderEntry.CalculationEngine.CheckExtensions.UnpaidBalance(check) - request.Amount < 0 &&
                        check.TransactionType == CheckTransactionType.Sale)
                    {
                        throw new FaultException<RenrotecInvalidPaymentRequestException>(
                               new RenrotecInvalidPaymentRequestException(
                                   CommonResource.check_overpayment),
                               CommonResource.faultreason_InvalidCheck);
                    }

                    // Fills in the check number only when the caller sent zero and the check has a
                    // number.
                    if (request.CheckNumber == 0 && check.CheckNumber.HasValue) request.CheckNumber = check.CheckNumber.Value;

                    // Stamps the request with the current business date before it is processed.
                    request.BusinessDate = ApplicationSettings.GetCurrentBusinessDateAsDateTimeLocalPleaseDoNotUseThis();

                    // Takes an object lock on the check. The finally block releases it even when a
                    // step before this line has thrown.
                    ObjectLockManager.Instance.TryCreateObjectLock(request.CheckId, 30);

                    switch (request.PaymentType)
                    {
                        case PaymentType.Alternate:
                            var paymentOptionDal = new PaymentOptionDal();
                            var paymentOption = paymentOptionDal.SelectRecordById(request.PaymentOptionId);

                            // An alternate option whose interface is None does nothing: the
                            // response stays unsuccessful and no error is raised.
                            if (paymentOption.Interface != AlternatePaymentModuleInterface.None)
                            {
                                var alternatePaymentController = PaymentControllerFactory.GetAlternatePaymentController(paymentOption.Interface);
                                var options = new DAL.DTO.Payments.PaymentOption()
                                {
                                    RequireCaptureOfPmsCardNumber = paymentOption.RequireCaptureOfPmsCardNumber,
                                    DefaultPmsCardNumber = paymentOption.DefaultPmsCardNumber
                                };

                                // A missing ParentPaymentId is looked up as Guid.Empty. If no
                                // parent is found, the generic exception thrown here becomes a
                                // failed response in the catch below.
                                var parent = check.GetPaymentById(request.ParentPaymentId ?? Guid.Empty);
                                if (parent == null) throw new Exception("Can't find parent payment");

                                // The payment is added to the session before it is posted. If
                                // posting throws, the catch below marks the request Failed.
                                _sessionManager.AddPayment(request.SessionId, request.DeviceId, request);

                                await alternatePaymentController.PostPaymentAsync(request, check, options);

                                // After a successful post, the request becomes an approved sale
                                // and its parent authorization is marked approved.
                                request.TransactionType = TransactionType.Sale;
                                request.TransactionStatus = TransactionState.Approved;
                                parent.TransactionStatus = TransactionState.Approved;
                                response.PaymentId = request.PaymentId;
                                response.PaymentNumber = request.PaymentNumber;
                                response.PaymentType = request.PaymentType;
                                // The status is set to Authorized directly rather than read from
                                // the controller.
                                response.PaymentStatus = AuthorizationStatus.Authorized;
                                response.Succeeded = true;

                                AccrueRewards(request, check);

                                Log.DebugFormat("CapturePayment result: PaymentId={0}, PaymentNumber={1}, Succeeded={2}", request.PaymentId, request.PaymentNumber, true);
                            }
                            break;
                        default:
                            // Credit and every other payment type that is not Alternate are
                            // captured through the card manager.
                            var result = await CreditCardManager.CreateInstance().CapturePaymentAsync(request);

                            if (result != null)
                            {
                                response.PaymentId = result.PaymentInfo.PaymentId;
                                response.PaymentNumber = result.PaymentInfo.PaymentNumber;
                                response.PaymentType = result.PaymentInfo.PaymentType;
                                response.PaymentStatus = result.PaymentInfo.PaymentStatus;
                                response.ApprovalCode = result.ApprovalCode;
                                response.ReferenceCode = result.ReferenceCode;
                                // The requested amount is the request's amount plus its tip. For
                                // example, 40.00 plus 6.00 gives 46.00.
                                response.RequestedAmount = request.Amount + request.TipAmount;
                                response.ApprovedAmount = result.ApprovedAmount;
                                response.Balance = result.Balance;
                                response.Timestamp = result.Timestamp;
                                response.StatusCode = result.StatusCode;
                                response.StatusMsg = result.StatusMsg;
                                response.Succeeded = result.Succeeded;
                                response.Offline = result.PaymentInfo.Offline;
                                response.CardNumberDisplay = result.PaymentInfo.CardNumberDisplay;

                                if (result.PaymentInfo.OfflineQueuedPaymentId != null)
                                    response.OfflineQueuedPaymentId = result.PaymentInfo.OfflineQueuedPaymentId.Value;

                                AccrueRewards(request, check);

                                Log.DebugFormat("CapturePayment result: PaymentId={0}, PaymentNumber={1}, Succeeded={2}", result.PaymentInfo.PaymentId, result.PaymentInfo.PaymentNumber, result.Succeeded);
                            }
                            break;
                    }
                }
            }
            catch (ArgumentException ex)
            {
                // Argument errors still become an invalid-request fault, unlike other errors,
                // which are returned in the response.
                Log.Error(ex);
                throw new FaultException<RenrotecInvalidPaymentRequestException>(new RenrotecInvalidPaymentRequestException(ex.Message));
            }
            catch (Exception ex)
            {
                Log.Error(ex);
                // The error text is written to both the response and the request, and the request
                // is marked Failed, so the caller's payment object reflects the failure.
                response.Succeeded = false;
                response.StatusMsg = ex.Message;
                request.AuthorizationMessage = ex.Message;
                request.PaymentStatus = AuthorizationStatus.Failed;
            }
            finally
            {
                // Releases the object lock in every case. The TimedLock has already been released
                // when its using block was left.
                ObjectLockManager.Instance.ReleaseObjectLock(request.CheckId);
            }

            return response;
        }
    }
}
