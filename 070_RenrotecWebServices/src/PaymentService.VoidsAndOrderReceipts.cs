/*
 * Voids payments on a check and prints order, authorization and payment receipts for the payment
 * web service. VoidPayment checks the caller and the check lock, takes a per-check TimedLock, and
 * sends the request by payment type to the cash, credit card, gift card, deposit or alternate
 * payment code. It then copies that result into one VoidPaymentResponse. The order receipt methods
 * find the session through SearchManager and print through PrintEngineManager. The all-checks
 * variants loop over the session's non-void checks and call the single-check method, which also
 * raises a PrintReceipt alert after each print. GetPaymentReasonsList turns the stored reason
 * records into DTOs.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.ServiceModel;
using Audit.WCF;
using AutoMapper;
using Renrotec.AlertManagement.Enums;
using Renrotec.AlertManagement.Interfaces;
using Renrotec.Common;
using Renrotec.Common.Exceptions;
using Renrotec.Common.Exceptions.Resources;
using Renrotec.Common.Infrastructure;
using Renrotec.Common.Session;
using Renrotec.Common.Utilities;
using Renrotec.DAL;
using Renrotec.DAL.Configuration;
using Renrotec.DAL.DTO;
using Renrotec.DAL.DTO.DataCards.GiftCards;
using Renrotec.DAL.DTO.MenuItems;
using Renrotec.DAL.DTO.Payments;
using Renrotec.DAL.Mapper.Configuration;
using Renrotec.DAL.Mapper.Payment;
using Renrotec.OrderManagement;
using Renrotec.OrderManagement.Data;
using Renrotec.PaymentManagement;
using Renrotec.PaymentManagement.Objects;
using Renrotec.PaymentProcessor;
using Renrotec.PrintEngine.PrintManagement;
using Renrotec.PrintEngine.PrintManagement.Data;
using Renrotec.SessionManagement;
using Renrotec.TableManagement;
using Renrotec.WebServices.Data;
using Renrotec.WebServices.Performance;
using Renrotec.WebServices.WCF;
using log4net;
using CyvoFen.OrderEntry.PmsManagement;
using Payment = Renrotec.DAL.DTO.Payments.Payment;
using PaymentReason = Renrotec.DAL.DTO.Payments.PaymentReason;
using TransactionType = Renrotec.DAL.DTO.Payments.TransactionType;
using InterfaceTypes = Renrotec.DAL.DTO.Payments.PaymentOptionInterface;

namespace Renrotec.WebServices
{
    // The class attributes below repeat those on PaymentService.cs (same partial class); kept as comments.
    // [SaveOperationContextInSynchronizationContext]
    // [LogUnhandledExceptions]
    // [PerformanceCounters(
    //     "Renrotec.WebServices.PaymentService",
    //     "RENROTEC Payment web service API"
    // )]
    public partial class PaymentService : IPaymentService
    {

        /// <summary>
        /// Voids one payment on a check. Order of steps: validate the caller, refuse a check that
        /// is already locked, load the check, copy its number onto the request, then dispatch by
        /// PaymentType while holding the check lock. The response starts with Succeeded false, so a
        /// payment type with no case, or a manager that returns null, still yields a failed
        /// response rather than an exception.
        /// </summary>
        [AuditBehavior]
        public async System.Threading.Tasks.Task<VoidPaymentResponse> VoidPayment(Payment request)
        {
            if (request == null)
                throw new ArgumentNullException("method parameter is null:  request");

            Log.DebugFormat("VoidPayment Called: PaymentId={0}, ParentPaymentId={1}, SessionId={2}, CheckId={3}, PayType={4}",
                request.PaymentId, request.ParentPaymentId, request.SessionId, request.CheckId, request.PaymentType);

            // Runs before the lock test and before the check is loaded, so a caller that fails
            // validation never touches the check or its lock.
            ValidateWithThrow_UserCanActOnPayment(request);

            // This early check turns a check that is already locked into a RenrotecCheckLockException
            // fault. Another request can still take the lock between this test and the Lock call
            // below.
            if (TimedLock.IsLocked(request.CheckId))
            {
                Log.ErrorFormat("Unable to void payment. Check is locked. CheckId={0}.", request.CheckId);
                throw new FaultException<RenrotecCheckLockException>(new RenrotecCheckLockException(CommonResource.check_payment_lock),
                    CommonResource.faultreason_CheckHasLock);
            }
            var sessionMgr = RenrotecServices.SessionMgr;
            // The check is read from the session before the lock is taken. The payment cases below
            // read parent payments from this same object.
            var check = sessionMgr.GetCheckById(request.SessionId, request.CheckId);

            // Copies the check's number onto the request so the managers below receive a payment
            // that carries it.
            SetCheckNumberOnPayment(request, check);
            
            var response = new VoidPaymentResponse { Succeeded = false };
            try
            {
                // The lock is held across every await in the switch. The using block releases it
                // when the block exits, whether normally or by an exception, so a failed void does
                // not leave the check locked.
                using (TimedLock.Lock(request.CheckId))
                {
                    Log.DebugFormat("Lock obtained {0}.", request.CheckId);

                    switch (request.PaymentType)
                    {
                        case PaymentType.PaidOut:
                            CashPaymentResponse cmResult = null;

                            // Paid-out voids look up the payment option to decide between the
                            // native cash path and an alternate interface. TransactionType is set
                            // to Void before either path, so the CashManager call sees a void
                            // request.
                            var paymentDal = new PaymentOptionDal();
                            var paymentOption = paymentDal.SelectRecordById(request.PaymentOptionId);
                            request.TransactionType = TransactionType.Void;

                            // A non-native interface goes through an alternate payment controller.
                            // That controller gets only the two PMS card-number settings, copied
                            // into a new PaymentOption.
                            if(paymentOption.Interface != InterfaceTypes.Native)
                            {
                                var options = new Renrotec.DAL.DTO.Payments.PaymentOption()
                                {
                                    DefaultPmsCardNumber = paymentOption.DefaultPmsCardNumber,
                                    RequireCaptureOfPmsCardNumber = paymentOption.RequireCaptureOfPmsCardNumber
                                };

                                // The alternate void proceeds only when a parent payment id is
                                // given and that parent exists with Success or PartialSuccess. In
                                // any other case nothing is voided, cmResult stays null, and the
                                // response keeps Succeeded false.
                                if (request.ParentPaymentId != null)
                                {
                                    var parent = check.GetPaymentById(request.ParentPaymentId.Value);
                                    if (parent != null &&
                                        (parent.TransactionStatus == TransactionState.Success ||
                                        parent.TransactionStatus == TransactionState.PartialSuccess))
                                    {
                                        var cm = new CashManager(_sessionManager);
                                        cmResult = cm.VoidPayment(request.SessionId, request.DeviceId, request);
                                        // The cash void result is marked failed until the
                                        // alternate controller's VoidPaymentAsync completes
                                        // without throwing. Only after that is it set to true.
                                        cmResult.Succeeded = false;

                                        // Before the alternate controller is called, the request
                                        // is handed over as Approved with TransactionState.None.
                                        request.PaymentStatus = AuthorizationStatus.Approved;
                                        request.TransactionStatus = TransactionState.None;

                                        var alternateController = PaymentControllerFactory.GetAlternatePaymentController(paymentOption.Interface);
                                        await alternateController.VoidPaymentAsync(request, check, options);
                                        cmResult.Succeeded = true;
                                    }
                                }
                            }
                            else
                            {
                                var cm = new CashManager(_sessionManager);
                                cmResult = cm.VoidPayment(request.SessionId, request.DeviceId, request);
                                // On the native path the request is marked Voided once CashManager
                                // returns.
                                request.TransactionStatus = TransactionState.Voided;
                            }

                            if (cmResult != null)
                            {
                                response.PaymentId = cmResult.PaymentInfo.PaymentId;
                                response.PaymentNumber = cmResult.PaymentInfo.PaymentNumber;
                                response.PaymentType = cmResult.PaymentInfo.PaymentType;
                                response.PaymentStatus = cmResult.PaymentInfo.PaymentStatus;
                                // Paid-out amounts are always reported as negative whatever sign
                                // the payment has. For example, Amount 20 and TipAmount 5 give
                                // RequestedAmount -25, and an ApprovedAmount of -25 or 25 also
                                // becomes -25.
                                response.RequestedAmount = Math.Abs(cmResult.PaymentInfo.Amount + cmResult.PaymentInfo.TipAmount)*-1;
                                response.ApprovedAmount = Math.Abs(cmResult.ApprovedAmount)*-1;
                                response.ReferenceCode = request.ReferenceCode;
                                // Both the native and the alternate paid-out paths report the
                                // fixed approval code "ALTERNATE", and both report the same "Void
                                // Approved" message.
                                response.ApprovalCode = "ALTERNATE";
                                response.StatusMsg = "Void Approved";
                                response.Timestamp = cmResult.Timestamp;
                                response.Succeeded = cmResult.Succeeded;

                                Log.DebugFormat(
                                    "Void alternate result: PaymentId={0}, PaymentNumber={1}, Succeeded={2}",
                                    cmResult.PaymentInfo.PaymentId, cmResult.PaymentInfo.PaymentNumber,
                                    cmResult.Succeeded
                                    );
                            }

                            break;

                        case PaymentType.Cash:
                            var cashManager = new CashManager(_sessionManager);
                            // Cash voids use the same CashManager.VoidPayment call as the native
                            // paid-out path. The amounts below are copied as they are, not forced
                            // negative.
                            var cashResult = cashManager.VoidPayment(request.SessionId, request.DeviceId, request);

                            if (cashResult != null)
                            {
                                response.PaymentId = cashResult.PaymentInfo.PaymentId;
                                response.PaymentNumber = cashResult.PaymentInfo.PaymentNumber;
                                response.PaymentType = cashResult.PaymentInfo.PaymentType;
                                response.PaymentStatus = cashResult.PaymentInfo.PaymentStatus;
                                // RequestedAmount is the payment amount plus tip, for example 20 +
                                // 5 = 25.
                                response.RequestedAmount = cashResult.PaymentInfo.Amount + cashResult.PaymentInfo.TipAmount;
                                response.ApprovedAmount = cashResult.ApprovedAmount;
                                response.ReferenceCode = request.ReferenceCode;
                                response.ApprovalCode = "CASH";
                                response.StatusMsg = "Void Approved";
                                response.Timestamp = cashResult.Timestamp;
                                response.Succeeded = cashResult.Succeeded;

                                Log.DebugFormat(
                                    "Void cash result: PaymentId={0}, PaymentNumber={1}, Succeeded={2}",
                                    cashResult.PaymentInfo.PaymentId, cashResult.PaymentInfo.PaymentNumber,
                                    cashResult.Succeeded
                                    );
                            }
                            break;

                        case PaymentType.Credit:
                            Payment voidCreditPayment = null;
                            var ccMgr = CreditCardManager.CreateInstance();
                            // The parent payment is looked up only when ParentPaymentId is set.
                            // Without it, voidCreditPayment stays null and the plain payment void
                            // is used.
                            if (request.ParentPaymentId != null)
                            {
                                voidCreditPayment = check.GetPaymentById(request.ParentPaymentId.Value);
                            }

                            CreditCardResponse ccResult;
                            // A parent that is a Refund with Success or PartialSuccess status gets
                            // its refund voided. Every other case, including a missing parent or a
                            // failed refund, goes to VoidPaymentAsync.
                            if (voidCreditPayment != null 
                                && voidCreditPayment.TransactionType == TransactionType.Refund 
                                && (voidCreditPayment.TransactionStatus == TransactionState.Success 
                                    || voidCreditPayment.TransactionStatus == TransactionState.PartialSuccess))
                            {
                                ccResult = await ccMgr.VoidRefundAsync(request.SessionId, request.DeviceId, request);
                            }
                            else
                            {
                                ccResult = await ccMgr.VoidPaymentAsync(request.SessionId, request.DeviceId, request);
                            }

                            if (ccResult != null)
                            {
                                // For credit voids every field, including amounts, reference code
                                // and status, comes from the card manager's result rather than
                                // from the request.
                                response.ApprovalCode = ccResult.ApprovalCode;
                                response.RequestedAmount = ccResult.RequestedAmount;
                                response.ApprovedAmount = ccResult.ApprovedAmount;
                                response.Message = ccResult.Message;
                                response.PaymentId = ccResult.PaymentInfo.PaymentId;
                                response.PaymentNumber = ccResult.PaymentInfo.PaymentNumber;
                                response.PaymentStatus = ccResult.PaymentInfo.PaymentStatus;
                                response.PaymentType = ccResult.PaymentInfo.PaymentType;
                                response.ReferenceCode = ccResult.ReferenceCode;
                                response.StatusCode = ccResult.StatusCode;
                                response.StatusMsg = ccResult.StatusMsg;
                                response.Succeeded = ccResult.Succeeded;

                                Log.DebugFormat(
                                    "Void credit result: ApprovalCode={0}, RequestedAmount={1}, Succeeded={2}, PaymentNumber={3}",
                                    ccResult.ApprovalCode, ccResult.RequestedAmount, ccResult.Succeeded,
                                    ccResult.PaymentInfo.PaymentNumber
                                    );
                            }

                            break;

                        case PaymentType.GiftCard:

                            // A request without a UserId is passed to the gift card manager as
                            // Guid.Empty.
                            var userId = Guid.Empty;
                            if (request.UserId != null)
                            {
                                userId = request.UserId.Value;
                            }

                            // Gift card voids use the injected _giftCardManager and _configuration
                            // rather than a new manager instance.
                            var gmResult = await _giftCardManager.VoidPaymentAsync(_configuration,request, userId);
                            if (gmResult != null)
                            {
                                response.ApprovalCode = gmResult.AuthorizationCode;
                                // The gift card result supplies only the authorization, amount and
                                // response fields. The requested amount and the payment identity
                                // and status are taken from the request, with the amount computed
                                // as Amount plus TipAmount.
                                response.RequestedAmount = request.Amount + request.TipAmount;
                                response.ApprovedAmount = gmResult.ApprovedAmount;
                                response.Message = gmResult.ResponseText;
                                response.PaymentId = request.PaymentId;
                                response.PaymentNumber = request.PaymentNumber;
                                response.PaymentStatus = request.PaymentStatus;
                                response.PaymentType = request.PaymentType;
                                // The authorization code also serves as the reference code here.
                                response.ReferenceCode = gmResult.AuthorizationCode;
                                // The numeric response code is formatted with the invariant
                                // culture, so StatusCode does not depend on the server's locale.
                                response.StatusCode = gmResult.ResponseCode.ToString(CultureInfo.InvariantCulture);
                                response.StatusMsg = gmResult.ResponseText;
                                response.Succeeded = gmResult.Succeeded;

                                Log.DebugFormat(
                                    "Void credit result: ApprovalCode={0}, ApprovedAmount={1}, Succeeded={2}, PaymentNumber={3}",
                                    gmResult.AuthorizationCode, gmResult.ApprovedAmount, gmResult.Succeeded,
                                    request.PaymentNumber
                                    );
                            }
                            break;

                        case PaymentType.Deposit:
                            // Deposit voids run synchronously through DepositManager with the
                            // request alone. No session or device id is passed.
                            var dm = DepositManager.CreateInstance();
                            var dmResult = dm.ProcessVoidPayment(request);

                            if (dmResult != null)
                            {
                                response.PaymentId = dmResult.PaymentInfo.PaymentId;
                                response.PaymentNumber = dmResult.PaymentInfo.PaymentNumber;
                                response.PaymentType = dmResult.PaymentInfo.PaymentType;
                                response.PaymentStatus = dmResult.PaymentInfo.PaymentStatus;
                                // As with paid-outs, deposit amounts are forced negative. For
                                // example, Amount 40 and TipAmount 0 give RequestedAmount -40.
                                response.RequestedAmount = Math.Abs(dmResult.PaymentInfo.Amount + dmResult.PaymentInfo.TipAmount)*-1;
                                response.ApprovedAmount = Math.Abs(dmResult.Amount) * -1;
                                response.ReferenceCode = request.ReferenceCode;
                                response.ApprovalCode = "DEPOSIT";
                                response.StatusMsg = "Void Approved";
                                response.Timestamp = dmResult.Timestamp;
                                response.Succeeded = dmResult.Succeeded;

                                Log.DebugFormat(
                                    "Void deposit result: PaymentId={0}, PaymentNumber={1}, Succeeded={2}, PaymentNumber={3}",
                                    dmResult.PaymentInfo.PaymentId, dmResult.PaymentInfo.PaymentNumber,
                                    dmResult.Succeeded, dmResult.PaymentInfo.PaymentNumber
                                    );
                            }
                            break;

                        default:
                            // Any other payment type only logs an error. The caller gets the
                            // default response with Succeeded false.
                            Log.Error("Refund does not support the payment type.");
                            break;
                    }
                }

                // This log line is reached only when the locked block finishes without throwing.
                Log.DebugFormat("Lock released {0}.", request.CheckId);
            }
            catch (Exception ex) {
                // The exception is logged and then rethrown with `throw;`, which keeps its
                // original stack trace. The lock has already been released by the using block at
                // this point.
                Log.Error(ex);
                throw;
            }

            return response;
        }

        /// <summary>
        /// Copies the check number only when the check has one; otherwise the request keeps
        /// whatever CheckNumber it already had. The check passed in must not be null.
        /// </summary>
        private static void SetCheckNumberOnPayment(Payment request, Check check)
        {
            if (check.CheckNumber.HasValue) request.CheckNumber = check.CheckNumber.Value;
        }

        /// <summary>
        /// Reads every payment reason record and maps each one with AutoMapper into the DTO type.
        /// With no records it returns an empty list. Any failure is logged and rethrown.
        /// </summary>
        public IList<PaymentReason> GetPaymentReasonsList(Guid deviceId)
        {
            try
            {
                var dal = new PaymentReasonDal();
                var paymentReasons = dal.SelectRecordAll();
                var rList = new List<PaymentReason>();
                foreach (var paymentReason in paymentReasons)
                {
                    var rPaymentReason = Mapper.Map<Renrotec.DAL.PaymentReason, PaymentReason>(paymentReason);
                    rList.Add(rPaymentReason);
                }

                return rList;
            }
            catch (Exception ex)
            {
                Log.Error(ex);
                throw;
            }
        }

        /// <summary>
        /// Prints one order receipt and then raises a PrintReceipt alert for the session. It
        /// returns true when both steps finish; any failure comes back as an exception instead.
        /// </summary>
        [AuditBehavior]
        public bool RequestPrintedOrderReceipt(
            Guid sessionId,
            Guid deviceId,
            Guid checkId,
            bool includeSuspenseItems,
            bool includeBalanceDue,
            bool? includePaymentAmount,
            decimal? paymentAmount,
            Guid languageId,
            bool showSentForPrepOn = false)
        {
            Log.DebugFormat(
                "RequestPrintedOrderReceipt: sessionId={0}, deviceId={1}, checkId={2} includeSuspenseItems={3} includeBalanceDue={4} includePaymentAmount={5} paymentAmount={6}",
                sessionId, deviceId, checkId, includeSuspenseItems, includeBalanceDue, includePaymentAmount, paymentAmount);

            // The session lookup happens outside the try block, so an exception from it propagates
            // without being logged here.
            var foundSessionResult = SearchManager.FindSessionBySessionId(sessionId, true);

            try
            {
                // An advance order session with no checks prints an advance order receipt. In that
                // case checkId and the suspense, balance and payment-amount options are not used.
                if (foundSessionResult.UserSession.IsAdvanceOrderWithoutChecks)
                {
                    PrintEngineManager.Instance.PrintAdvanceOrderReceipt(foundSessionResult.UserSession, deviceId, languageId, showSentForPrepOn);
                }
                else
                {
                    PrintEngineManager.Instance.PrintOrderReceipt(
                        foundSessionResult.UserSession,
                        deviceId,
                        checkId,
                        includeSuspenseItems,
                        includeBalanceDue,
                        includePaymentAmount ?? false,
                        paymentAmount ?? 0m,
                        languageId,
                        showSentForPrepOn
                        );
                }
                // The alert is raised only after the print call returns without throwing.
                _alertManager.TryAlert(sessionId,AlertEventType.PrintReceipt);
            }
            catch (Exception ex)
            {
                Log.Error(ex);
                // When the caught exception wraps another, the inner exception is thrown to the
                // caller instead of the wrapper. Otherwise the caught exception is rethrown
                // unchanged.
                if(ex.InnerException != null) throw ex.InnerException;
                throw;
            }

            return true;
        }

        /// <summary>
        /// Prints an order receipt for every check in the session except voided checks. Each check
        /// goes through RequestPrintedOrderReceipt, so each print raises its own alert, and an
        /// exception on one check stops the checks after it.
        /// </summary>
        public void RequestPrintedOrderReceiptForAllChecksOnSession(
            Guid sessionId,
            Guid deviceId,
            bool includeSuspenseItems,
            bool includeBalanceDue,
            bool? includePaymentAmount,
            decimal? paymentAmount,
            Guid languageId)
        {
            Log.DebugFormat(
                "RequestPrintedOrderReceipt: sessionId={0}, deviceId={1}, includeSuspenseItems={2} includeBalanceDue={3} includePaymentAmount={4} paymentAmount={5}",
                sessionId, deviceId, includeSuspenseItems, includeBalanceDue, includePaymentAmount, paymentAmount);

            // UserSession is read directly from the search result. If it is null, nothing is
            // printed and the method returns normally.
            var session = SearchManager.FindSessionBySessionId(sessionId, true).UserSession;

            if (session != null)
            {
                foreach (
                    var check in
                        session.Checks.Where(
                            c => c.TransactionType != CheckTransactionType.VoidCheck))
                {
                    RequestPrintedOrderReceipt(sessionId, deviceId, check.CheckId, includeSuspenseItems,
                        includeBalanceDue, includePaymentAmount, paymentAmount,
                        languageId,
                        false // we do not want to show UPDATE on order receipts that where sent to printers
                        );
                }
            }
        }

        /// <summary>
        /// Works like the all-checks method above, but takes the showSentForPrepOn flag for each
        /// check from the dictionary instead of always using false.
        /// </summary>
        [AuditBehavior]
        public void RequestPrintedOrderReceiptForAllChecksOnSessionSentTime(
            Guid sessionId,
            Guid deviceId,
            bool includeSuspenseItems,
            bool includeBalanceDue,
            bool? includePaymentAmount,
            decimal? paymentAmount,
            Guid languageId,
            Dictionary<Guid, bool> checksAndShowSentForPrepOnFlag)
        {
            Log.DebugFormat(
                "RequestPrintedOrderReceipt: sessionId={0}, deviceId={1}, includeSuspenseItems={2} includeBalanceDue={3} includePaymentAmount={4} paymentAmount={5}",
                sessionId, deviceId, includeSuspenseItems, includeBalanceDue, includePaymentAmount, paymentAmount);

            var session = SearchManager.FindSessionBySessionId(sessionId, true).UserSession;

            if (session != null)
            {
                foreach (
                    var check in
                        session.Checks.Where(
                            c => c.TransactionType != CheckTransactionType.VoidCheck))
                {
                    bool flag;
                    // A check with no entry in the dictionary gets false. With a dictionary of {A:
                    // true}, check A prints with the flag and every other check prints without it.
                    if (!checksAndShowSentForPrepOnFlag.TryGetValue(check.CheckId, out flag))
                        flag = false;

                    RequestPrintedOrderReceipt(sessionId, deviceId, check.CheckId, includeSuspenseItems,
                        includeBalanceDue, includePaymentAmount, paymentAmount,
                        languageId,
                        flag
                        );
                }
            }
        }

        /// <summary>
        /// Prints a receipt for the session through PrintOrderReceipt with suspense items and
        /// balance due included, payment amount excluded, a zero amount and showSentForPrepOn
        /// false. It returns true when the print call does not throw.
        /// </summary>
        public bool RequestPrintedOrderReceiptForSuspenseListReceipt(Guid sessionId, Guid deviceId, Guid languageId)
        {
            Log.DebugFormat("RequestPrintedOrderReceiptForSuspenseListReceipt: sessionId={0}, deviceId={1}", sessionId,
                deviceId);

            var foundSessionResult = SearchManager.FindSessionBySessionId(sessionId, true);
            PrintEngineManager.Instance.PrintOrderReceipt(foundSessionResult.UserSession, deviceId, Guid.Empty, true, true, false, 0, languageId, false);
            return true;
        }

        /// <summary>
        /// Prints the authorization receipts for one card payment. It first stores the supplied
        /// receipt data on the payment if the payment has none, then asks the print engine to print
        /// by session, check and payment id.
        /// </summary>
        public bool RequestPrintedAuthorizationReceipts(Guid sessionId, Guid deviceId, Receipt receipt, Guid languageId)
        {
            Log.DebugFormat("RequestPrintedAuthorizationReceipts: sessionId={0}, deviceId={1}, checkId={2}, ApprovalCode={3}, PaymentId={4}",
                                sessionId, deviceId, receipt.CheckId, receipt.ApprovalCode, receipt.PaymentId);

            try
            {
                // The session is validated before it is read. The true argument selects the
                // throwing behaviour of this validator, going by its name.
                Validators.ValidateSessionWithThrowExceptionOption(sessionId, true);
                var userSession = _sessionManager.GetUserSession(sessionId);

                // The check must belong to this session. A check that is missing or has an empty
                // id is turned into an invalid-check fault.
                var check = userSession.Checks.Where(c => c.CheckId == receipt.CheckId).FirstOrDefault();

                if (check == null || ObjUtils.IsEmpty(check.CheckId))
                {
                    throw new FaultException<RenrotecInvalidCheckException>(
                        new RenrotecInvalidCheckException(
                            string.Format(CommonResource.check_invalid_check, deviceId)),
                        CommonResource.faultreason_InvalidCheck);
                }

                var payment = check.GetPaymentById(receipt.PaymentId);

                // Cash payments have no authorization receipt. The method returns false without
                // updating the payment or printing anything.
                if (payment.PaymentType == PaymentType.Cash)
                {
                    Log.Warn("Attempting to print a Auth Receipt for cash transaction");
                    return false; //Cash Transactions not supported
                }

                // Receipt data that is already on the payment is kept. The supplied receipt is
                // used only to fill an empty ReceiptInfo.
                if (payment.ReceiptInfo == null) payment.ReceiptInfo = receipt;
                // The payment is updated in the session before printing, because the print call
                // receives only ids and not the payment object.
                userSession.UpdatePayment(payment);
                PrintEngineManager.Instance.PrintPaymentAuthorizationReceipts(sessionId, deviceId, receipt.CheckId,
                    receipt.PaymentId, languageId);

                return true;
            }
            catch (Exception) //If an Exception is generated here it will cause issues with the rest of the print job
            {
                throw;
            }
        }

        #region --- Multi Payment Receipt Printing ---
        /// <summary>
        /// Prints a payment receipt for each receipt in the list, in order, by delegating to
        /// RequestPrintedPaymentReceipt. A null or empty list prints nothing. The method returns
        /// true in every case unless one of the calls throws, and a throw stops the receipts after
        /// it.
        /// </summary>
        public bool RequestPrintedPaymentsReceipts(Guid sessionId, Guid deviceId, List<Receipt> receipts, bool includeOrderReceipt, Guid? userId, Guid languageId)
        {
            if (receipts != null && receipts.Any())
            {
                foreach (var receipt in receipts)
                {
                    RequestPrintedPaymentReceipt(sessionId, deviceId, receipt, includeOrderReceipt, userId,
                        languageId);
                }
            }

            return true;
        }
        #endregion
    }
}
