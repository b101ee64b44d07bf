/*
 * Implements ICreditCardWebServices against the Mercury credit web service. Each transaction
 * method builds a request dictionary with MercuryRequestCredit, and ProcessRequestAsync sends it
 * to the current primary URL. On a null or 001007 reply it fails over once to the other URL, then
 * parses the result with MercuryInterpreter. Voids try a reversal first and fall back to a plain
 * void. The two URL fields are shared, mutable state, and any swap made during failover or by
 * PaymentNetworkAvailable stays in place on the instance.
 */
namespace Renrotec.PaymentProcessor.Adapter.Mercury
{
    using Renrotec.DAL.DTO.Payments;
    using Renrotec.DAL.DTO.Roles;
    using Renrotec.PaymentManagement.Enum;
    using Renrotec.PaymentManagement.Objects;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.ServiceModel;
    using log4net;
    using CacheManagement;

    public partial class MercuryCreditCardWebServices : ICreditCardWebServices
    {
        private static readonly ILog Log = LogManager.GetLogger("Mercury");

        private readonly string _merchantId;

        /// <summary>
        /// Current primary endpoint. SwapProviders exchanges it with _webServiceUrl2, and the
        /// exchange lasts for the life of the instance, so a failover in one call redirects all
        /// later calls.
        /// </summary>
        private string _webServiceUrl;

        private string _webServiceUrl2;

        private readonly string _password;

        public MercuryCreditCardWebServices(string merchantId, string url, string url2, string password, string hostList)
        {
            _merchantId = merchantId;
            _webServiceUrl = url;
            _webServiceUrl2 = url2;
            _password = password;
        }

        #region ICreditCardWebServices

        public System.Threading.Tasks.Task<CreditCardPaymentResponse> AuthorizeAsync(Payment pmt)
        {
            // Each transaction method builds its request with a new MercuryRequestCredit carrying
            // the merchant id and the operator text from GetOperatorId, then passes it to
            // ProcessRequestAsync.
            return ProcessRequestAsync(pmt, CreditCardTransactionType.Auth,
                new MercuryRequestCredit(_merchantId, GetOperatorId(pmt.UserId)).PreAuthForEncryptedSwipeData(pmt));
        }

        public System.Threading.Tasks.Task<CreditCardPaymentResponse> CaptureAsync(Payment pmt)
        {
            // A capture must point at the earlier pre-authorization, so a missing or empty parent
            // id throws before any request is built or sent.
            if (pmt.ParentPaymentId == null || pmt.ParentPaymentId == Guid.Empty)
                throw new NullReferenceException("Parent Payment Id cannot be null, it must refer to the PreAuth payment");

            return ProcessRequestAsync(pmt, CreditCardTransactionType.Capture,
                new MercuryRequestCredit(_merchantId, GetOperatorId(pmt.UserId)).AuthCapture(pmt));
        }

        public System.Threading.Tasks.Task<CreditCardPaymentResponse> SaleAsync(Payment pmt)
        {
            return ProcessRequestAsync(pmt, CreditCardTransactionType.Sale,
                new MercuryRequestCredit(_merchantId, GetOperatorId(pmt.UserId)).SaleForEncryptedSwipeData(pmt));
        }        

        public System.Threading.Tasks.Task<CreditCardPaymentResponse> RefundAsync(Payment request)
        {
            return ProcessRequestAsync(request, CreditCardTransactionType.Refund,
                new MercuryRequestCredit(_merchantId, GetOperatorId(request.UserId)).RefundSaleForEncryptedSwipeData(request));
        }

        public System.Threading.Tasks.Task<CreditCardPaymentResponse> AdjustChargeAsync(Payment pmt)
        {
            // Unlike capture, adjusting also needs the loaded ParentPayment object, not just its
            // id.
            if (pmt.ParentPaymentId == null || pmt.ParentPaymentId == Guid.Empty || pmt.ParentPayment == null)
                throw new NullReferenceException("AdjustCharge failed: pmt.ParentPayment is null");

            return ProcessRequestAsync(pmt, CreditCardTransactionType.AdjustCharge,
                new MercuryRequestCredit(_merchantId, GetOperatorId(pmt.UserId)).Adjust(pmt));
        }

