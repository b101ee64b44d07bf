/*
 * Approves credit card requests locally while the payment gateway is unreachable. Authorize,
 * capture, sale and void calls are queued in the shared OfflineCreditCardTransaction instance,
 * flagged offline on the payment, and answered with a synthetic approved response. Authorize and
 * sale first check amount plus tip against a per-payment cap. PaymentNetworkAvailable compares the
 * queue's transaction count and dollar total with their caps. Refunds, charge adjustments,
 * card-on-file sales and card vault calls throw, and status queries are answered from the parent
 * payment's recorded state.
 */
using System;
using System.Globalization;
using System.ServiceModel;
using System.Threading.Tasks;
using Renrotec.Common.Exceptions;
using Renrotec.Common.Exceptions.Resources;
using Renrotec.PaymentManagement.Enum;
using Renrotec.PaymentManagement.Objects;
using Renrotec.PaymentManagement.OfflineQueue;
using Renrotec.DAL.DTO.Payments;

namespace Renrotec.PaymentProcessor.Adapter.Offline
{
    public class OfflineCreditCardWebServices : ICreditCardWebServices
    {
        private readonly decimal _maxDollarAmount;
        private readonly decimal _maxPaymentAmount;
        /// <summary>
        /// Caps on the queued dollar total, on one payment's amount plus tip, and on the number of
        /// queued transactions; with a count cap of 50, availability holds at 49 queued and fails
        /// at 50.
        /// </summary>
        private readonly int _maxTransactionCount;

        public OfflineCreditCardWebServices(decimal maxDollarAmount, decimal maxPaymentAmount, int maxTransactionCount, bool offlineEnabled)
        {
            // When offline mode is off, the limits keep their default of zero. Any authorize or
            // sale whose amount plus tip is above zero is then rejected, and
            // PaymentNetworkAvailable requires both queue totals to be below zero.
            if (!offlineEnabled)
            {
                return;
            }

            _maxDollarAmount = maxDollarAmount;
            _maxPaymentAmount = maxPaymentAmount;
            _maxTransactionCount = maxTransactionCount;
        }

        public Task<CreditCardPaymentResponse> AuthorizeAsync(Payment request)
        {
            ValidatePaymentAmountWithThrowException(request);

            return Task.FromResult(ProcessRequest(request, CreditCardTransactionType.Authorize));
        }

        public Task<CreditCardPaymentResponse> CaptureAsync(Payment request)
        {
            // Capture and the void calls skip the per-payment cap and go straight to the queue.
            return Task.FromResult(ProcessRequest(request, CreditCardTransactionType.Capture));
        }

        public Task<CreditCardPaymentResponse> SaleAsync(Payment request)
        {
            ValidatePaymentAmountWithThrowException(request);
            return Task.FromResult(ProcessRequest(request, CreditCardTransactionType.Sale));
        }

        public CreditCardPaymentResponse SaleFromCardOnFile(Payment request)
        {
            // Operations with no offline counterpart throw a FaultException carrying the
            // not-supported resource message; refund, charge adjustment and saving or deleting a
            // stored card do the same.
            throw new FaultException<RenrotecInvalidPaymentException>(new RenrotecInvalidPaymentException(CommonResource.payment_request_not_supported),
                                                                  CommonResource.payment_request_not_supported);
        }

        public Task<CreditCardPaymentResponse> RefundAsync(Payment request)
        {
            throw new FaultException<RenrotecInvalidPaymentException>(new RenrotecInvalidPaymentException(CommonResource.payment_request_not_supported),
                                                                  CommonResource.payment_request_not_supported);
        }

        public Task<CreditCardPaymentResponse> AdjustChargeAsync(Payment request)
        {
            throw new FaultException<RenrotecInvalidPaymentException>(new RenrotecInvalidPaymentException(CommonResource.payment_request_not_supported),
                                                                  CommonResource.payment_request_not_supported);
        }

        public Task<CreditCardPaymentResponse> VoidSaleAsync(Payment request)
        {
            return Task.FromResult(ProcessRequest(request, CreditCardTransactionType.VoidSale));
        }

        public Task<CreditCardPaymentResponse> VoidRefundAsync(Payment request)
        {
            return Task.FromResult(ProcessRequest(request, CreditCardTransactionType.VoidRefund));
        }

        public Task<CreditCardPaymentResponse> VoidCaptureSaleAsync(Payment request)
        {
            return Task.FromResult(ProcessRequest(request, CreditCardTransactionType.VoidCaptureSale));
        }

        public Task<CreditCardPaymentResponse> VoidAuthorizationAsync(Payment request)
        {
            return Task.FromResult(ProcessRequest(request, CreditCardTransactionType.VoidAuthorization));
        }

        public CreditCardVaultResponse SaveCreditCard(Payment request)
        {
            throw new FaultException<RenrotecInvalidPaymentException>(new RenrotecInvalidPaymentException(CommonResource.payment_request_not_supported),
                                                                  CommonResource.payment_request_not_supported);
        }

        public CreditCardVaultResponse DeleteCreditCard(Payment request)
        {
            throw new FaultException<RenrotecInvalidPaymentException>(new RenrotecInvalidPaymentException(CommonResource.payment_request_not_supported),
                                                                  CommonResource.payment_request_not_supported);
        }

