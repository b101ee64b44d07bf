/*
 * Exposes the service operations that print or email receipts for check payments, gift cards, a
 * card on file and event tickets, and that read, stage and update payments. Most operations first
 * resolve the user session through the session manager and validate the session, device and
 * calling user. They then find the check or payment and hand the work to the shared
 * PrintEngineManager instance. After a successful print, the payment and gift card paths raise an
 * application message through RequestPrintedReceiptSDS. The pending payment operations change
 * session payments only while holding a TimedLock on the check, then publish the changed payments
 * through CreditCardManager.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;
using System.Threading.Tasks;
using Newtonsoft.Json;
using NodaTime;
using CyvoFen.OrderEntry.ScaleManagement;
using Renrotec.Common.Events;
using Renrotec.Common.Exceptions;
using Renrotec.PrintEngine.PrintManagement;
using Renrotec.MemberManagement;
using Renrotec.MessageManagement;
using Renrotec.DAL.Mapper.ApplicationMessage;
using Renrotec.DAL.DTO;
using Renrotec.CacheManagement;
using Renrotec.DAL.DTO.OrderItems;
using Renrotec.DAL.DTO.Payments;
using Renrotec.DAL.DTO.Management;
using Renrotec.DAL.DTO.Table;
using Renrotec.DAL.DTO.Configuration;
using Renrotec.DAL.DTO.DataCards.CreditCards;
using Renrotec.DAL.DTO.DataCards.GiftCards;
using Renrotec.WebServices.Performance;
using Renrotec.WebServices.WCF;
using OrderItem = Renrotec.DAL.DTO.OrderItems.OrderItem;
using OrderTransactionType = Renrotec.DAL.DTO.OrderTransactionType;
using RenrotecExceptionStrings = Renrotec.Common.Exceptions.Resources.CommonResource;
using Renrotec.CouponManagement;
using Renrotec.DailyManagement;
using Renrotec.VaultManagement;
using Renrotec.PaymentManagement;
using Renrotec.Common;
using Renrotec.Common.Infrastructure;
using Renrotec.Common.Session;
using Renrotec.Common.Utilities;
using Renrotec.Common.Utils;
using log4net;
using Renrotec.ScheduleManagement;
using CyvoFen.Framework.Core;

namespace Renrotec.WebServices {
    public partial class PaymentService : IPaymentService {
        #region Payment
        /// <summary>
        /// Finds the check in the session and stores or refreshes the payment's receipt data. It
        /// then prints the receipt or queues an email job, depending on the receipt's destination.
        /// </summary>
        [Audit.WCF.AuditBehaviorAttribute]
        public bool RequestPrintedPaymentReceipt(Guid sessionId, Guid deviceId, Receipt receipt, bool includeOrderReceipt, Guid? userId, Guid languageId)
        {
            Log.DebugFormat(
                "RequestPrintedPaymentReceipt: sessionId={0}, deviceId={1}, checkId={2}, ApprovalCode={3}, PaymentId={4}, includeOrderReceipt={5}, userId={6}",
                sessionId, deviceId, receipt.CheckId, receipt.ApprovalCode, receipt.PaymentId, includeOrderReceipt, userId.ToString());
            
            try {
                // Validation runs before the session lookup, so an invalid session fails here
                // instead of at the Checks access below.
                Validators.ValidateSessionWithThrowExceptionOption(sessionId);
                // Get session object
                var session = _sessionManager.GetUserSession(sessionId);
                // Get check from session object
                var check =  session.Checks.Where(c => c.CheckId == receipt.CheckId).FirstOrDefault();

                //throw fault exception: invalid check
                if (check == null || check.CheckId.IsEmpty())
                {
                    // A check not found among the session's open checks is looked up among its
                    // reference checks. The fault is thrown only when neither list holds the id.
                    check = session.ReferenceChecks.Where(c => c.CheckId == receipt.CheckId).FirstOrDefault();
                    if (check == null || check.CheckId.IsEmpty())
                        throw new FaultException<RenrotecInvalidCheckException>(
                            new RenrotecInvalidCheckException(String.Format(RenrotecExceptionStrings.check_invalid_check, deviceId)),
                            RenrotecExceptionStrings.faultreason_InvalidCheck);
                }
                //get payment from check object: implicit access to the private collection in Check object. Embedded update strategy
                var payment = check.GetPaymentById(receipt.PaymentId);

                // The first receipt request stores the whole incoming receipt on the payment.
                // Later requests overwrite only the email address and memo, so every other receipt
                // field keeps the value from the first request.
                if (payment.ReceiptInfo == null)
                {
                    payment.ReceiptInfo = receipt;
                    // This function marks OBJECT payment as modified: modified to Db later. Do not remove it.
                    session.UpdatePayment(payment);
                }
                else
                {
                    //set only email address and memo
                    payment.ReceiptInfo.EmailAddress = receipt.EmailAddress;
                    payment.ReceiptInfo.Memo = receipt.Memo;
                }

                // A destination type other than Printer or Email matches no case and falls through
                // to return true, with nothing printed or emailed.
                switch (receipt.DestinationType) {
                    case ReceiptDestinationType.Printer:
                        // The application message is raised only if the print engine reports
                        // success. It is also raised only when the instance context user id is the
                        // empty Guid, and it carries this check's id and subtotal.
                        if (PrintEngineManager.Instance.PrintPaymentReceipt(session, deviceId, receipt, includeOrderReceipt, languageId)) {
                            //Only create job for POS:
                            if (OrderEntryInstanceContext.UserId == new Guid())
                                RequestPrintedReceiptSDS(ApplicationMessageCode.PRINTEDRECEIPT, sessionId, deviceId, session.LocationId,
                                    new List<Guid>() { check.CheckId }, check.SubTotal);
                        }
                        break;
                    case ReceiptDestinationType.Email:
                        // Email delivery is delegated to CreateEmailJob. No application message is
                        // raised on this path.
                        CreateEmailJob(session, deviceId, receipt, false, languageId);
                        break;
                }
                return true;
            }
            catch (Exception e) {
                // This method does not throw catch RENROTEC
                // specific exceptions unless more specific
                // inforamtion is required. It is intented 
                // as a "catch all" method.
                throw;
            }
        }
        #endregion Payment

        #region GiftCard
        /// <summary>
        /// Prints one gift card receipt for each order item on the check that carries a gift card
        /// transaction. Before printing, each card's stored balance is refreshed from a balance
        /// inquiry.
        /// </summary>
        public bool RequestPrintedGiftCardReceiptsByCheck(Guid sessionId, Guid deviceId, Guid checkId, Guid languageId)
        {
            Log.DebugFormat("RequestPrintedGiftCardReceiptsByCheck Called: SessionId={0}, DeviceId={1}, CheckId={2}", sessionId, deviceId, checkId);
            bool result = true;

            // The session is fetched first because both the device validation and the user
            // permission check take the session object.
            var session = RenrotecServices.SessionMgr.GetUserSession(sessionId);
            Validators.ValidateSessionAndDeviceWithThrowExceptionOption(session, deviceId);
            OrderEntryInstanceContext.ValidateUserCanActOnSession(session);
            var check = session.GetCheckById(checkId);
            if (check == null) {
                Log.ErrorFormat("RequestPrintedGiftCardReceiptsByCheck: Invalid Check: SessionId={0}, DeviceId={1}, checkId={2}", sessionId, deviceId, checkId);
                throw new FaultException<RenrotecInvalidCheckException>(new RenrotecInvalidCheckException(String.Format(RenrotecExceptionStrings.check_not_found, checkId)), RenrotecExceptionStrings.faultreason_InvalidCheck);
            }
            // The filter is lazy and skips items without a gift card transaction. A check with no
            // such items prints nothing and the method returns true.
            var oiList = check.GetOrderItemList().Where(oi => oi.GiftCardTransaction != null);
            foreach (var oi in oiList) {
                //Get ending balance
                GiftCardTransactionResponse giftCardTransactionResponse = this.BalanceInquiryAsync(sessionId, deviceId, oi.GiftCardTransaction.GiftCardInfo).Result;
                // A null response falls back to the stored balance. That makes the comparison
                // below equal, so the refund adjustment path is taken.
                var balance = giftCardTransactionResponse?.GiftCardInfo.Balance ?? oi.GiftCardTransaction.GiftCardInfo.Balance;
                // For example, a stored balance of 20.00 with an inquiry result of 20.00 on a
                // refund item with AdjustedPrice 5.00 becomes 25.00. An inquiry result of 12.00
                // replaces the stored balance with 12.00.
                if (oi.GiftCardTransaction.GiftCardInfo.Balance == balance) { //Proxy was unable to update the server with new Balance, hence we do it ourselves.
                    if (oi.TransactionType == OrderTransactionType.Refund)
                        oi.GiftCardTransaction.GiftCardInfo.Balance = oi.GiftCardTransaction.GiftCardInfo.Balance + oi.AdjustedPrice;
                }
                else
                {
                    oi.GiftCardTransaction.GiftCardInfo.Balance = balance;
                }

                // Clamps a negative balance to zero before printing. For example, -3.00 is printed
                // and messaged as 0.00.
                if (oi.GiftCardTransaction.GiftCardInfo.Balance < 0.00M) oi.GiftCardTransaction.GiftCardInfo.Balance = 0.00M; // not an elegant hotfix in backend, but we can't change front

                // Refund items pass the "refund" variant to the print engine. All other
                // transaction types pass an empty variant.
                result = PrintEngineManager.Instance.PrintGiftCardReceipt(session, deviceId, oi.GiftCardTransaction, languageId, oi.TransactionType == OrderTransactionType.Refund ? "refund" : "");
                // Stops at the first failed print and returns false. Receipts already printed, and
                // their messages, stay in place.
                if (!result)
                {
                    break;
                }
                // The message carries no check ids and uses the card's balance after the
                // adjustments above as its amount.
                RequestPrintedReceiptSDS(ApplicationMessageCode.PRINTEDGIFTCARD, sessionId, deviceId, session.LocationId, new List<Guid>(), oi.GiftCardTransaction.GiftCardInfo.Balance);
            }
            return result;
        }
        /// <summary>
        /// Thread.Sleep blocks the calling thread before the inquiry is awaited.
        /// ConfigureAwait(false) lets the continuation run off the caller's context, which matters
        /// because the caller waits on Result.
        /// </summary>
        private async Task<GiftCardTransactionResponse> BalanceInquiryAsync(Guid sessionId, Guid deviceId, GiftCard giftCard) {
            System.Threading.Thread.Sleep(5*1000); // wait 5 second for RENROTEC to to update balance from refund transaction

            return await _giftCardManager.BalanceInquiryAsync(_configuration, sessionId, OrderEntryInstanceContext.UserId, deviceId, giftCard).ConfigureAwait(false);
        }

        /// <summary>
        /// Prints the supplied gift card transactions in list order and raises one message per
        /// successful print. A null list raises a fault, while an empty list returns true without
        /// printing.
        /// </summary>
        public bool RequestPrintedGiftCardReceipts(Guid sessionId, Guid deviceId, List<GiftCardTransaction> giftCardsTransactions, Guid languageId) {
            Log.DebugFormat("RequestPrintedGiftCardReceipts Called: SessionId={0}, DeviceId={1}", sessionId, deviceId);
            bool result = true;

            var session = RenrotecServices.SessionMgr.GetUserSession(sessionId);
            Validators.ValidateSessionAndDeviceWithThrowExceptionOption(session, deviceId);
            OrderEntryInstanceContext.ValidateUserCanActOnSession(session);
            if (giftCardsTransactions == null) {
                Log.ErrorFormat("RequestPrintedGiftCardReceipt: Null giftcard: SessionId={0}, DeviceId={1}", sessionId, deviceId);
                throw new FaultException<RenrotecMissingGiftCardDataException>(new RenrotecMissingGiftCardDataException(RenrotecExceptionStrings.giftcard_object_null), RenrotecExceptionStrings.faultreason_MissingGiftCardData);
            }
            foreach (var giftCardsTransaction in giftCardsTransactions) {
                // The balance printed and messaged is taken as supplied by the caller. Nothing
                // here queries or adjusts it.
                Log.DebugFormat("GiftCardTransaction: cardNumber={0}, balance={1}", giftCardsTransaction.GiftCardInfo.CardNumber, giftCardsTransaction.GiftCardInfo.Balance);
                result = PrintEngineManager.Instance.PrintGiftCardReceipt(session, deviceId, giftCardsTransaction, languageId, "");
                if (!result)
                {
                    // The first failed print ends the loop, and the method returns false with
                    // earlier receipts already printed.
                    break;
                }
                RequestPrintedReceiptSDS(ApplicationMessageCode.PRINTEDGIFTCARD, sessionId, deviceId, session.LocationId, new List<Guid>(), giftCardsTransaction.GiftCardInfo.Balance);
            }
            return result;
        }

        /// <summary>
        /// Prints a single gift card receipt. The print result only decides whether the message is
        /// raised; the method returns true once validation passes.
        /// </summary>
        public bool RequestPrintedGiftCardReceipt(Guid sessionId, Guid deviceId, GiftCardTransaction giftCardTransaction, Guid languageId) {
            Log.DebugFormat("RequestPrintedGiftCardReceipts Called: SessionId={0}, DeviceId={1}", sessionId, deviceId);
            var session = RenrotecServices.SessionMgr.GetUserSession(sessionId);
            // These overloads take the session id, unlike the list variants, which validate
            // against the fetched session object.
            OrderEntryInstanceContext.ValidateUserCanActOnSession(sessionId);
            Validators.ValidateSessionAndDeviceWithThrowExceptionOption(sessionId, deviceId);
            if (giftCardTransaction == null) {
                Log.ErrorFormat("RequestPrintedGiftCardReceipt: Null giftcard: SessionId={0}, DeviceId={1}", sessionId, deviceId);
                throw new FaultException<RenrotecMissingGiftCardDataException>(new RenrotecMissingGiftCardDataException(RenrotecExceptionStrings.giftcard_object_null), RenrotecExceptionStrings.faultreason_MissingGiftCardData);
            }
            if (PrintEngineManager.Instance.PrintGiftCardReceipt(session, deviceId, giftCardTransaction, languageId, "")) {
                RequestPrintedReceiptSDS(ApplicationMessageCode.PRINTEDGIFTCARD, sessionId, deviceId, session.LocationId, new List<Guid>(), giftCardTransaction.GiftCardInfo.Balance);
            }
            return true;
        }
        #endregion GiftCards

        #region CreditCard
        /// <summary>
        /// Requests a printed receipt for the Credit Card on File
        /// </summary>
        /// <param name="sessionId">Guid for user session.</param>
        /// <param name="deviceId">Guid for device that is printing receipt.</param>
        /// <param name="languageId">Guid for receipt format language.</param>
        /// <returns>Bool.  True if Receipt was printed.  False if not.</returns>
        public bool RequestPrintedCreditCardOnFileReceipt(Guid sessionId, Guid deviceId, Guid languageId) {
            Log.DebugFormat("RequestPrintedCreditCardOnFileReceipt, sessionId={0}, deviceId={1}",
                sessionId, deviceId);
            // A new CreditCardService is created per call to read the card on file stored with the
            // session.
            var creditCardService = new CreditCardService();
            CreditCardFile ccOnFile = creditCardService.RetrieveCreditCardFileFromUserSession(sessionId, deviceId);
            // A session without a card on file is reported as an invalid data fault instead of
            // returning false.
            if (ccOnFile == null) {
                Log.ErrorFormat("No card on file associated with session, sessionId={0}", sessionId);
                throw new FaultException<RenrotecInvalidDataException>(new RenrotecInvalidDataException(RenrotecExceptionStrings.faultreason_cardonfile_not_found), RenrotecExceptionStrings.faultreason_cardonfile_not_found);
            }
            // Returns true once the print call completes, without examining its result.
            PrintEngineManager.Instance.PrintCreditCardOnFileReceipt(sessionId, deviceId, ccOnFile, languageId);
            return true;
        }
        #endregion CreditCard
        #region Ticket
        /// <summary>
        /// Requests a printed receipt for the tickets of SeatEll
        /// </summary>
        /// <param name="sessionId">Guid for user session.</param>
        /// <param name="deviceId">Guid for device that is printing receipt.</param>
        /// <param name="languageId">Guid for receipt format language.</param>
        /// <returns>Bool.  True if Receipt was printed.  False if not.</returns>
        public bool RequestPrintedTicketReceiptsForSession(Guid sessionId, Guid deviceId, Guid languageId) {
            Log.DebugFormat("RequestPrintedTicketReceiptsForSession Called: SessionId={0}, DeviceId={1}", sessionId, deviceId);
            Validators.ValidateSessionAndDeviceWithThrowExceptionOption(sessionId, deviceId);
            var session = _sessionManager.GetUserSession(sessionId);
            // Pairs each check with its order items and keeps the pairs whose item is an event
            // order that has never been printed, then projects back to the check. A check appears
            // once per matching item, so a check with two unprinted event items is passed twice.
            var tickets = session.Checks.SelectMany(c => c.OrderItems, (c, oi) => new {c,oi}).Where(a=>a.oi.MenuItemType == MenuItemType.EventOrder && a.oi.PrintCount == 0).Select(a => a.c);
            IPrintEngineManager engineMgr = PrintEngineManager.Instance;
            engineMgr.PrintOrderItemTicketReceipts(tickets.ToList(), session.LocationId, deviceId, languageId);
            return true;
        }

        #endregion
        #region Payment

        /// <summary>
        /// RENROTEC: Submit receipt sends a receipt to be spooled up on a given printer.
        /// </summary>
        /// <param name="sessionId"></param>
        /// <param name="request"></param>
        /// <returns></returns>
        [Obsolete]
        public bool SubmitReceipt(Guid sessionId, Guid deviceId, Receipt receipt) {
            // Every call throws, directing callers to the order and payment receipt operations.
            throw new ApplicationException("Depricated Method. Use RequestPrintedOrderReceipt or RequestPrintedPaymentReceipt");
        }
        #endregion Payment

        #region Methods
        /// <summary>
        /// Sends the receipt to the print engine's email path for the given session and device.
        /// </summary>
        private static void CreateEmailJob(UserSession session, Guid deviceId, Receipt receipt, bool onlineOrder, Guid languageId) {
            Log.DebugFormat("CreateEmailJob called: CheckId = {0} SessionId = {1}", receipt.CheckId, session.SessionId);
            PrintEngineManager.Instance.EmailReceipt(session, deviceId, receipt, true, languageId);
        }
        #endregion

        public List<PostedPayment> GetPaymentsByType(Guid sessionId, Guid deviceId, DateTime businessDate, PaymentType type)
        {
            // A null list from GetDailyPayments is returned as null rather than filtered.
            var list = GetDailyPayments(sessionId, deviceId, businessDate);
            if (list != null)
                list = list.Where(pp => pp.Payment.PaymentType == type).ToList();
            return list;
        }

        public List<PostedPayment> GetCurrentDailyPayments(Guid sessionId, Guid deviceId)
        {
            // Uses the application's current business date as the day whose posted payments are
            // returned.
            return GetDailyPayments(sessionId, deviceId, ApplicationSettings.GetCurrentBusinessDateAsDateTimeLocalPleaseDoNotUseThis());
        }

        public List<PostedPayment> GetDailyPayments(Guid sessionId, Guid deviceId, DateTime businessDate)
        {
            //Validate session id and throw exception if it is invalid
            Validators.ValidateSessionWithThrowExceptionOption(sessionId);
            // After validation, the payments come from the shared PostedPayments store keyed only
            // by business date, not from the caller's session or device.
            return SessionManagement.PostedPayments.GetPostedPayments(businessDate);
        }

        /// <summary>
        /// Returns the session's authorizations followed by the applied payments of each check, in
        /// check list order. An unknown session yields an empty list rather than a fault.
        /// </summary>
        public List<Payment> GetPaymentListOfSession(Guid deviceId, Guid sessionId)
        {
            var returnValue = new List<Payment>();
            var session = _sessionManager.GetUserSession(sessionId);
            if (session != null) {
                returnValue.AddRange(session.GetAuthorizationList());
                foreach (var ch in session.GetReadOnlyCheckList()) {
                    returnValue.AddRange(ch.AppliedPayments);
                }
            }
            return returnValue;
        }

        /// <summary>
        /// Adds a batch of payments as pending under a single lock on the first payment's check.
        /// Returns true only if every add succeeded.
        /// </summary>
        public bool AddPendingPayment(List<Payment> payments) {

            Log.Debug("AddPendingPayment called");
            if (payments == null) { Log.Warn("AddPendingPayment Called: Null Parameter.  Returning false."); return false; }
            if (payments.Count == 0) { Log.Warn("AddPendingPayment Called: List is empty.  Returning false."); return false; }

            var result = false;

            // The first payment alone decides the check lock, the session, and the location and
            // device used for publishing. A null first element makes the method return false.
            Payment payment = payments.FirstOrDefault();
            if (payment != null) {
                // Checking IsLocked first makes the call fail at once with a lock fault instead of
                // waiting in TimedLock.Lock for the current holder.
                if (TimedLock.IsLocked(payment.CheckId)) {
                    Log.ErrorFormat("Unable to add pending payment. Check is locked. CheckId={0}.", payment.CheckId);
                    throw new FaultException<RenrotecCheckLockException>(new RenrotecCheckLockException(RenrotecExceptionStrings.check_payment_lock), RenrotecExceptionStrings.faultreason_CheckHasLock);
                }
                var session = _sessionManager.GetUserSession(payment.SessionId);
                Guid locationId = session.LocationId;
                Guid deviceId = payment.DeviceId;
                using (TimedLock.Lock(payment.CheckId)) {
                    Log.DebugFormat("Lock obtained {0}", payment.CheckId);
                    var addedPayments = new List<Payment>();
                    foreach (var p in payments) {
                        ValidateWithThrow_UserCanActOnPayment(p);
                        Log.DebugFormat("AddPendingPayment For: SessionId = {0}, PaymentId = {1}, Type={2}. Amount={3}, Tip={4}",
                            p.SessionId, p.PaymentId, p.PaymentType, p.Amount, p.TipAmount);
                        // Status and business date are set on the caller's payment object before
                        // it is handed to the session manager, so they apply whether or not the
                        // add succeeds.
                        p.PaymentStatus = AuthorizationStatus.Pending;
                        p.TransactionStatus = TransactionState.Pending;
                        p.BusinessDate = Renrotec.Common.Utils.ApplicationSettings.GetCurrentBusinessDateAsDateTimeLocalPleaseDoNotUseThis();
                        result = _sessionManager.AddPayment(p.SessionId, p.DeviceId, p);
                        // The first failed add stops the loop with result false. Payments added
                        // earlier stay in the session.
                        if (!result)
                            break;
                        addedPayments.Add(p);
                    }
                    // Publishing happens while the check is still locked and covers only the
                    // payments added so far. After a first-item failure, that is an empty list.
                    CreditCardManager.CreateInstance().PublishPendingPaymentAdditions(addedPayments, deviceId, locationId);
                }
                Log.DebugFormat("Lock released {0}.", payment.CheckId);
            }
            return result;
        }

        /// <summary>
        /// Copies the signature image from the request onto the matching session payment, creating
        /// its receipt if needed. Missing receipt data or a missing payment raise a plain
        /// Exception.
        /// </summary>
        public bool UpdateSignature(Payment request)
        {
            if (request.ReceiptInfo == null)
            {
                string message = string.Format("Request.ReceiptInfo was null, paymentId:{0} sessionId:{1} checkId:{2}", request.PaymentId, request.SessionId, request.CheckId);
                Log.Error(message);
                throw new Exception(message);
            }
            if (request.ReceiptInfo.SignatureImage == null)
            {
                string message = string.Format("Request.ReceiptInfo.SignatureImage was null, paymentId:{0} sessionId:{1} checkId:{2}", request.PaymentId, request.SessionId, request.CheckId);
                Log.Error(message);
                throw new Exception(message);
            }
            // Permission is checked only after both null checks, so a malformed request fails
            // before any session lookup.
            ValidateWithThrow_UserCanActOnPayment(request);
            var sessionManager = RenrotecServices.SessionMgr;
            // get the payment and add the signature image to it
            var payment = GetPaymentFromUserSessionIncludingReferenceChecks(sessionManager.GetUserSession(request.SessionId), request.PaymentId);
            if (payment == null)
            {
                Log.ErrorFormat("Payment could not be found for paymentId:{0} sessionId:{1} checkId:{2}", request.PaymentId, request.SessionId, request.CheckId);
                throw new Exception("Payment not found");
            }
            // Only the signature image is copied. Any other fields on an existing receipt are
            // kept.
            if (payment.ReceiptInfo == null)
                payment.ReceiptInfo = new Receipt();
            payment.ReceiptInfo.SignatureImage = request.ReceiptInfo.SignatureImage;
            return true;
        }

        /// <summary>
        /// Applies updates to pending payments, locking each distinct check in turn. Returns true
        /// only if every update succeeded.
        /// </summary>
        public bool UpdatePendingPayment(List<Payment> payments)
        {
            if (payments == null) { Log.Warn("UpdatePendingPayment Called: Null Parameter.  Returning false."); return false; }
            if (payments.Count == 0) { Log.Warn("UpdatePendingPayment Called: List is empty.  Returning false."); return false; }

            var result = false;

            var payment = payments.FirstOrDefault();
            // Distinct keeps first-seen order, so checks are locked in the order their ids first
            // appear in the list.
            var checkIdList = payments.Select(p => p.CheckId).Distinct();
            if (payment != null)
            {
                // Only the first payment's check is tested for an existing lock. The other checks
                // wait in TimedLock.Lock instead.
                if (TimedLock.IsLocked(payment.CheckId))
                {
                    Log.ErrorFormat("Unable to update pending payment. Check is locked. CheckId={0}.", payment.CheckId);
                    throw new FaultException<RenrotecCheckLockException>(new RenrotecCheckLockException(RenrotecExceptionStrings.check_payment_lock), RenrotecExceptionStrings.faultreason_CheckHasLock);
                }
                // The session, device and location of the first payment are used for the
                // permission check and for publishing the whole batch.
                var session = _sessionManager.GetUserSession(payment.SessionId);
                Guid locationId = session.LocationId;
                Guid deviceId = payment.DeviceId;
                
                //Get lock for each check
                var updatedPayments = new List<Payment>();
                foreach (Guid checkId in checkIdList)
                {
                    try
                    {
                        // One check is locked at a time, and its lock is released before the next
                        // check is locked.
                        using (TimedLock.Lock(checkId))
                        {
                            Log.DebugFormat("Lock obtained {0}", checkId);
                            foreach (var checkPayment in payments.Where(p => p.CheckId == checkId))
                            {
                                // Each payment's permission is checked against the first payment's
                                // session object.
                                ValidateWithThrow_UserCanActOnPayment(session, checkPayment);
                                Log.DebugFormat("UpdatePendingPayment For: SessionId = {0}, PaymentId = {1}, Type={2}. Amount={3}, Tip={4}",
                                   checkPayment.SessionId, checkPayment.PaymentId, checkPayment.PaymentType, checkPayment.Amount, checkPayment.TipAmount);
                                result = _sessionManager.UpdateSessionPendingPayment(checkPayment.SessionId, checkPayment.DeviceId, checkPayment);
                                if (!result)
                                    break;
                                updatedPayments.Add(checkPayment);
                            }
                        }
                        Log.DebugFormat("Lock released {0}.", checkId);
                        // A failed update stops the outer loop too. Payments updated on earlier
                        // checks remain updated.
                        if (!result)
                            break;
                    }
                    catch (TimeoutException)
                    {
                        Log.Error("Unable to obtain TimedLock within 5 seconds.");
                        throw new FaultException<RenrotecCheckLockException>(new RenrotecCheckLockException(RenrotecExceptionStrings.check_payment_lock), RenrotecExceptionStrings.faultreason_CheckHasLock);
                    }
                    catch (Exception ex)
                    {
                        Log.Error("Update payment error", ex);
                        throw;
                    }
                }

                // Publishing runs after every lock is released and is skipped when nothing was
                // updated.
                if (updatedPayments.Any())
                    CreditCardManager.CreateInstance().PublishPendingPaymentUpdates(updatedPayments, deviceId, locationId);
            }
            return result;
        }
    }
}