        public System.Threading.Tasks.Task<CreditCardPaymentResponse> VoidCaptureSaleAsync(Payment pmt)
        {
            return TryVoidSaleReversalFailToVoidSaleNoReversalAsync(pmt, CreditCardTransactionType.VoidCapture);
        }

        public System.Threading.Tasks.Task<CreditCardPaymentResponse> VoidSaleAsync(Payment pmt)
        {
            return TryVoidSaleReversalFailToVoidSaleNoReversalAsync(pmt, CreditCardTransactionType.VoidSale);
        }

        public System.Threading.Tasks.Task<CreditCardPaymentResponse> VoidAuthorizationAsync(Payment pmt)
        {
            return TryVoidSaleReversalFailToVoidSaleNoReversalAsync(pmt, CreditCardTransactionType.VoidAuth);
        }

        /// <summary>
        /// Void path shared by the three void operations and VoidRefundAsync. Unless the parent
        /// came through the POS web service, it first sends a reversal, then falls back to a plain
        /// VoidSale request with the same transaction type. Each attempt goes through
        /// ProcessRequestAsync, so a fallback prepares the payment response again and may trigger
        /// its own provider swap.
        /// </summary>
        private async System.Threading.Tasks.Task<CreditCardPaymentResponse> TryVoidSaleReversalFailToVoidSaleNoReversalAsync(Payment pmt, CreditCardTransactionType type)
        {
            if (pmt.ParentPayment == null) throw new NullReferenceException("VoidSaleReversal failed. pmt.ParentPayment cannot be null");

            if (pmt.ParentPayment.TransactionType != TransactionType.FromPOSWebService)
            {
                // Reverse sale
                string operatorId = GetOperatorId(pmt.UserId);
                // A parent still in the Authorized state gets an auth reversal; every other state
                // gets a sale reversal.
                Dictionary<string, object> request = pmt.ParentPayment.TransactionStatus == TransactionState.Authorized ?
                    new MercuryRequestCredit(_merchantId, operatorId).VoidAuthReversal(pmt) :
                    new MercuryRequestCredit(_merchantId, operatorId).VoidSaleReversal(pmt);

                var response = await ProcessRequestAsync(pmt, type, request);

                // The reversal counts only when it is approved with StatusMsg exactly "REVERSED"
                // or "APPROVED STANDIN". An approval with any other message, or a decline, falls
                // through to the plain void.
                if (response.PaymentInfo.PaymentStatus == AuthorizationStatus.Approved)
                {
                    if (response.StatusMsg == "REVERSED" || response.StatusMsg == "APPROVED STANDIN")
                        return response;
                }
            }

            return await VoidSaleWithOutReversalAsync(pmt, type);
        }

        private System.Threading.Tasks.Task<CreditCardPaymentResponse> VoidSaleWithOutReversalAsync(
            Payment pmt, CreditCardTransactionType type, bool skipPaymentNetworkValidation = false)
        {
            return ProcessRequestAsync(pmt, type,
                new MercuryRequestCredit(_merchantId, GetOperatorId(pmt.UserId)).VoidSale(pmt));
        }

        /// <summary>
        /// Answers from the stored parent record without calling the service. Only a parent that is
        /// Captured, of type Swipe and Approved reports Captured and Succeeded; anything else stays
        /// Unknown and not succeeded.
        /// </summary>
        public CreditCardStatusResponse QuerySaleStatus(Payment pmt)
        {
            if (pmt.ParentPayment == null)
                throw new NullReferenceException("CreditCardStatusResponse failed, ParentPayment was null. Verify you are setting pmt.ParentPayment");

            var response = new CreditCardStatusResponse
            {
                PaymentState = CreditCardStatusResponse.TransactionState.Unknown,
                Succeeded = false
            };

            if (pmt.ParentPayment.TransactionStatus == TransactionState.Captured &&
                pmt.ParentPayment.TransactionType == TransactionType.Swipe &&
                pmt.ParentPayment.PaymentStatus == AuthorizationStatus.Approved)
            {
                response.PaymentState = CreditCardStatusResponse.TransactionState.Captured;
                response.Succeeded = true;
            }

            return response;
        }

