/*
 * Implements ICreditCardWebServices. Each Payment operation becomes a request object, which is
 * sent to an endpoint chosen by transaction type, and the reply is converted by
 * Shift4Interpreter.ParseCardRequestResponse. Authorize, sale and refund without a parent pick
 * EMVRequest or CardSwipeRequest by entry method; capture, adjust and refund with a parent use
 * CardRequest; voids and payment-status queries send only a reference code to the invoice
 * endpoint. The header and the base URL are fixed at construction and shared by every call.
 * Transport exceptions are logged and turned into a null response that still reaches the
 * interpreter. Sale and pre-auth status queries read the stored parent payment without any network
 * call.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Renrotec.CacheManagement;
using Renrotec.DAL.DTO.Payments;
using Renrotec.DAL.DTO.Roles;
using Renrotec.PaymentManagement.Enum;
using Renrotec.PaymentManagement.Objects;
using Renrotec.PaymentProcessor.Adapter.Shift4.Credit;
using log4net;

namespace Renrotec.PaymentProcessor.Adapter.Shift4
{
    public class Shift4WebServices : ICreditCardWebServices
    {
        /// <summary>
        /// Passed to every request object and to every Shift4Processor call made by this instance.
        /// </summary>
        private readonly RequestHeader _header;
        /// <summary>
        /// Base address, used both by the availability probe and as the prefix in GetWebServiceURL.
        /// </summary>
        private readonly string _webServiceUrl;
        private static readonly ILog Log = LogManager.GetLogger("Shift4");

        public Shift4WebServices(RequestHeader header, string webServiceUrl)
        {
            _header = header;
            _webServiceUrl = webServiceUrl;
        }

        /// <summary>
        /// The entry method is compared after upper-casing, so "cardswipe" also takes the swipe
        /// path. Any other value goes to EMVRequest. CardDetails and EntryMethod must be non-null,
        /// since ToUpper is called on the value.
        /// </summary>
        public Task<CreditCardPaymentResponse> AuthorizeAsync(Payment pmt)
        {
            if (pmt.CardDetails.EntryMethod.ToUpper() != "CARDSWIPE")
            {
                EMVRequest request = new EMVRequest(_header, GetOperatorId(pmt.UserId));
                TransactionRequest transaction = request.Authorization(pmt);
                return ProcessCardRequestAsync(pmt, CreditCardTransactionType.Authorize, transaction);
            }

            CardSwipeRequest request2 = new CardSwipeRequest(_header, GetOperatorId(pmt.UserId));
            TransactionRequest transaction2 = request2.Authorization(pmt);
            return ProcessCardRequestAsync(pmt, CreditCardTransactionType.Authorize, transaction2);
        }

        /// <summary>
        /// Capture needs a parent with a non-empty id and a reference code. Coalescing to "" makes
        /// null and empty fail the same check, and both checks throw before any request is built.
        /// </summary>
        public Task<CreditCardPaymentResponse> CaptureAsync(Payment pmt)
        {
            if (pmt.ParentPaymentId == null || pmt.ParentPaymentId == Guid.Empty || pmt.ParentPayment == null)
            {
                throw new NullReferenceException("Capture failed, pmt.ParentPayment cannot be null.");
            }
            if ((pmt.ParentPayment.ReferenceCode ?? "") == "")
            {
                throw new NullReferenceException("Capture failed, pmt.ParentPayment.ReferenceCode cannot be empty.");
            }

            CardRequest request = new CardRequest(_header, GetOperatorId(pmt.UserId));
            TransactionRequest transaction = request.Capture(pmt);
            return ProcessCardRequestAsync(pmt, CreditCardTransactionType.Capture, transaction);
        }

        public Task<CreditCardPaymentResponse> SaleAsync(Payment pmt)
        {
            if (pmt.CardDetails.EntryMethod.ToUpper() != "CARDSWIPE")
            {
                EMVRequest request = new EMVRequest(_header, GetOperatorId(pmt.UserId));
                TransactionRequest transaction = request.Sale(pmt);
                return ProcessCardRequestAsync(pmt, CreditCardTransactionType.Sale, transaction);
            }

            CardSwipeRequest request2 = new CardSwipeRequest(_header, GetOperatorId(pmt.UserId));
            TransactionRequest transaction2 = request2.Sale(pmt);
            return ProcessCardRequestAsync(pmt, CreditCardTransactionType.Sale, transaction2);
        }

        /// <summary>
        /// A payment with no parent takes the general-refund path, split between EMV and swipe by
        /// entry method and sent as type Refund. A payment with a parent needs the parent's
        /// RecordNo rather than its ReferenceCode and is sent as ReturnByRecordNumber. Both types
        /// map to the same refund endpoint in GetWebServiceURL.
        /// </summary>
        public Task<CreditCardPaymentResponse> RefundAsync(Payment pmt)
        {
            // if there is no parent payment, we assume this is a refund without a sale

            if (pmt.ParentPaymentId == null || pmt.ParentPaymentId == Guid.Empty || pmt.ParentPayment == null)
            {
                if (pmt.CardDetails.EntryMethod.ToUpper() != "CARDSWIPE")
                {
                    EMVRequest request = new EMVRequest(_header, GetOperatorId(pmt.UserId));
                    TransactionRequest transaction = request.GeneralRefund(pmt);
                    return ProcessCardRequestAsync(pmt, CreditCardTransactionType.Refund, transaction);
                }

                CardSwipeRequest request2 = new CardSwipeRequest(_header, GetOperatorId(pmt.UserId));
                TransactionRequest transaction2 = request2.GeneralRefund(pmt);
                return ProcessCardRequestAsync(pmt, CreditCardTransactionType.Refund, transaction2);
            }
            if ((pmt.ParentPayment.RecordNo ?? "") == "")
            {
                throw new NullReferenceException("Refund failed, pmt.ParentPayment.RecordNo cannot be empty.");
            }

            CardRequest request3 = new CardRequest(_header, GetOperatorId(pmt.UserId));
            TransactionRequest transaction3 = request3.Refund(pmt);
            return ProcessCardRequestAsync(pmt, CreditCardTransactionType.ReturnByRecordNumber, transaction3);
        }

        /// <summary>
        /// Uses the same parent and reference-code checks as capture. GetWebServiceURL maps Adjust
        /// to the capture endpoint, so an adjustment is posted as a capture built by
        /// CardRequest.Adjust.
        /// </summary>
        public Task<CreditCardPaymentResponse> AdjustChargeAsync(Payment pmt)
        {
            if (pmt.ParentPaymentId == null || pmt.ParentPaymentId == Guid.Empty || pmt.ParentPayment == null)
            {
                throw new NullReferenceException("Charge adjustment failed, pmt.ParentPayment cannot be null.");
            }
            if ((pmt.ParentPayment.ReferenceCode ?? "") == "")
            {
                throw new NullReferenceException("Charge adjustment failed, pmt.ParentPayment.ReferenceCode cannot be empty.");
            }

            CardRequest request = new CardRequest(_header, GetOperatorId(pmt.UserId));
            TransactionRequest transaction = request.Adjust(pmt);
            return ProcessCardRequestAsync(pmt, CreditCardTransactionType.Adjust, transaction);
        }

        /// <summary>
        /// The four void wrappers differ only in the type they pass. None of these types is listed
        /// in GetWebServiceURL, so every void goes to the invoice endpoint, while the interpreter
        /// still receives the specific type.
        /// </summary>
        public Task<CreditCardPaymentResponse> VoidAuthorizationAsync(Payment pmt)
        {
            return VoidAsync(pmt, CreditCardTransactionType.AuthVoid);
        }

        public Task<CreditCardPaymentResponse> VoidCaptureSaleAsync(Payment pmt)
        {
            return VoidAsync(pmt, CreditCardTransactionType.CaptureVoid);
        }

        public Task<CreditCardPaymentResponse> VoidSaleAsync(Payment pmt)
        {
            return VoidAsync(pmt, CreditCardTransactionType.SaleVoid);
        }

        public Task<CreditCardPaymentResponse> VoidRefundAsync(Payment pmt)
        {
            return VoidAsync(pmt, CreditCardTransactionType.RefundVoid);
        }

        /// <summary>
        /// Validates the parent before any network call, because ProcessVoidRequestAsync reads
        /// pmt.ParentPayment.ReferenceCode directly.
        /// </summary>
        private Task<CreditCardPaymentResponse> VoidAsync(Payment pmt, CreditCardTransactionType type)
        {
            if (pmt.ParentPaymentId == null || pmt.ParentPaymentId == Guid.Empty || pmt.ParentPayment == null)
            {
                throw new NullReferenceException("Void failed, pmt.ParentPayment cannot be null.");
            }
            if ((pmt.ParentPayment.ReferenceCode ?? "") == "")
            {
                throw new NullReferenceException("Void failed, pmt.ParentPayment.ReferenceCode cannot be empty.");
            }

            // This sends ParentPayment.ReferenceCode, the code checked above.
            return ProcessVoidRequestAsync(pmt, type);
        }

        /// <summary>
        /// Makes no network call: it reports Captured and Succeeded only when the parent is
        /// Complete, of type Capture and Approved, and otherwise Unknown with Succeeded false.
        /// ParentPayment is dereferenced without a check, so callers must supply it. PaymentNumber
        /// is not copied here.
        /// </summary>
        public CreditCardStatusResponse QuerySaleStatus(Payment pmt)
        {
            var status = new CreditCardStatusResponse
                             {
                                 PaymentState = CreditCardStatusResponse.TransactionState.Unknown,
                                 Succeeded = false
                             };
            Payment parent = pmt.ParentPayment;
            if (parent.TransactionStatus == TransactionState.Complete && parent.TransactionType
                       == TransactionType.Capture && parent.PaymentStatus == AuthorizationStatus.Approved)
            {
                status.PaymentState = CreditCardStatusResponse.TransactionState.Captured;
                status.Succeeded = true;
            }
            return status;
        }

        /// <summary>
        /// Same idea for authorizations: PreAuthorized when the parent is still Processing, of type
        /// Authorize and Approved. RecordNo is only checked for null, so an empty string passes
        /// that check.
        /// </summary>
        public CreditCardStatusResponse QueryPreAuthStatus(Payment pmt)
        {
            if (pmt.ParentPaymentId == null || pmt.ParentPaymentId == Guid.Empty || pmt.ParentPayment == null)
            {
                throw new NullReferenceException("Card inquiry failed, pmt.ParentPayment cannot be null.");
            }
            if (pmt.ParentPayment.RecordNo == null)
            {
                throw new NullReferenceException("Card status inquiry failed, pmt.ParentPayment recNo cannot be null.");
            }

            var status = new CreditCardStatusResponse
                             {
                                 PaymentNumber = pmt.PaymentNumber,
                                 PaymentState = CreditCardStatusResponse.TransactionState.Unknown,
                                 Succeeded = false
                             };

            Payment parent = pmt.ParentPayment;
            if (parent.TransactionStatus == TransactionState.Processing && parent.TransactionType ==
                      TransactionType.Authorize && parent.PaymentStatus == AuthorizationStatus.Approved)
            {
                status.PaymentState = CreditCardStatusResponse.TransactionState.PreAuthorized;
                status.Succeeded = true;
            }

            return status;
        }

        /// <summary>
        /// Uses the payment's own ReferenceCode, not its parent's, and sends it as a non-void
        /// invoice request. It blocks the calling thread until the request finishes. Without a
        /// reference code it returns null and sends nothing.
        /// </summary>
        public CreditCardPaymentResponse QueryPaymentStatus(Payment pmt, CreditCardTransactionType type)
        {
            if ((pmt.ReferenceCode ?? "") != "")
            {
                return ProcessInvoiceRequestAsync(pmt, type).Result;
            }

            return null;
        }

        /// <summary>
        /// Every read runs a fresh probe of the base URL through WebUtility with
        /// CreditCardConfiguration.SendTimeout; nothing is cached.
        /// </summary>
        public bool PaymentNetworkAvailable
        {
            get
            {
                if (ProviderOnline) return true;
                return false;
            }
        }

        private bool ProviderOnline
        {
            get
            {
                if (WebUtility.IsServiceAvailable(_webServiceUrl, CreditCardConfiguration.SendTimeout))
                {
                    return true;
                }
                return false;
            }
        }

        /// <summary>
        /// Looks the user up in the CacheManager user list and returns ExternalCode and FullName
        /// joined by a space, for example "A1 Test User". It returns "UNKNOWN" when the id is null
        /// or empty or no user matches, and "0" when the lookup throws.
        /// </summary>
        private string GetOperatorId(Guid? userId)
        {
            try
            {
                if (userId != null && userId != Guid.Empty)
                {
                    User user = CacheManager.Instance.Users.FirstOrDefault(o => o.UserId == userId);
                    if( user != null )
                        return user.ExternalCode + " " + user.FullName;
                }
                return "UNKNOWN";
            }
            catch (Exception ex)
            {
                Log.Error(ex);
                return 0.ToString();
            }
        }

        #region private methods
        /// <summary>
        /// The endpoint is chosen from the type. A null response from a failed transport call is
        /// still passed to the interpreter, which then builds the result.
        /// </summary>
        private async Task<CreditCardPaymentResponse> ProcessCardRequestAsync(Payment pmt, CreditCardTransactionType type, TransactionRequest transaction)
        {
            Shift4Response response = await ProcessCardTransactionAsync(transaction, GetWebServiceURL(type));
            return Shift4Interpreter.ParseCardRequestResponse(pmt, type, response);
        }

        /// <summary>
        /// Catches every exception from Shift4Processor, logs it and returns null, so callers of
        /// the public methods do not see transport exceptions.
        /// </summary>
        private async Task<Shift4Response> ProcessCardTransactionAsync(TransactionRequest transaction, string webServiceUrl)
        {
            try
            {
                Shift4Response processCardRequestAsync =
                    await Shift4Processor.ProcessCardRequestAsync(_header, transaction, webServiceUrl);
                return processCardRequestAsync;
            }
            catch (Exception ex)
            {
                Log.Error(ex);
                return null;
            }
        }

        /// <summary>
        /// Sends pmt.ReferenceCode; isVoid is false unless given. Only QueryPaymentStatus calls
        /// this method, and it uses the default.
        /// </summary>
        private async Task<CreditCardPaymentResponse> ProcessInvoiceRequestAsync(Payment pmt, CreditCardTransactionType type, bool isVoid = false)
        {
            Shift4Response response = await ProcessInvoiceTransactionAsync(GetWebServiceURL(type), pmt.ReferenceCode, isVoid);
            return Shift4Interpreter.ParseCardRequestResponse(pmt, type, response);
        }

        /// <summary>
        /// Sends the parent's reference code with isVoid true; VoidAsync has already checked that
        /// this code is non-empty.
        /// </summary>
        private async Task<CreditCardPaymentResponse> ProcessVoidRequestAsync(Payment pmt, CreditCardTransactionType type)
        {
            Shift4Response response = await ProcessInvoiceTransactionAsync(GetWebServiceURL(type), pmt.ParentPayment.ReferenceCode, true);
            return Shift4Interpreter.ParseCardRequestResponse(pmt, type, response);
        }

        /// <summary>
        /// Like ProcessCardTransactionAsync, it turns any exception into a logged null result.
        /// </summary>
        private async Task<Shift4Response> ProcessInvoiceTransactionAsync(string webServiceUrl, string referenceCode, bool isVoid = false)
        {
            try
            {
                return await Shift4Processor.ProcessInvoiceRequestAsync(_header, webServiceUrl, referenceCode, isVoid);
            }
            catch (Exception ex)
            {
                Log.Error(ex);
                return null;
            }
        }

        /// <summary>
        /// Appends a path to the base URL. For example, base B with Sale gives
        /// "B/rest/v1/transactions/sale". A base with a trailing slash produces a doubled slash.
        /// </summary>
        private string GetWebServiceURL(CreditCardTransactionType type)
        {
            string webServiceUrl = _webServiceUrl + "/rest/v1/transactions/";
            switch (type)
            {
                case CreditCardTransactionType.Authorize:
                    webServiceUrl += "authorization";
                    break;

                case CreditCardTransactionType.Sale:
                    webServiceUrl += "sale";
                    break;

                case CreditCardTransactionType.Capture:
                case CreditCardTransactionType.Adjust:
                    webServiceUrl += "capture";
                    break;

                case CreditCardTransactionType.Refund:
                case CreditCardTransactionType.ReturnByRecordNumber:
                    webServiceUrl += "refund";
                    break;
                // Any type not listed above falls here as well, not only the void types.
                default:
                    // SaleVoid,RefundVoid,AuthVoid,CaptureVoid
                    webServiceUrl += "invoice";
                    break;
            }
            return webServiceUrl;
        }

        #endregion private methods

        /// <summary>
        /// Card vault and card-on-file operations always throw NotSupportedException in this
        /// adapter.
        /// </summary>
        public CreditCardVaultResponse SaveCreditCard(Payment pmt)
        {
            throw new NotSupportedException();
        }

        public CreditCardVaultResponse DeleteCreditCard(Payment pmt)
        {
            throw new NotSupportedException();
        }

        public CreditCardPaymentResponse SaleFromCardOnFile(Payment request)
        {
            throw new NotSupportedException();
        }
    }
}