        public CreditCardStatusResponse QuerySaleStatus(Payment request)
        {
            // The offline status comes entirely from the parent payment, so the parent must be
            // attached before the call.
            if (request.ParentPayment == null)
            {
                throw new NullReferenceException("CreditCardStatusResponse failed, ParentPayment was null. Verify you are setting pmt.ParentPayment");
            }

            var response = new CreditCardStatusResponse
                {
                    PaymentNumber = request.PaymentNumber,
                    PaymentState = CreditCardStatusResponse.TransactionState.Unknown,
                    Succeeded = false
                };

            // Only a parent that finished as an approved payment counts as captured; any other
            // combination leaves the response as Unknown with Succeeded false.
            if (request.ParentPayment.TransactionStatus == TransactionState.Done &&
                request.ParentPayment.TransactionType == TransactionType.Payment &&
                request.ParentPayment.PaymentStatus == AuthorizationStatus.Approved)
            {
                response.PaymentState = CreditCardStatusResponse.TransactionState.Captured;
                response.Succeeded = true;
            }

            return response;
        }

        public CreditCardStatusResponse QueryPreAuthStatus(Payment pmt)
        {
            if (pmt.ParentPayment == null)
            {
                throw new NullReferenceException("QueryPreAuthStatus failed, ParentPayment was null. Verify you are setting pmt.ParentPayment");
            }

            var response = new CreditCardStatusResponse
                {
                    PaymentNumber = pmt.PaymentNumber,
                    PaymentState = CreditCardStatusResponse.TransactionState.Unknown,
                    Succeeded = false
                };
            // An approved initial authorization that is still in process reports PreAuthorized;
            // anything else stays Unknown and unsuccessful.
            if (pmt.ParentPayment.TransactionStatus == TransactionState.InProcess &&
                pmt.ParentPayment.TransactionType == TransactionType.InitialAuth &&
                pmt.ParentPayment.PaymentStatus == AuthorizationStatus.Approved)
            {
                response.PaymentState = CreditCardStatusResponse.TransactionState.PreAuthorized;
                response.Succeeded = true;
            }
            return response;
        }

        public CreditCardPaymentResponse QueryPaymentStatus(Payment pmt, CreditCardTransactionType type)
        {
            return null; // not applicable
        }

        public bool PaymentNetworkAvailable
        {
            // Both limits are strict: the queue's count and its dollar total must each be below
            // their caps for the network to be reported available.
            get { return (OfflineCreditCardTransaction.Instance.TransactionCount < _maxTransactionCount && OfflineCreditCardTransaction.Instance.DollarAmount < _maxDollarAmount); }
        }

        private void ValidatePaymentAmountWithThrowException(Payment request)
        {
            // The tip counts toward the cap: with a cap of 100, an amount of 90 plus a 15 tip
            // totals 105 and throws, while 85 plus 15 totals exactly 100 and passes. A null
            // request skips the check.
            if (request != null && request.Amount + request.TipAmount > _maxPaymentAmount)
            {
                throw new Exception("Payment gateway not available, offline payment cannot be greater than " + _maxPaymentAmount);
            }
        }

        private CreditCardPaymentResponse ProcessRequest(Payment pmt, CreditCardTransactionType type)
        {
            // Queues the request in the shared offline store and keeps the returned id on the
            // payment, so the payment carries a link to its queued entry.
            var queuedPaymentId = OfflineCreditCardTransaction.Instance.QueueRequest(pmt, type);
            pmt.OfflineQueuedPaymentId = queuedPaymentId;
            pmt.Offline = true;

            // Shared builds the response from the type and payment, SetPaymentResult overwrites it
            // with offline approval values, and only then is the payment's transaction status
            // updated.
            var response = Shared.PreparePaymentResponse(type, pmt);

            SetPaymentResult(pmt, response);
            Shared.UpdateTransactionStatus(type, pmt);

            return response;
        }

        private void SetPaymentResult(Payment pmt, CreditCardPaymentResponse response)
        {
            // The approval code is OL followed by the payment number (payment 1042 gives OL1042),
            // while the response-level ApprovalCode is the fixed OFFLINE text.
            response.PaymentInfo.ApprovalCode = "OL" + pmt.PaymentNumber;
            response.PaymentInfo.Notes = "OFFLINE";
            response.PaymentInfo.ProcessData = "OFFLINE";
            response.PaymentInfo.RecordNo = "OFFLINE";
            response.PaymentInfo.TransactionTimestamp = DateTime.Now;
            // Both reference codes are the payment number as text, formatted with the invariant
            // culture so the value does not vary with regional settings.
            response.PaymentInfo.ReferenceCode = response.PaymentInfo.PaymentNumber.ToString(CultureInfo.InvariantCulture);
            response.ReferenceCode = response.PaymentInfo.PaymentNumber.ToString(CultureInfo.InvariantCulture);
            response.ApprovalCode = "OFFLINE";
            response.StatusCode = "Approved";
            response.StatusMsg = "OFFLINE";
            response.Message = "OFFLINE";
            response.PaymentInfo.PaymentStatus = AuthorizationStatus.Approved;

            // Amounts are approved in full: an amount of 20 with a 3 tip gives requested and
            // approved amounts of 23 and an approved tip of 3.
            response.RequestedAmount = pmt.Amount + pmt.TipAmount;
            response.ApprovedAmount = response.RequestedAmount;
            response.ApprovedTipAmount = pmt.TipAmount;
            response.Succeeded = true;
        }
    }
}