        /// <summary>
        /// Local check like QuerySaleStatus, but for a pre-authorization: the parent must be
        /// Authorized, of type Auth and Approved. This reply also carries the payment number.
        /// </summary>
        public CreditCardStatusResponse QueryPreAuthStatus(Payment pmt)
        {
            if (pmt.ParentPayment == null)
                throw new NullReferenceException("QueryPreAuthStatus failed, ParentPayment was null. Verify you are setting pmt.ParentPayment");

            var response = new CreditCardStatusResponse
            {
                PaymentNumber = pmt.PaymentNumber,
                PaymentState = CreditCardStatusResponse.TransactionState.Unknown,
                Succeeded = false
            };

            if (pmt.ParentPayment.TransactionStatus == TransactionState.Authorized && 
                pmt.ParentPayment.TransactionType == TransactionType.Auth &&
                pmt.ParentPayment.PaymentStatus == AuthorizationStatus.Approved)
            {
                response.PaymentState = CreditCardStatusResponse.TransactionState.PreAuthorized;
                response.Succeeded = true;
            }

            return response;
        }

        public CreditCardPaymentResponse QueryPaymentStatus(Payment pmt, CreditCardTransactionType type)
        {
            // string.Concat renders the payment number as text; when that text is empty, no query
            // is sent and null is returned.
            if (string.Concat(pmt.PaymentNumber) != "")
            {
                // Queries the current primary URL only, with no failover. A reply with at most one
                // entry is treated as no result, so callers must handle a null return.
                Dictionary<string, string> parsedResponseData = MercuryProcessor.QueryCreditTransactionViaWebService(_merchantId, _password,
                    string.Concat(pmt.PaymentNumber), _webServiceUrl);

                if (parsedResponseData.Count > 1)
                {
                    return MercuryInterpreter.ParseRequestResponse(pmt, type, parsedResponseData, true);
                }
            }

            return null;
        }

        public bool PaymentNetworkAvailable
        {
            // Probes the current primary and, if it is down, swaps and probes the other. The swap
            // is kept even when both are down, so a false result leaves the URLs exchanged. With
            // the primary down and the secondary up, it returns true and later requests go to the
            // former secondary.
            get
            {
                if (ProviderOnline)
                    return true;

                SwapProviders();

                if (ProviderOnline)
                    return true;

                return false;
            }
        }

        public System.Threading.Tasks.Task<CreditCardPaymentResponse> VoidRefundAsync(Payment request)
        {
            // Refund voids take the VoidSale type and the reversal-first path.
            return VoidSaleAsync(request);
        }

        private bool ProviderOnline
        {
            get
            {
                // Reachability is judged by WebUtility.IsServiceAvailable against the current
                // primary only, with CreditCardConfiguration.SendTimeout passed as the limit.
                if (WebUtility.IsServiceAvailable(_webServiceUrl, CreditCardConfiguration.SendTimeout))
                    return true;
                else
                    return false;
            }
        }

        /// <summary>
        /// Gets the External Code and Full Name of the User.
        /// </summary>
        /// <param name="userId"></param>
        /// <returns>i.e "8 John Q"</returns>
        private string GetOperatorId(Guid? userId)
        {
            // Builds the operator text sent with each request. It returns "UNKNOWN" for a null or
            // empty id or a user not found in the cached user list, and "0" if the cache lookup
            // throws, so a lookup failure does not stop the transaction.
            try
            {
                if (userId == null || userId == Guid.Empty)
                    return "UNKNOWN";

                User user = CacheManager.Instance.Users.FirstOrDefault(o => o.UserId == userId);
                if (user != null) return user.ExternalCode + " " + user.FullName;

                return "UNKNOWN";
            }
            catch (Exception e)
            {
                Log.Error(e);
                return "0";
            }
        }

