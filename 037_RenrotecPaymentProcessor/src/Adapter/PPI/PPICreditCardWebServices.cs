/*
 * Sends card payments and their follow-up operations to the Paymover gateway and turns its replies
 * into CreditCardPaymentResponse objects, updating the Payment in place. Sale and authorize build
 * a new order from the card data in CardRequest; capture, refund, adjust and the four voids build
 * a request on the parent payment's order in ParentRequest. All of them go through Send, which
 * writes the gateway's order id into RecordNo, and OrderId reads RecordNo back, which is how a
 * later operation finds the order an earlier one created. The async methods do their work
 * synchronously and return completed tasks.
 */
using System;
using System.Globalization;
using System.Threading.Tasks;
using Renrotec.DAL.DTO.Payments;
using Renrotec.PaymentManagement.Enum;
using Renrotec.PaymentManagement.Objects;
using log4net;

namespace Renrotec.PaymentProcessor.Adapter.PPI
{
    /// <summary>
    /// Card operations through the Paymover SDK. Each payment is one gateway order, named by the
    /// payment number and kept in RecordNo; follow-up operations (capture, adjust, void, refund)
    /// address the parent's order. Status queries go through CreditCardTransactionQuery.
    /// </summary>
    public class PPICreditCardWebServices : ICreditCardWebServices
    {
        /// <summary>
        /// Shared by every instance; written to only when the gateway returns no reply.
        /// </summary>
        private static readonly ILog Log = LogManager.GetLogger("PayMover");

        private readonly string _accountToken;
        private readonly string _webServiceUrl;

        /// <summary>
        /// The token authenticates each gateway and query call; the URL is used only for the
        /// availability check.
        /// </summary>
        public PPICreditCardWebServices(string accountToken, string webServiceUrl)
        {
            _accountToken = accountToken;
            _webServiceUrl = webServiceUrl;
        }

        public Task<CreditCardPaymentResponse> AuthorizeAsync(Payment request)
        {
            // Task.FromResult means the gateway call has already finished, on the caller's thread,
            // before the task is returned.
            return Task.FromResult(Send(request, CreditCardTransactionType.Authorize, CardRequest(request, Paygateway.CreditCardRequest.AUTH)));
        }

        public Task<CreditCardPaymentResponse> CaptureAsync(Payment request)
        {
            // The capture asks for amount plus tip of this payment on the parent's order, so a tip
            // added at capture time is included.
            return Task.FromResult(Send(request, CreditCardTransactionType.Capture, ParentRequest(request, Paygateway.CreditCardRequest.CAPTURE, request.Amount + request.TipAmount)));
        }

        public Task<CreditCardPaymentResponse> SaleAsync(Payment request)
        {
            return Task.FromResult(Send(request, CreditCardTransactionType.Sale, CardRequest(request, Paygateway.CreditCardRequest.SALE)));
        }

        /// <summary>
        /// Card-on-file sales, like saving and deleting cards below, are not offered through this
        /// class and throw NotSupportedException.
        /// </summary>
        public CreditCardPaymentResponse SaleFromCardOnFile(Payment request)
        {
            throw new NotSupportedException();
        }

        public Task<CreditCardPaymentResponse> RefundAsync(Payment request)
        {
            // Math.Abs lets callers store refunds as negative amounts; -20 and 20 both send a
            // credit of 20.
            return Task.FromResult(Send(request, CreditCardTransactionType.Refund, ParentRequest(request, Paygateway.CreditCardRequest.CREDIT, Math.Abs(request.Amount))));
        }

        public Task<CreditCardPaymentResponse> AdjustChargeAsync(Payment request)
        {
            // The order is adjusted to its new total: what remains of the parent plus this change.
            var parent = request.ParentPayment;
            // Example: a parent with 50 and a tip of 5 remaining, plus a request of -10 with no
            // tip, gives a total of 45. With no parent the total is 0, but ParentRequest then
            // throws before anything is sent.
            var total = parent == null ? 0m : parent.AmountRemainingAfterRefunds + parent.TipAmountRemainingAfterRefunds + request.Amount + request.TipAmount;
            return Task.FromResult(Send(request, CreditCardTransactionType.AdjustCharge, ParentRequest(request, Paygateway.CreditCardRequest.ADJUSTMENT, total)));
        }

