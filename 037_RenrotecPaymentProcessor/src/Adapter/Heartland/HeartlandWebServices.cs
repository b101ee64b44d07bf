/*
 * Implements the credit-card web-service contract for the Heartland gateway. Each operation builds
 * a transaction with CCRequest and sends it through HeartlandProcessor, using the header and URL
 * held by the instance. The reply then goes to ParseRequestResponse, which may send a second,
 * blocking status query before HeartlandInterpreter copies the results into the response. Gateway
 * failures come back as null from the Process* wrappers and become declined responses. Void
 * operations first try a reversal and fall back to a plain void. The two status queries read
 * stored payment fields without calling the gateway, and the vault and card-on-file operations
 * throw NotSupportedException.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Renrotec.DAL.DTO.Payments;
using Renrotec.DAL.DTO.Roles;
using Renrotec.PaymentManagement.Enum;
using Renrotec.PaymentManagement.Objects;
using Renrotec.PaymentProcessor.Adapter.Heartland.Credit;
using Renrotec.PaymentProcessor.HeartlandWebServices;
using log4net;
using Renrotec.CacheManagement;
using Renrotec.Common.Utils;
using Guid = System.Guid;
using System.Security.Cryptography.X509Certificates;

namespace Renrotec.PaymentProcessor.Adapter.Heartland
{
    public class HeartlandWebServices : ICreditCardWebServices
    {
        private static readonly ILog Log = LogManager.GetLogger("Heartland");

        /// <summary>
        /// The header and URL are fixed for the instance's lifetime and are used for every gateway
        /// call, including the follow-up status queries.
        /// </summary>
        private readonly RequestHeader _header;
        private readonly string _webServiceUrl;

        public HeartlandWebServices(RequestHeader header, string webServiceUrl)
        {
            _header = header;
            _webServiceUrl = webServiceUrl;
        }

        /// <summary>
        /// Vault storage is not offered by this adapter; both vault methods throw at once.
        /// </summary>
        public CreditCardVaultResponse SaveCreditCard(Payment pmt)
        {
            throw new NotSupportedException();
        }

        public CreditCardVaultResponse DeleteCreditCard(Payment pmt)
        {
            throw new NotSupportedException();
        }


        /// <summary>
        /// Answers from the stored parent payment alone, without calling the gateway. A parent that
        /// is Captured, a Sale and Approved gives Captured with Succeeded true; any other
        /// combination gives Unknown with Succeeded false.
        /// </summary>
        public CreditCardStatusResponse QuerySaleStatus(Payment pmt)
        {
            // Precondition: the parent id is set, the parent object is loaded and it has a
            // RecordNo. Otherwise a NullReferenceException with a descriptive message is thrown
            // before the state is checked.
            if (pmt.ParentPaymentId == Guid.Empty || pmt.ParentPayment == null)
                throw new NullReferenceException("Card status inquiry failed, pmt.ParentPayment cannot be null");

            if (pmt.ParentPayment.RecordNo == null)
                throw new NullReferenceException("Card status inquiry failed, pmt.ParentPayment recNo cannot be null");

            var cardResponse = new CreditCardStatusResponse
            {
                PaymentState = CreditCardStatusResponse.TransactionState.Unknown,
                Succeeded = false
            };

            if (pmt.ParentPayment.TransactionStatus == TransactionState.Captured
                &&
                pmt.ParentPayment.TransactionType == TransactionType.Sale
                && pmt.ParentPayment.PaymentStatus == AuthorizationStatus.Approved)
            {
                cardResponse.PaymentState = CreditCardStatusResponse.TransactionState.Captured;
                cardResponse.Succeeded = true;
            }
            return cardResponse;
        }

        /// <summary>
        /// Same stored-field check as QuerySaleStatus, but it requires PreAuthorized, PreAuth and
        /// Approved, and it also copies the payment number into the response.
        /// </summary>
        public CreditCardStatusResponse QueryPreAuthStatus(Payment pmt)
        {
            if (pmt.ParentPaymentId == Guid.Empty || pmt.ParentPayment == null)
                throw new NullReferenceException("Card inquiry failed, pmt.ParentPayment cannot be null");

            if (pmt.ParentPayment.RecordNo == null)
                throw new NullReferenceException("Card status inquiry failed, pmt.ParentPayment recNo cannot be null");

            var cardResponse = new CreditCardStatusResponse
            {
                PaymentNumber = pmt.PaymentNumber,
                PaymentState = CreditCardStatusResponse.TransactionState.Unknown,
                Succeeded = false
            };
            if (pmt.ParentPayment.TransactionStatus == TransactionState.PreAuthorized
                && pmt.ParentPayment.TransactionType == TransactionType.PreAuth
                && pmt.ParentPayment.PaymentStatus == AuthorizationStatus.Approved)
            {
                cardResponse.PaymentState = CreditCardStatusResponse.TransactionState.PreAuthorized;
                cardResponse.Succeeded = true;
            }
            return cardResponse;
        }

        /// <summary>
        /// Runs synchronously and returns null in four cases: a null or empty payment number, a
        /// gateway call that fails, a reply with no transaction list, or any exception, which is
        /// logged. Only a reply that carries a find-transactions list is parsed.
        /// </summary>
        public CreditCardPaymentResponse QueryPaymentStatus(Payment pmt, CreditCardTransactionType type)
        {
            try
            {
                // Appending "" turns a null payment number into "", so null and empty both skip
                // the gateway call.
                if (pmt.PaymentNumber + "" != "")
                {
                    var transactionResponse = ProcessTransaction(new CCRequest(_header, GetOperatorId(pmt.UserId)).QueryPaymentStatus("" + pmt.PaymentNumber), _webServiceUrl);

                    if (transactionResponse != null)
                    {
                        // The cast expects a find-transactions result; if the item has another
                        // type, InvalidCastException is thrown and the catch below turns it into
                        // null.
                        if (transactionResponse.Ver10?.Transaction?.Item != null &&
                            ((FindTransactionsRspType) transactionResponse.Ver10.Transaction.Item).Transactions != null)
                            return ParseRequestResponse(pmt, type, transactionResponse);
                    }
                }
                return null;
            }
            catch (Exception ex)
            {
                Log.Error(ex);
                return null;
            }
        }

        /// <summary>
        /// Authorize, sale and refund need no parent payment; each builds its CCRequest transaction
        /// from the payment's encrypted swipe data and sends it through ProcessRequestAsync.
        /// </summary>
        public Task<CreditCardPaymentResponse> AuthorizeAsync(Payment pmt)
        {
            return ProcessRequestAsync(pmt, CreditCardTransactionType.PreAuthorize, new CCRequest(_header, GetOperatorId(pmt.UserId)).PreAuthForEncryptedSwipeData(pmt));
        }

        /// <summary>
        /// Capture completes an earlier pre-authorization, so the parent and its RecordNo are
        /// required and checked before any gateway traffic.
        /// </summary>
        public Task<CreditCardPaymentResponse> CaptureAsync(Payment pmt)
        {
            if (pmt.ParentPaymentId == Guid.Empty || pmt.ParentPayment == null)
                throw new NullReferenceException("Capture failed, pmt.ParentPayment cannot be null");

            if (pmt.ParentPayment.RecordNo == null)
                throw new NullReferenceException("Capture failed, pmt.ParentPayment recNo cannot be null");

            return ProcessRequestAsync(pmt, CreditCardTransactionType.CompletePreauth, new CCRequest(_header, GetOperatorId(pmt.UserId)).AuthCapture(pmt));
        }

        public Task<CreditCardPaymentResponse> SaleAsync(Payment pmt)
        {
            return ProcessRequestAsync(pmt, CreditCardTransactionType.Sale, new CCRequest(_header, GetOperatorId(pmt.UserId)).SaleForEncryptedSwipeData(pmt));
        }

        public Task<CreditCardPaymentResponse> RefundAsync(Payment pmt)
        {
            return ProcessRequestAsync(pmt, CreditCardTransactionType.Refund, new CCRequest(_header, GetOperatorId(pmt.UserId)).RefundSaleForEncryptedSwipeData(pmt));
        }

        /// <summary>
        /// Adjusting also works on an existing parent transaction, so the same parent and RecordNo
        /// checks run first.
        /// </summary>
        public Task<CreditCardPaymentResponse> AdjustChargeAsync(Payment pmt)
        {
            if (pmt.ParentPaymentId == Guid.Empty || pmt.ParentPayment == null)
                throw new NullReferenceException("Adjust failed, pmt.ParentPayment cannot be null");

            if (pmt.ParentPayment.RecordNo == null)
                throw new NullReferenceException("Adjust failed, pmt.ParentPayment recNo cannot be null");

            return ProcessRequestAsync(pmt, CreditCardTransactionType.AdjustCharge, new CCRequest(_header, GetOperatorId(pmt.UserId)).Adjust(pmt));
        }

        /// <summary>
        /// All three void operations share the reversal-then-plain-void path and differ only in the
        /// transaction type recorded on the response.
        /// </summary>
        public Task<CreditCardPaymentResponse> VoidCaptureSaleAsync(Payment pmt)
        {
            return TryVoidSaleReversalFailToVoidSaleNoReversalAsync(pmt, CreditCardTransactionType.VoidCaptureSale);
        }

        public Task<CreditCardPaymentResponse> VoidSaleAsync(Payment pmt)
        {
            return TryVoidSaleReversalFailToVoidSaleNoReversalAsync(pmt, CreditCardTransactionType.VoidSale);
        }

        public Task<CreditCardPaymentResponse> VoidAuthorizationAsync(Payment pmt)
        {
            return TryVoidSaleReversalFailToVoidSaleNoReversalAsync(pmt, CreditCardTransactionType.VoidAuthorization);
        }

        /// <summary>
        /// For a payment that isn't itself a reversal, this first sends a void with reversal: an
        /// auth reversal when the parent is PreAuthorized, a sale reversal otherwise. That result
        /// is returned only if it is Approved with StatusMsg "REVERSED" or "APPROVAL". For example,
        /// an Approved reply with any other message, or any declined reply, leads to a second call,
        /// the plain void, whose result is returned instead. A ReversalTransaction payment goes
        /// straight to the plain void.
        /// </summary>
        private async Task<CreditCardPaymentResponse> TryVoidSaleReversalFailToVoidSaleNoReversalAsync(Payment pmt, CreditCardTransactionType type)
        {
            if (pmt.ParentPaymentId == Guid.Empty || pmt.ParentPayment == null)
                throw new NullReferenceException("Void sale reversal failed, pmt.ParentPayment cannot be null");

            if (pmt.ParentPayment.RecordNo == null)
                throw new NullReferenceException("Void sale reversal failed, pmt.ParentPayment recNo cannot be null");

            if (pmt.TransactionType != TransactionType.ReversalTransaction)
            {
                GetOperatorId(pmt.UserId);
                var request = (pmt.ParentPayment.TransactionStatus == TransactionState.PreAuthorized) ? new CCRequest(_header, GetOperatorId(pmt.UserId)).VoidAuthReversal(pmt) : new CCRequest(_header, GetOperatorId(pmt.UserId)).VoidSaleReversal(pmt);


                var transaction = await ProcessRequestAsync(pmt, type, request);
                // If the gateway call failed, ProcessRequestAsync returns a declined response, so
                // the plain void is tried in that case.
                if (transaction.PaymentInfo.PaymentStatus == AuthorizationStatus.Approved)
                {
                    if (transaction.StatusMsg == "REVERSED" || transaction.StatusMsg == "APPROVAL")
                        return transaction;
                }
            }
            return await VoidSaleWithOutReversalAsync(pmt, type);
        }

        /// <summary>
        /// Sends the plain VoidSale request whatever the void type is; the type only labels the
        /// response.
        /// </summary>
        private Task<CreditCardPaymentResponse> VoidSaleWithOutReversalAsync(Payment pmt, CreditCardTransactionType type, bool skipPaymentNetworkValidation = false)
        {
            return ProcessRequestAsync(pmt, type, new CCRequest(_header, GetOperatorId(pmt.UserId)).VoidSale(pmt));
        }

        /// <summary>
        /// Each read probes the service URL again with the configured send timeout, so it can block
        /// for up to that long; nothing is cached.
        /// </summary>
        public bool PaymentNetworkAvailable
        {
            get { return this.ProviderOnline ? true : false; }
        }

        private bool ProviderOnline
        {
            get { return WebUtility.IsServiceAvailable(_webServiceUrl, CreditCardConfiguration.SendTimeout) ? true : false; }
        }

        /// <summary>
        /// A refund is voided by the same path as a sale, so the response is labelled VoidSale
        /// rather than as a refund void.
        /// </summary>
        public Task<CreditCardPaymentResponse> VoidRefundAsync(Payment request)
        {
            return VoidSaleAsync(request);
        }

        /// <summary>
        /// Builds the operator text sent to the gateway from the cached user list. For example,
        /// ExternalCode "E7" and FullName "Clerk One" give "E7 Clerk One". A null, empty or
        /// unmatched id gives "UNKNOWN", and an exception from the cache lookup is logged and gives
        /// "0".
        /// </summary>
        private string GetOperatorId(Guid? userId)
        {
            try
            {
                if (userId == null || userId == Guid.Empty)
                    return "UNKNOWN";

                User u = CacheManager.Instance.Users.FirstOrDefault(o => o.UserId == userId);
                return u != null ? u.ExternalCode + " " + u.FullName : "UNKNOWN";
            }
            catch (Exception ex)
            {
                Log.Error(ex);
                return "0";
            }
        }

        /// <summary>
        /// This is the send path for every state-changing operation. A null reply from the wrapper
        /// becomes a declined, Failed response with "N/A" codes, and that declined status is what
        /// makes the void path fall through to the plain void.
        /// </summary>
        private async Task<CreditCardPaymentResponse> ProcessRequestAsync(Payment pmt, CreditCardTransactionType type, PosRequestVer10Transaction transaction)
        {
            // ProcessTransactionAsync returns null on failure, which is reported as a declined
            // failure.
            var transactionResponse = await ProcessTransactionAsync(transaction, _webServiceUrl);

            if (transactionResponse == null)
            {
                Log.WarnFormat("ProcessTransaction failed");
                var failed = Shared.PreparePaymentResponse(type, pmt);
                failed.PaymentInfo.TransactionStatus = TransactionState.Failed;
                failed.PaymentInfo.PaymentStatus = AuthorizationStatus.Declined;
                failed.ReferenceCode = "N/A";
                failed.ApprovalCode = "N/A";
                failed.StatusCode = "N/A";
                failed.StatusMsg = "Payment Gateway error";
                failed.Message = "Payment Engine Error";
                failed.Succeeded = false;
                Logging.LogPaymentResult(failed);
                return failed;
            }

            // A non-null reply is unwrapped to its PosResponse and parsed, which may add a
            // blocking status query inside this async method.
            return ParseRequestResponse(pmt, type, transactionResponse.PosResponse);
        }

        private CreditCardPaymentResponse ProcessRequest(Payment pmt, CreditCardTransactionType type, PosRequestVer10Transaction transaction)
        {
            var response = ProcessTransaction(transaction, _webServiceUrl);
            return ParseRequestResponse(pmt, type, response);
        }

        /// <summary>
        /// Any exception from the gateway call, connection or protocol, is logged and turned into
        /// null, so callers test for null rather than catching.
        /// </summary>
        private async Task<DoTransactionResponse> ProcessTransactionAsync(PosRequestVer10Transaction transaction, string webServiceUrl)
        {
            try
            {
                return await HeartlandProcessor.ProcessCreditTransactionViaWebServiceAsync(_header, transaction, webServiceUrl);
            }
            catch (Exception ex)
            {
                Log.Error(ex);
                return null;
            }
        }

        /// <summary>
        /// Blocking counterpart of the async wrapper with the same rule: log any exception and
        /// return null.
        /// </summary>
        private PosResponse ProcessTransaction(PosRequestVer10Transaction transaction, string webServiceUrl)
        {
            try
            {
                return HeartlandProcessor.ProcessCreditTransactionViaWebService(_header, transaction, webServiceUrl);
            }
            catch (Exception ex)
            {
                Log.Error(ex);
                return null;
            }
        }

        public CreditCardPaymentResponse SaleFromCardOnFile(Payment request)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// When the reply has a transaction, a status reply is chosen and the interpreter copies
        /// both replies into the response. The result is then logged and the payment's status is
        /// updated through Shared. When the reply has no transaction, a declined failure carrying
        /// the gateway's message is returned instead. The transactionResponse argument must not be
        /// null, since its Ver10 property is read at once.
        /// </summary>
        public CreditCardPaymentResponse ParseRequestResponse(Payment pmt, CreditCardTransactionType type, PosResponse transactionResponse)
        {
            var response = Shared.PreparePaymentResponse(type, pmt);

            if (transactionResponse.Ver10.Transaction != null)
            {
                PosResponse statusResponse;
                // A find-transactions reply is already a status answer, so it is reused and no
                // second query is sent.
                if ((transactionResponse.Ver10.Transaction.Item is FindTransactionsRspType))
                {
                    statusResponse = transactionResponse;
                }
                else
                {
                    // With no parent payment, the status query uses the gateway transaction id
                    // from the reply just received.
                    if (pmt.ParentPayment == null)
                    {
                        // ProcessTransaction returns null on error, so the status reply passed to
                        // the interpreter can be null.
                        statusResponse = ProcessTransaction(new CCRequest(_header, GetOperatorId(pmt.UserId)).QuerySaleStatus(transactionResponse.Ver10.Header.GatewayTxnId), _webServiceUrl);
                    }
                    else
                    {
                        if (pmt.ParentPayment.RecordNo == null)
                        {
                            statusResponse = ProcessTransaction(new CCRequest(_header, GetOperatorId(pmt.UserId)).QuerySaleStatus(transactionResponse.Ver10.Header.GatewayTxnId), _webServiceUrl);
                        }
                        else
                        {
                            // The parent's RecordNo must be a decimal number that fits in Int64;
                            // otherwise Int64.Parse throws FormatException or OverflowException,
                            // and nothing in this method catches it.
                            statusResponse = ProcessTransaction(new CCRequest(_header, GetOperatorId(pmt.UserId)).QuerySaleStatus(Int64.Parse(pmt.ParentPayment.RecordNo)), _webServiceUrl);
                        }
                    }

                }


                HeartlandInterpreter.TransferPaymentResult(_header.UserName, transactionResponse, response, statusResponse);

                Logging.LogPaymentResult(response);


                // The status update runs only on this branch; a reply without a transaction leaves
                // the payment's stored status unchanged.
                Shared.UpdateTransactionStatus(type, pmt);

                // Returning here means the log call at the end runs only for the failure branch,
                // so each result is logged once.
                return response;
            }
            else
            {
                Log.WarnFormat("ProcessTransaction failed");
                response.PaymentInfo.TransactionStatus = TransactionState.Failed;
                response.PaymentInfo.PaymentStatus = AuthorizationStatus.Declined;
                response.ReferenceCode = "N/A";
                response.ApprovalCode = "N/A";
                response.StatusCode = "N/A";
                // The gateway's reply message is appended; for example, a GatewayRspMsg of "X"
                // gives "Payment Gateway error: X".
                response.StatusMsg = "Payment Gateway error: " + transactionResponse.Ver10.Header.GatewayRspMsg;
                response.Message = "Payment Engine Error";
                response.Succeeded = false;
            }

            Logging.LogPaymentResult(response);
            return response;
        }
    }
}