        #region private

        private async System.Threading.Tasks.Task<CreditCardPaymentResponse> ProcessRequestAsync(Payment pmt, CreditCardTransactionType type, Dictionary<string, object> request)
        {
            // Shared.PreparePaymentResponse is called with the type and payment before anything is
            // sent; the synchronous ProcessRequest does not make this call.
            Shared.PreparePaymentResponse(type, pmt);

            var responseDictionary =  await ProcessTransactionAsync(request, _webServiceUrl);

            // A null reply (an unexpected exception) or the 001007 return code causes one
            // failover: the URLs are swapped and the same request is resent to the new primary.
            // For example, if the primary throws CommunicationException, the synthetic
            // {DSIXReturnCode: 001007} triggers the swap. There is no third attempt, and the
            // second reply goes to the parser whatever it is.
            if (responseDictionary == null || IsTimeout(responseDictionary))
            {
                SwapProviders();
                responseDictionary = await ProcessTransactionAsync(request, _webServiceUrl);
            }

            return MercuryInterpreter.ParseRequestResponse(pmt, type, responseDictionary);
        }

        private CreditCardPaymentResponse ProcessRequest(Payment pmt, CreditCardTransactionType type, Dictionary<string, object> request)
        {
            // Blocking twin of ProcessRequestAsync, with the same single failover.
            Dictionary<string, string> responseDictionary = ProcessTransaction(request, _webServiceUrl);

            if (responseDictionary == null || IsTimeout(responseDictionary))
            {
                SwapProviders();
                responseDictionary = ProcessTransaction(request, _webServiceUrl);
            }

            return MercuryInterpreter.ParseRequestResponse(pmt, type, responseDictionary);
        }

        private bool SwapProviders()
        {
            // Exchanges primary and secondary in place and always returns true; the new order
            // stays for all later calls on this instance.
            string url = _webServiceUrl;
            _webServiceUrl = _webServiceUrl2;
            _webServiceUrl2 = url;
            Log.DebugFormat("Using {0} as the primary provider",_webServiceUrl);
            return true;
        }

        private bool IsTimeout(Dictionary<string, string> responseDictionary)
        {
            // True only for a DSIXReturnCode entry equal to "001007". That is the same code the
            // transaction helpers synthesize on CommunicationException, so transport faults and
            // that service reply share one failover path.
            return (responseDictionary.ContainsKey("DSIXReturnCode") && responseDictionary["DSIXReturnCode"] == "001007");
        }

        private async System.Threading.Tasks.Task<Dictionary<string, string>> ProcessTransactionAsync(Dictionary<string, object> request, string webServiceUrl)
        {
            try
            {
                return await MercuryProcessor.ProcessCreditTransactionViaWebServiceAsync(request, _password, webServiceUrl);
            }
            catch (CommunicationException)
            {
                // Turns a WCF CommunicationException into a reply that IsTimeout recognizes, so it
                // causes a provider swap. Other exceptions are logged and return null, which also
                // causes the swap.
                return new Dictionary<string, string>() { { "DSIXReturnCode", "001007" } };
            }
            catch (Exception e)
            {
                Log.Error(e);
                return null;
            }
        }

        private Dictionary<string, string> ProcessTransaction(Dictionary<string, object> request, string webServiceUrl)
        {
            try
            {
                return MercuryProcessor.ProcessCreditTransactionViaWebService(request, _password, webServiceUrl);
            }
            catch (CommunicationException)
            {
                // Same exception mapping as ProcessTransactionAsync.
                return new Dictionary<string, string>() { { "DSIXReturnCode", "001007" } };
            }
            catch (Exception e)
            {
                Log.Error(e);
                return null;
            }
        }

        #endregion private

        #endregion ICreditCardWebServices

        /// <summary>
        /// Card vault and card-on-file operations are not offered by this adapter and always throw
        /// NotSupportedException.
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