        public Task<CreditCardPaymentResponse> VoidSaleAsync(Payment request)
        {
            // All four voids send the same VOID charge with a total of 0 on the parent's order;
            // only the transaction type passed to Send differs, and that type decides how the
            // response and status are prepared.
            return Task.FromResult(Send(request, CreditCardTransactionType.VoidSale, ParentRequest(request, Paygateway.CreditCardRequest.VOID, 0m)));
        }

        public Task<CreditCardPaymentResponse> VoidCaptureSaleAsync(Payment request)
        {
            return Task.FromResult(Send(request, CreditCardTransactionType.VoidCaptureSale, ParentRequest(request, Paygateway.CreditCardRequest.VOID, 0m)));
        }

        public Task<CreditCardPaymentResponse> VoidAuthorizationAsync(Payment request)
        {
            return Task.FromResult(Send(request, CreditCardTransactionType.VoidAuthorize, ParentRequest(request, Paygateway.CreditCardRequest.VOID, 0m)));
        }

        public Task<CreditCardPaymentResponse> VoidRefundAsync(Payment request)
        {
            return Task.FromResult(Send(request, CreditCardTransactionType.VoidRefund, ParentRequest(request, Paygateway.CreditCardRequest.VOID, 0m)));
        }

        public CreditCardVaultResponse SaveCreditCard(Payment request)
        {
            throw new NotSupportedException();
        }

        public CreditCardVaultResponse DeleteCreditCard(Payment request)
        {
            throw new NotSupportedException();
        }

        public CreditCardStatusResponse QuerySaleStatus(Payment pmt)
        {
            return Query(pmt, CreditCardTransactionType.Sale);
        }

        public CreditCardStatusResponse QueryPreAuthStatus(Payment pmt)
        {
            return Query(pmt, CreditCardTransactionType.Authorize);
        }

        public CreditCardPaymentResponse QueryPaymentStatus(Payment pmt, CreditCardTransactionType type)
        {
            // Unlike Query, this looks up the payment's own order, not its parent's.
            var status = new CreditCardTransactionQuery(_accountToken).GetStatus(OrderId(pmt), type);
            // Like the other gateways, no answer means the gateway holds nothing for this payment
            // yet, so the caller sends it.
            if (!status.Succeeded) return null;
            var response = Shared.PreparePaymentResponse(type, pmt);
            // A reply that answered but did not report Approved still returns a response, with
            // Succeeded false.
            response.Succeeded = status.Succeeded && status.Status == CreditCardTransactionQueryResult.PaymentStatus.Approved;
            response.ApprovedAmount = status.Amount;
            response.ApprovalCode = status.BankApprovalCode;
            response.ReferenceCode = status.ReferenceId;
            response.Message = status.Message;
            return response;
        }

        public bool PaymentNetworkAvailable
        {
            // Each read makes a fresh availability check against the service URL, bounded by the
            // configured send timeout.
            get { return WebUtility.IsServiceAvailable(_webServiceUrl, CreditCardConfiguration.SendTimeout); }
        }

        private CreditCardStatusResponse Query(Payment pmt, CreditCardTransactionType type)
        {
            // A follow-up payment reports the state of its parent's order.
            var status = new CreditCardTransactionQuery(_accountToken).GetStatus(OrderId(pmt.ParentPayment ?? pmt), type);
            // The gateway's payment state is cast through int, so the two enums must keep matching
            // numeric values.
            return new CreditCardStatusResponse
            {
                PaymentNumber = pmt.PaymentNumber,
                PaymentState = (CreditCardStatusResponse.TransactionState)(int)status.PaymentState,
                Amount = status.Amount,
                BankApprovalCode = status.BankApprovalCode,
                ReferenceId = status.ReferenceId,
                Message = status.Message,
                TimeStamp = status.TimeStamp,
                Succeeded = status.Succeeded
            };
        }

