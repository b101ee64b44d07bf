/*
 * Implements ICreditCardWebServices for TSYS. Each payment operation builds a request dictionary
 * with CreditRequest. ProcessRequestAsync sends it through ProcessTransactionAsync, which builds
 * the XML and posts it via TSYSProcessor, and hands the reply to
 * TSYSInterpreter.ParseRequestResponse. Transport exceptions are logged and turned into null,
 * which the interpreter reports as a failed response rather than an exception. Voids first attempt
 * a reversal request and fall back to a plain void when that is not accepted. The pre-auth and
 * sale status queries never contact the gateway and judge only the parent payment's stored state.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Threading.Tasks;
using Renrotec.CacheManagement;
using Renrotec.DAL.DTO.Payments;
using Renrotec.PaymentManagement.Enum;
using Renrotec.PaymentManagement.Objects;
using log4net;

namespace Renrotec.PaymentProcessor.Adapter.TSYS
{
    public class TSYSWebServices : ICreditCardWebServices
    {
        /// <summary>
        /// The header supplies the device ID used as merchant ID and is passed to every
        /// CreditRequest and XML build; the URL is the only endpoint used for transactions and
        /// availability checks.
        /// </summary>
        private readonly RequestHeader _header;
        private readonly string _webServiceUrl;

        public TSYSWebServices(RequestHeader header, string webServiceUrl)
        {
            _header = header;
            _webServiceUrl = webServiceUrl;
        }

        public Task<CreditCardPaymentResponse> AuthorizeAsync(Payment pmt)
        {
            var request = new CreditRequest(_header, GetOperatorId(pmt.UserId)).PreAuthForEncryptedSwipeData(pmt);
            return ProcessRequestAsync(pmt, CreditCardTransactionType.Authorization, request);
        }

        public Task<CreditCardPaymentResponse> CaptureAsync(Payment pmt)
        {
            // Capture and adjust need the original transaction: a non-empty parent ID, a loaded
            // parent payment and its RecordNo. Otherwise they throw before any request is built.
            if (pmt.ParentPaymentId == null || pmt.ParentPaymentId == Guid.Empty || pmt.ParentPayment == null)
            {
                throw new NullReferenceException("Capture failed, pmt.ParentPayment cannot be null");
            }

            if (pmt.ParentPayment.RecordNo == null)
            {
                throw new NullReferenceException("Capture failed, pmt.ParentPayment recNo cannot be null");
            }

            var request = new CreditRequest(_header, GetOperatorId(pmt.UserId)).AuthCapture(pmt);

            return ProcessRequestAsync(pmt, CreditCardTransactionType.AuthorizationComplete, request);
        }

        public Task<CreditCardPaymentResponse> SaleAsync(Payment pmt)
        {
            var userId = pmt.UserId;
            var operatorId = GetOperatorId(userId);
            
            var request = new CreditRequest(_header, operatorId).SaleForEncryptedSwipeData(pmt);

            return ProcessRequestAsync(pmt, CreditCardTransactionType.Sale, request);
        }

        /// <summary>
        /// Sent as gateway type "Return" through GetTransactionType.
        /// </summary>
        public Task<CreditCardPaymentResponse> RefundAsync(Payment pmt)
        {
            var userId = pmt.UserId;
            var operatorId = GetOperatorId(userId);
            var request = new CreditRequest(_header, operatorId).RefundSaleForEncryptedSwipeData(pmt);
            return ProcessRequestAsync(pmt, CreditCardTransactionType.Refund, request);
        }

        /// <summary>
        /// Sent as gateway type "TransactionAdjustment".
        /// </summary>
        public Task<CreditCardPaymentResponse> AdjustChargeAsync(Payment pmt)
        {
            if (pmt.ParentPaymentId == null || pmt.ParentPaymentId == Guid.Empty || pmt.ParentPayment == null)
            {
                throw new NullReferenceException("Adjust failed, pmt.ParentPayment cannot be null");
            }

            if (pmt.ParentPayment.RecordNo == null)
            {
                throw new NullReferenceException("Adjust failed, pmt.ParentPayment recNo cannot be null");
            }

            var request = new CreditRequest(_header, GetOperatorId(pmt.UserId)).Adjust(pmt);

            return ProcessRequestAsync(pmt, CreditCardTransactionType.ChargeAdjust, request);
        }

        /// <summary>
        /// The three void entry points share one helper and differ only in the transaction type,
        /// which reaches ParseRequestResponse. All three map to the gateway type "Void".
        /// </summary>
        public Task<CreditCardPaymentResponse> VoidCaptureSaleAsync(Payment pmt)
        {
            return TryVoidSaleReversalFailToVoidSaleNoReversalAsync(pmt, CreditCardTransactionType.AuthorizationCompleteVoid);
        }

        public Task<CreditCardPaymentResponse> VoidSaleAsync(Payment pmt)
        {
            return TryVoidSaleReversalFailToVoidSaleNoReversalAsync(pmt, CreditCardTransactionType.SaleVoid);
        }

        public Task<CreditCardPaymentResponse> VoidAuthorizationAsync(Payment pmt)
        {
            return TryVoidSaleReversalFailToVoidSaleNoReversalAsync(pmt, CreditCardTransactionType.AuthorizationVoid);
        }

        /// <summary>
        /// Can issue two gateway calls: a reversal first, then a plain void if the reversal reply
        /// is not accepted. A parent refund skips straight to the plain void.
        /// </summary>
        private async Task<CreditCardPaymentResponse> TryVoidSaleReversalFailToVoidSaleNoReversalAsync(Payment pmt, CreditCardTransactionType type)
        {
            if (pmt.ParentPayment == null)
            {
                throw new NullReferenceException("VoidSaleReversal failed. pmt.ParentPayment cannot be null");
            }

            //if the pmt.ParentPayment.TransactionType is refund then the reversal is skipped
            var skipReversal = pmt.ParentPayment.TransactionType == TransactionType.GeneralRefund;

            if (!skipReversal)
            {
                var userId = pmt.UserId;
                var operatorId = GetOperatorId(userId);
                // A parent still in the Approved transaction state is treated as an open
                // authorization and gets an auth reversal; any other state gets a sale reversal.
                var request = (pmt.ParentPayment.TransactionStatus == TransactionState.Approved)
                    ? new CreditRequest(_header, operatorId).VoidAuthReversal(pmt)
                    : new CreditRequest(_header, operatorId).VoidSaleReversal(pmt);

                var resp = await ProcessRequestAsync(pmt, type, request);

                // The reversal counts only when approved and the gateway message is exactly
                // "Success". Any other message, or a transport failure (PaymentStatus None), falls
                // through to the plain void.
                if (resp.PaymentInfo.PaymentStatus == AuthorizationStatus.Approved && resp.StatusMsg == "Success")
                {
                    return resp;
                }
            }

            return await VoidSaleWithOutReversalAsync(pmt, type);
        }

        private Task<CreditCardPaymentResponse> VoidSaleWithOutReversalAsync(Payment pmt, CreditCardTransactionType type, bool skipPaymentNetworkValidation = false)
        {
            var request = new CreditRequest(_header, GetOperatorId(pmt.UserId)).VoidSale(pmt);
            return ProcessRequestAsync(pmt, type, request);
        }

        /// <summary>
        /// Answers from stored data only: Captured and Succeeded only for a parent that is
        /// Completed, a GeneralSale and Approved; anything else reports Unknown with Succeeded
        /// false.
        /// </summary>
        public CreditCardStatusResponse QuerySaleStatus(Payment pmt)
        {
            if (pmt.ParentPaymentId == null || pmt.ParentPaymentId == Guid.Empty || pmt.ParentPayment == null)
            {
                throw new NullReferenceException("Card status inquiry failed, pmt.ParentPayment cannot be null");
            }

            if (pmt.ParentPayment.RecordNo == null)
            {
                throw new NullReferenceException("Card status inquiry failed, pmt.ParentPayment recNo cannot be null");
            }

            var queryStatusResp = new CreditCardStatusResponse
            {
                PaymentState = CreditCardStatusResponse.TransactionState.Unknown,
                Succeeded = false
            };

            if (pmt.ParentPayment.TransactionStatus == TransactionState.Completed &&
                pmt.ParentPayment.TransactionType == TransactionType.GeneralSale &&
                pmt.ParentPayment.PaymentStatus == AuthorizationStatus.Approved)
            {
                queryStatusResp.PaymentState = CreditCardStatusResponse.TransactionState.Captured;
                queryStatusResp.Succeeded = true;
            }

            return queryStatusResp;
        }

        /// <summary>
        /// Same stored-data check as QuerySaleStatus, but it requires an Approved AuthorizationOnly
        /// parent and reports PreAuthorized. The payment number is copied into the response.
        /// </summary>
        public CreditCardStatusResponse QueryPreAuthStatus(Payment pmt)
        {
            if (pmt.ParentPaymentId == null || pmt.ParentPaymentId == Guid.Empty || pmt.ParentPayment == null)
            {
                throw new NullReferenceException("Card inquiry failed, pmt.ParentPayment cannot be null");
            }

            if (pmt.ParentPayment.RecordNo == null)
            {
                throw new NullReferenceException("Card status inquiry failed, pmt.ParentPayment recNo cannot be null");
            }

            var queryStatusResp = new CreditCardStatusResponse
            {
                PaymentNumber = pmt.PaymentNumber,
                PaymentState = CreditCardStatusResponse.TransactionState.Unknown,
                Succeeded = false
            };

            if (pmt.ParentPayment.TransactionStatus == TransactionState.Approved &&
                pmt.ParentPayment.TransactionType == TransactionType.AuthorizationOnly &&
                pmt.ParentPayment.PaymentStatus == AuthorizationStatus.Approved)
            {
                queryStatusResp.PaymentState = CreditCardStatusResponse.TransactionState.PreAuthorized;
                queryStatusResp.Succeeded = true;
            }

            return queryStatusResp;
        }

        public CreditCardPaymentResponse QueryPaymentStatus(Payment pmt, CreditCardTransactionType type)
        {
            return null;
        }

        /// <summary>
        /// Each read performs a live availability probe against the service URL, limited by
        /// CreditCardConfiguration.SendTimeout; nothing is cached.
        /// </summary>
        public bool PaymentNetworkAvailable
        {
            get
            {
                if (ProviderOnline)
                {
                    return true;
                }
                return false;
            }
        }

        /// <summary>
        /// Routed through VoidSaleAsync, so the interpreter sees the SaleVoid type and the
        /// reversal-then-void sequence applies.
        /// </summary>
        public Task<CreditCardPaymentResponse> VoidRefundAsync(Payment request)
        {
            return VoidSaleAsync(request);
        }

        #region privates

        private bool ProviderOnline
        {
            get
            {
                var test = WebUtility.IsServiceAvailable(_webServiceUrl, CreditCardConfiguration.SendTimeout);
                if (test) return true;

                return false;
            }
        }

        /// <summary>
        /// Builds the operator label as "ExternalCode FullName" from the cached user list; for
        /// example, code "E12" and name "Front Desk" give "E12 Front Desk". A null or empty ID or a
        /// user not in the cache gives "UNKNOWN". Any exception is logged and yields "0".
        /// </summary>
        private string GetOperatorId(Guid? userId)
        {
            try
            {
                if (userId == null || userId == Guid.Empty) return "UNKNOWN";

                var user = CacheManager.Instance.Users.FirstOrDefault(o => o.UserId == userId);
                if (user != null) return user.ExternalCode + " " + user.FullName;

                return "UNKNOWN";
            }
            catch (Exception ex)
            {
                Log.Error(ex);
                return 0.ToString();
            }
        }

        private async Task<CreditCardPaymentResponse> ProcessRequestAsync(Payment pmt, CreditCardTransactionType type, Dictionary<string, object> request)
        {
            var responseDictionary = await ProcessTransactionAsync(type, request, _webServiceUrl);
            // The merchant ID recorded on the card details is the header's DevideId cut to its
            // first 12 characters; a 16-character value keeps only the first 12, and a shorter one
            // is passed unchanged.
            return TSYSInterpreter.ParseRequestResponse(_header.DevideId.Length > 12 ? _header.DevideId.Substring(0, 12) : _header.DevideId, pmt, type, responseDictionary);
        }

        private CreditCardPaymentResponse ProcessRequest(Payment pmt, CreditCardTransactionType type, Dictionary<string, object> request)
        {
            var responseDictionary = ProcessTransaction(type, request, _webServiceUrl);
            return TSYSInterpreter.ParseRequestResponse(_header.DevideId.Length > 12 ? _header.DevideId.Substring(0, 12) : _header.DevideId, pmt, type, responseDictionary);
        }

        private async Task<Dictionary<string, string>> ProcessTransactionAsync(CreditCardTransactionType type, Dictionary<string, object> request, string webServiceUrl)
        {
            try
            {
                // Builds the XML from the request entries, the header and the gateway type name,
                // then posts it. Any exception, whether from the HTTP call, XML parsing or the
                // duplicate timestamp key, is logged and becomes null for the interpreter's
                // failure path.
                return await TSYSProcessor.ProcessCreditTransactionViaWebServiceAsync(XMLHelper.BuildXMLRequest(request, _header, GetTransactionType(type)).ToString(), webServiceUrl);
            }
            catch (Exception ex)
            {
                Log.Error(ex);
                return null;
            }
        }

        private Dictionary<string, string> ProcessTransaction(CreditCardTransactionType type, Dictionary<string, object> request, string webServiceUrl)
        {
            try
            {
                return TSYSProcessor.ProcessCreditTransactionViaWebService(XMLHelper.BuildXMLRequest(request, _header, GetTransactionType(type)).ToString(), webServiceUrl);
            }
            catch (Exception ex)
            {
                Log.Error(ex);
                return null;
            }
        }

        /// <summary>
        /// Translates the internal transaction type to the gateway's name, for example Refund to
        /// "Return" and VRefund to "GeneralRefund". Types not listed return an empty string, which
        /// is still passed to the XML builder.
        /// </summary>
        private string GetTransactionType(CreditCardTransactionType type)
        {
            var trType = "";
            switch (type)
            {
                case CreditCardTransactionType.Authorization:
                    trType = "Auth";
                    break;
                case CreditCardTransactionType.AuthorizationVoid:
                case CreditCardTransactionType.SaleVoid:
                case CreditCardTransactionType.AuthorizationCompleteVoid:
                case CreditCardTransactionType.RefundVoid:
                    trType = "Void";
                    break;
                case CreditCardTransactionType.AuthorizationComplete:
                    trType = "Capture";
                    break;
                case CreditCardTransactionType.ChargeAdjust:
                    trType = "TransactionAdjustment";
                    break;
                case CreditCardTransactionType.VRefund:
                    trType = "GeneralRefund";
                    break;
                case CreditCardTransactionType.Refund:
                    trType = "Return";
                    break;
                case CreditCardTransactionType.Sale:
                    trType = "Sale";
                    break;
            }

            return trType;
        }

        #endregion

        private static readonly ILog Log = LogManager.GetLogger("TSYS");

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