        private static string OrderId(Payment pmt)
        {
            // A payment the gateway has answered carries its order in RecordNo (a capture carries
            // its authorization's order), so follow-up operations find that order.
            return pmt.RecordNo ?? pmt.PaymentNumber.ToString(CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// A new order for the card: the number when keyed, the track when swiped.
        /// </summary>
        private static Paygateway.CreditCardRequest CardRequest(Payment pmt, string chargeType)
        {
            var request = new Paygateway.CreditCardRequest();
            request.setOrderId(OrderId(pmt));
            request.setChargeType(chargeType);
            // Amount and tip go out together, converted to double.
            request.setChargeTotal((double)(pmt.Amount + pmt.TipAmount));
            if (pmt.CardDetails != null)
            {
                // With no card details, no card number, track or entry condition is set.
                request.setTransactionConditionCode(Helper.GetTransactionCode(pmt.CardDetails.EnteredHow));
                // A swiped card sends the encrypted track 2 and a keyed card its number, never
                // both.
                if (pmt.CardDetails.CardSwipeInfo != null)
                    request.setTrack2(pmt.CardDetails.CardSwipeInfo.EncryptedTrack2);
                else
                    request.setCreditCardNumber(pmt.CardDetails.CardNumber);
            }
            return request;
        }

        /// <summary>
        /// An operation on the parent payment's order.
        /// </summary>
        private static Paygateway.CreditCardRequest ParentRequest(Payment pmt, string chargeType, decimal total)
        {
            // A follow-up without a parent fails here with a NullReferenceException naming the
            // charge type, before any gateway call.
            if (pmt.ParentPayment == null)
                throw new NullReferenceException(chargeType + " failed, pmt.ParentPayment cannot be null");

            var request = new Paygateway.CreditCardRequest();
            request.setOrderId(OrderId(pmt.ParentPayment));
            request.setChargeType(chargeType);
            request.setChargeTotal((double)total);
            return request;
        }

        private CreditCardPaymentResponse Send(Payment pmt, CreditCardTransactionType type, Paygateway.CreditCardRequest request)
        {
            // The response is prepared before the call so the failure path and the reply path fill
            // in the same object.
            var response = Shared.PreparePaymentResponse(type, pmt);
            var ppi = new CreditCardGateway(_accountToken).SendTransaction(request);
            // A null reply counts as a gateway error, not a decline: the payment is marked Failed
            // with no authorization, and the response carries "N/A" codes and a retry message
            // instead of an exception.
            if (ppi == null)
            {
                Log.WarnFormat("ProcessTransaction failed");
                pmt.TransactionStatus = TransactionState.Failed;
                pmt.PaymentStatus = AuthorizationStatus.None;
                response.ReferenceCode = "N/A";
                response.ApprovalCode = "N/A";
                response.StatusCode = "N/A";
                response.StatusMsg = "Payment Gateway error, retry the transaction";
                response.Message = "Payment Engine Error";
                response.Succeeded = false;
                return response;
            }

            pmt.ApprovalCode = ppi.BankApprovalCode;
            // The order id is stored on every answered call, declined ones included, so the next
            // OrderId call for this payment uses the gateway's id.
            pmt.RecordNo = ppi.OrderId;
            pmt.ReferenceCode = ppi.ReferenceId;
            response.ApprovalCode = ppi.BankApprovalCode;
            response.ReferenceCode = ppi.ReferenceId;
            response.StatusCode = ppi.ResponseCode.ToString(CultureInfo.InvariantCulture);
            response.StatusMsg = ppi.ResponseCodeText;
            response.Message = ppi.ResponseCodeText;

            // Response code 1 is the only approval, and the transaction status is advanced for the
            // type only here.
            if (ppi.ResponseCode == 1)
            {
                pmt.PaymentStatus = AuthorizationStatus.Approved;
                response.RequestedAmount = Amount(ppi.RequestedAmount);
                response.ApprovedAmount = Amount(ppi.AuthorizedAmount);
                response.Succeeded = true;
                Shared.UpdateTransactionStatus(type, pmt);
            }
            else
            {
                // Any other code marks the payment declined and its transaction failed; the
                // gateway's code and text are already in the response.
                pmt.PaymentStatus = AuthorizationStatus.Declined;
                pmt.TransactionStatus = TransactionState.Failed;
                response.Succeeded = false;
            }
            return response;
        }

        private static decimal Amount(string value)
        {
            decimal amount;
            // A null or unreadable amount becomes 0 rather than throwing.
            return decimal.TryParse(value, NumberStyles.Number, CultureInfo.InvariantCulture, out amount) ? amount : 0m;
        }
    }
}
