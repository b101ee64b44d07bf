/*
 * Adapts the generic credit card interface to the Magensa MPPG web service. Each operation reads
 * the first word of the processor name as a MagensaProcessors value and picks one of four request
 * families: EMV, card swipe, token, or reference id. The matching builder (EMVSREDRequest,
 * CardSwipeRequest, TokenRequest, ReferenceIdRequest) creates the request with the shared
 * authentication and an operator id. A transport wrapper sends it through MagensaProcessor,
 * logging any exception and returning null in its place, and MagensaInterpreter turns the reply
 * into a CreditCardPaymentResponse. Voids try a reversal first and fall back to a plain void, and
 * two paths wait on an inner task's Result before sending a second request.
 */
using System;
using Renrotec.DAL.DTO.Payments;
using Renrotec.PaymentManagement.Objects;
using Renrotec.PaymentProcessor.MPPGv3WebServices;
using log4net;
using System.Threading.Tasks;
using System.Linq;
using Renrotec.CacheManagement;
using Renrotec.Common.Utils;
using Renrotec.PaymentManagement.Enum;
using Renrotec.PaymentProcessor.Adapter.Magensa.Credit;

namespace Renrotec.PaymentProcessor.Adapter.Magensa
{
    /// <summary>
    /// All state is fixed in the constructor and only read afterwards. Each call builds fresh
    /// request objects, so instances keep nothing between transactions.
    /// </summary>
    public class MagensaWebServices : ICreditCardWebServices
    {
        /// <summary>
        /// Passed both to every request builder and to each MagensaProcessor call, so the same
        /// credentials sign the request body and the transport call.
        /// </summary>
        private readonly RequestAuthentication _authentication;
        /// <summary>
        /// Endpoint for every transaction and for the reachability check behind
        /// PaymentNetworkAvailable.
        /// </summary>
        private readonly string _webServiceUrl;
        /// <summary>
        /// Space-separated name. Its first word is parsed as a MagensaProcessors value to choose
        /// the routing, and the whole string is passed to the request builders and the interpreter.
        /// The constructor may replace its last word.
        /// </summary>
        private readonly string _processorName;

        /// <summary>
        /// Static, so every instance writes to the one logger named "Magensa".
        /// </summary>
        private static readonly ILog Log = LogManager.GetLogger("Magensa");
        /// <summary>
        /// Takes the processor name, credentials and endpoint. When MPPGEnvironment is set, the
        /// last word of the name is overwritten before any request uses it.
        /// </summary>
        public MagensaWebServices(string processorName, RequestAuthentication authentication, string webServiceUrl)
        {
            _processorName = processorName;
            _authentication = authentication;
            _webServiceUrl = webServiceUrl;

            // A null or whitespace-only setting leaves the processor name exactly as given.
            if ((ApplicationSettings.MPPGEnvironment ?? "").Trim() != "")
            {
                var ProcessorArray = _processorName.Split(' ');
                // The loop starts at the last index and stops at Length, so its body runs exactly
                // once and only the final word changes. For example, "Chase Test" with the setting
                // " Prod " becomes "Chase Prod".
                for (var i = ProcessorArray.Length - 1; i < ProcessorArray.Length; i++)
                {
                    ProcessorArray[i] = (ApplicationSettings.MPPGEnvironment ?? "").Trim();
                }
                _processorName = string.Join(" ", ProcessorArray);
            }
        }

        /// <summary>
        /// Builds a declined PreAuth response locally without calling the service, so a
        /// non-positive amount never reaches the network. It is marked async but never awaits, so
        /// the returned task is already complete.
        /// </summary>
        private static async Task<CreditCardPaymentResponse> AuthorizeError(Payment pmt)
        {
            var response = Shared.PreparePaymentResponse(CreditCardTransactionType.PreAuth, pmt);
            Log.WarnFormat("Transaction amount must be greater than zero.");
            // Marks the transaction as Error and Declined. The "N/A" codes keep the reference,
            // approval and status fields non-empty for whatever reads the result.
            response.PaymentInfo.TransactionStatus = Renrotec.DAL.DTO.Payments.TransactionState.Error;
            response.PaymentInfo.PaymentStatus = Renrotec.DAL.DTO.Payments.AuthorizationStatus.Declined;
            response.ReferenceCode = "N/A";
            response.ApprovalCode = "N/A";
            response.StatusCode = "N/A";
            response.StatusMsg = "Transaction amount must be greater than zero.";
            response.Message = "Transaction amount must be greater than zero.";
            response.Succeeded = false;
            Logging.LogPaymentResult(response);
            return response;
        }

        /// <summary>
        /// Pre-authorizes a charge. The request array is built while the arguments are evaluated,
        /// before any network call starts.
        /// </summary>
        public Task<CreditCardPaymentResponse> AuthorizeAsync(Payment pmt)
        {
            // Zero and negative amounts both get the declined error response instead of an
            // exception. SaleAsync has no such check.
            if (pmt.Amount <= 0) return AuthorizeError(pmt);
            // Matching ignores case: any entry method other than "CARDSWIPE", such as "cardswipe"
            // versus "EMV", takes the EMV path.
            return pmt.CardDetails.EntryMethod.ToUpper() != "CARDSWIPE"
                ? ProcessEMVRequestAsync(pmt, CreditCardTransactionType.PreAuth, new EMVSREDRequest(_authentication, GetOperatorId(pmt.UserId)).PreAuthForEMVData(_processorName, pmt))
                : ProcessCardSwipeRequestAsync(pmt, CreditCardTransactionType.PreAuth, new CardSwipeRequest(_authentication, GetOperatorId(pmt.UserId)).PreAuthForEncryptedSwipeData(_processorName, pmt));
        }

        /// <summary>
        /// Captures a prior pre-authorization identified by the parent payment. The request family
        /// and builder method depend on the processor.
        /// </summary>
        public Task<PaymentManagement.Objects.CreditCardPaymentResponse> CaptureAsync(Payment pmt)
        {
            // Both the parent id and the loaded parent are required, along with its RecordNo.
            // Missing data is reported as NullReferenceException, not ArgumentException.
            if (pmt.ParentPaymentId == Guid.Empty || pmt.ParentPayment == null)
                throw new NullReferenceException("Capture failed, pmt.ParentPayment cannot be null.");
            if (pmt.ParentPayment.RecordNo == null) throw new NullReferenceException("Capture failed, pmt.ParentPayment recNo cannot be null.");

            // Enum.Parse is case-sensitive and throws ArgumentException when the first word is not
            // a MagensaProcessors member name.
            var name = (MagensaProcessors)Enum.Parse(typeof(MagensaProcessors), _processorName.Split(' ').FirstOrDefault());
            switch (name)
            {
                // Chase and any processor without its own case use the token request built from
                // the parent's record.
                case MagensaProcessors.Chase:
                    return ProcessTokenRequestAsync(pmt, CreditCardTransactionType.Capture, new TokenRequest(_authentication, GetOperatorId(pmt.UserId)).AuthCapture(_processorName, pmt));
                case MagensaProcessors.VantivExpress:
                case MagensaProcessors.TSYS:
                    // VantivExpress and TSYS refuse to capture a payment whose status is Adjusted,
                    // and throw before anything is sent.
                    if (pmt.TransactionStatus == Renrotec.DAL.DTO.Payments.TransactionState.Adjusted)
                        throw new Exception("Adjustment for a captured credit card transaction is not available for your processor.");
                    return ProcessReferenceIdRequestAsync(pmt, CreditCardTransactionType.Capture, new ReferenceIdRequest(_authentication, GetOperatorId(pmt.UserId)).AuthCapture(_processorName, pmt));
                // For Heartland, an Adjusted payment is captured through the adjust request
                // instead of the plain capture request.
                case MagensaProcessors.Heartland:
                    return pmt.TransactionStatus == Renrotec.DAL.DTO.Payments.TransactionState.Adjusted
                                        ? ProcessReferenceIdRequestAsync(pmt, CreditCardTransactionType.Capture, new ReferenceIdRequest(_authentication, GetOperatorId(pmt.UserId)).AdjustHeartland(_processorName, pmt))
                                        : ProcessReferenceIdRequestAsync(pmt, CreditCardTransactionType.Capture, new ReferenceIdRequest(_authentication, GetOperatorId(pmt.UserId)).AuthCapture(_processorName, pmt));
                default:
                    return ProcessTokenRequestAsync(pmt, CreditCardTransactionType.Capture, new TokenRequest(_authentication, GetOperatorId(pmt.UserId)).AuthCapture(_processorName, pmt));
            }
        }

        /// <summary>
        /// Sends a sale straight away. The request family comes only from the entry method, as in
        /// AuthorizeAsync, with no processor switch.
        /// </summary>
        public Task<CreditCardPaymentResponse> SaleAsync(Payment pmt)
        {
            return pmt.CardDetails.EntryMethod.ToUpper() != "CARDSWIPE"
                ? ProcessEMVRequestAsync(pmt, CreditCardTransactionType.Sale, new EMVSREDRequest(_authentication, GetOperatorId(pmt.UserId)).SaleForEMVData(_processorName, pmt))
                : ProcessCardSwipeRequestAsync(pmt, CreditCardTransactionType.Sale, new CardSwipeRequest(_authentication, GetOperatorId(pmt.UserId)).SaleForEncryptedSwipeData(_processorName, pmt));
        }

        /// <summary>
        /// Refunds against a parent payment. A refund with no parent is rejected, so stand-alone
        /// credits are not possible here.
        /// </summary>
        public Task<CreditCardPaymentResponse> RefundAsync(Payment pmt)
        {
            if (pmt.ParentPayment == null)
                throw new Exception("General refund is not available for your processor.");

            // As in CaptureAsync, an unrecognised first word in the processor name throws before
            // any request is built.
            var name = (MagensaProcessors)Enum.Parse(typeof(MagensaProcessors), _processorName.Split(' ').FirstOrDefault());
            switch (name)
            {
                case MagensaProcessors.Chase:
                    // When the parent has a RecordNo, the refund goes by that stored record.
                    // Without one, the card data in the payment is sent again through EMV or
                    // swipe.
                    if (pmt.ParentPayment.RecordNo != null)
                        return ProcessTokenRequestAsync(pmt, CreditCardTransactionType.Refund, new TokenRequest(_authentication, GetOperatorId(pmt.UserId)).RefundSaleForTokenData(_processorName, pmt));
                    return pmt.CardDetails.EntryMethod.ToUpper() != "CARDSWIPE"
                                       ? ProcessEMVRequestAsync(pmt, CreditCardTransactionType.Refund, new EMVSREDRequest(_authentication, GetOperatorId(pmt.UserId)).RefundSaleForEMVData(_processorName, pmt))
                                       : ProcessCardSwipeRequestAsync(pmt, CreditCardTransactionType.Refund, new CardSwipeRequest(_authentication, GetOperatorId(pmt.UserId)).RefundSaleForEncryptedSwipeData(_processorName, pmt));
                // VantivExpress, TSYS and Heartland follow the same two-step choice but use
                // reference id requests instead of token requests.
                case MagensaProcessors.VantivExpress:
                case MagensaProcessors.TSYS:
                case MagensaProcessors.Heartland:
                    if (pmt.ParentPayment.RecordNo != null)
                        return ProcessReferenceIdRequestAsync(pmt, CreditCardTransactionType.Refund, new ReferenceIdRequest(_authentication, GetOperatorId(pmt.UserId)).RefundSaleForReferenceIdData(_processorName, pmt));
                    return pmt.CardDetails.EntryMethod.ToUpper() != "CARDSWIPE"
                                       ? ProcessEMVRequestAsync(pmt, CreditCardTransactionType.Refund, new EMVSREDRequest(_authentication, GetOperatorId(pmt.UserId)).RefundSaleForEMVData(_processorName, pmt))
                                       : ProcessCardSwipeRequestAsync(pmt, CreditCardTransactionType.Refund, new CardSwipeRequest(_authentication, GetOperatorId(pmt.UserId)).RefundSaleForEncryptedSwipeData(_processorName, pmt));
                // Identical to the Chase branch, so unlisted processors refund through tokens.
                default:
                    if (pmt.ParentPayment.RecordNo != null)
                        return ProcessTokenRequestAsync(pmt, CreditCardTransactionType.Refund, new TokenRequest(_authentication, GetOperatorId(pmt.UserId)).RefundSaleForTokenData(_processorName, pmt));
                    return pmt.CardDetails.EntryMethod.ToUpper() != "CARDSWIPE"
                                       ? ProcessEMVRequestAsync(pmt, CreditCardTransactionType.Refund, new EMVSREDRequest(_authentication, GetOperatorId(pmt.UserId)).RefundSaleForEMVData(_processorName, pmt))
                                       : ProcessCardSwipeRequestAsync(pmt, CreditCardTransactionType.Refund, new CardSwipeRequest(_authentication, GetOperatorId(pmt.UserId)).RefundSaleForEncryptedSwipeData(_processorName, pmt));
            }
        }

        /// <summary>
        /// Changes the amount of a captured charge, for example to add a tip. Each processor
        /// handles it differently: VantivExpress refuses, TSYS allows only zero amounts, Heartland
        /// uses one adjust request, and Chase and the rest reverse and then adjust.
        /// </summary>
        public Task<CreditCardPaymentResponse> AdjustChargeAsync(Payment pmt)
        {
            if (pmt.ParentPaymentId == Guid.Empty || pmt.ParentPayment == null)
                throw new NullReferenceException("Adjust failed, pmt.ParentPayment cannot be null.");
            if (pmt.ParentPayment.RecordNo == null) throw new NullReferenceException("Adjust failed, pmt.ParentPayment recNo cannot be null.");

            var name = (MagensaProcessors)Enum.Parse(typeof(MagensaProcessors), _processorName.Split(' ').FirstOrDefault());
            switch (name)
            {
                case MagensaProcessors.VantivExpress:
                    throw new Exception("Adjustment for a captured credit card transaction is not available for your processor.");
                // TSYS rejects any non-zero amount. Only Amount == 0 reaches the TSYS adjust
                // request.
                case MagensaProcessors.TSYS:
                    if (pmt.Amount != 0)
                        throw new Exception("Adjustment for a captured credit card transaction is not available for your processor.");
                    return ProcessReferenceIdRequestAsync(pmt, CreditCardTransactionType.Tip, new ReferenceIdRequest(_authentication, GetOperatorId(pmt.UserId)).AdjustTSYS(_processorName, pmt));
                case MagensaProcessors.Heartland:
                    return ProcessReferenceIdRequestAsync(pmt, CreditCardTransactionType.Tip, new ReferenceIdRequest(_authentication, GetOperatorId(pmt.UserId)).AdjustHeartland(_processorName, pmt));
                case MagensaProcessors.Chase:
                default:
                    // A payment marked Reverse is sent as a token refund instead of a
                    // reversal-plus-adjust pair.
                    if (pmt.TransactionType == Renrotec.DAL.DTO.Payments.TransactionType.Reverse)
                        return ProcessTokenRequestAsync(pmt, CreditCardTransactionType.Refund, new TokenRequest(_authentication, GetOperatorId(pmt.UserId)).RefundSaleForTokenData(_processorName, pmt));
                    // Reading Result blocks the calling thread until the reversal reply is parsed.
                    // The adjust is sent only after the reversal succeeded, so a failed reversal
                    // never leaves a second charge open.
                    var reversalResponse = ProcessTokenRequestAsync(pmt, CreditCardTransactionType.VoidSale, new TokenRequest(_authentication, GetOperatorId(pmt.UserId)).VoidSaleReversal(_processorName, pmt));
                    if (reversalResponse.Result?.Succeeded == true)
                        return ProcessTokenRequestAsync(pmt, CreditCardTransactionType.Tip, new TokenRequest(_authentication, GetOperatorId(pmt.UserId)).Adjust(_processorName, pmt));
                    // A failed or null reversal result surfaces as an exception carrying the
                    // gateway status message. When the result is null, the message part is empty.
                    throw new NullReferenceException($"Adjust failed, error >> {reversalResponse.Result?.StatusMsg}");
            }
        }

        /// <summary>
        /// Voids a captured sale by the same reversal-then-void route as VoidSaleAsync's default
        /// path, tagged VoidCaptureSale.
        /// </summary>
        public Task<CreditCardPaymentResponse> VoidCaptureSaleAsync(Payment pmt)
        {
            return TryVoidSaleReversalFailToVoidSaleNoReversalAsync(pmt, CreditCardTransactionType.VoidCaptureSale);
        }

        /// <summary>
        /// Voids a sale. VantivExpress and Heartland need extra steps when the parent is still only
        /// pre-authorized.
        /// </summary>
        public Task<CreditCardPaymentResponse> VoidSaleAsync(Payment pmt)
        {
            var name = (MagensaProcessors)Enum.Parse(typeof(MagensaProcessors), _processorName.Split(' ').FirstOrDefault());
            // The else-if below belongs to the inner if. So Reverse payments go to RefundAsync
            // only for VantivExpress or Heartland when the parent is not PreAuthorized; every
            // other case falls through to the last line.
            if (name == MagensaProcessors.VantivExpress || name == MagensaProcessors.Heartland)
                if (pmt.ParentPayment.TransactionStatus == Renrotec.DAL.DTO.Payments.TransactionState.PreAuthorized)
                {
                    // Keeps the original amounts so they can be restored after the capture, which
                    // is sent with positive values. For example, Amount -25 and TipAmount -5 are
                    // captured as 25 and 5, then set back to -25 and -5 for the void.
                    var backupTip = pmt.Copy();
                    pmt.Amount = Math.Abs(pmt.Amount);
                    pmt.TipAmount = Math.Abs(pmt.TipAmount);
                    // The open pre-authorization is captured first, and the code blocks on Result
                    // so the void can use the capture's reference.
                    var voidPreAuthTask = CaptureAsync(pmt);
                    if (voidPreAuthTask.Result?.Succeeded == true)
                    {
                        pmt.Amount = backupTip.Amount;
                        pmt.TipAmount = backupTip.TipAmount;
                        // Sets the parent's ReferenceCode to the capture's reference so the
                        // following void targets the captured transaction and not the original
                        // pre-authorization.
                        pmt.ParentPayment.ReferenceCode = voidPreAuthTask.Result.ReferenceCode;
                        return TryVoidSaleReversalFailToVoidSaleNoReversalAsync(pmt, CreditCardTransactionType.VoidSale);
                    }
                    else
                        throw new NullReferenceException($"Void failed, error >> {voidPreAuthTask.Result?.StatusMsg}");
                }
                else if (pmt.TransactionType == Renrotec.DAL.DTO.Payments.TransactionType.Reverse)
                    return RefundAsync(pmt);

            // Used for Chase, TSYS, unlisted processors, and VantivExpress or Heartland when the
            // parent is neither PreAuthorized nor a Reverse payment.
            return TryVoidSaleReversalFailToVoidSaleNoReversalAsync(pmt, CreditCardTransactionType.VoidSale);
        }

        /// <summary>
        /// Voids a pre-authorization by the same reversal-then-void route, tagged VoidPreAuth.
        /// </summary>
        public Task<CreditCardPaymentResponse> VoidAuthorizationAsync(Payment pmt)
        {
            return TryVoidSaleReversalFailToVoidSaleNoReversalAsync(pmt, CreditCardTransactionType.VoidPreAuth);
        }

        /// <summary>
        /// Tries a reversal request first and accepts it only when the reply is Approved with a
        /// recognised status message. Otherwise it sends a plain void. The parent payment is
        /// required in all cases.
        /// </summary>
        private async Task<CreditCardPaymentResponse> TryVoidSaleReversalFailToVoidSaleNoReversalAsync(Payment pmt, CreditCardTransactionType type)
        {
            if (pmt.ParentPaymentId == Guid.Empty || pmt.ParentPayment == null)
                throw new NullReferenceException("Void sale reversal failed, pmt.ParentPayment cannot be null.");

            // Payments marked Reverse skip the reversal attempt and go straight to the plain void.
            if (pmt.TransactionType == Renrotec.DAL.DTO.Payments.TransactionType.Reverse)
                return await VoidSaleWithOutReversalAsync(pmt, type);

            var name = (MagensaProcessors)Enum.Parse(typeof(MagensaProcessors), _processorName.Split(' ').FirstOrDefault());
            switch (name)
            {
                case MagensaProcessors.Chase:
                default:
                    // Token-based reversals need the parent's stored record, and there is no
                    // fallback when it is missing.
                    if (pmt.ParentPayment.RecordNo == null)
                        throw new NullReferenceException("Void sale reversal failed, pmt.ParentPayment recNo (TOKEN) cannot be null.");

                    ProcessTokenRequest[] voidSaleReversalTransaction;
                    // Picks the reversal kind from the parent's history. An adjusted parent whose
                    // own parent was a PreAuth is refunded. A parent still PreAuthorized gets an
                    // authorization reversal. Anything else gets a sale reversal.
                    if (pmt.ParentPayment.TransactionStatus == Renrotec.DAL.DTO.Payments.TransactionState.Adjusted && pmt.ParentPayment.ParentPayment?.TransactionType == Renrotec.DAL.DTO.Payments.TransactionType.PreAuth)
                        voidSaleReversalTransaction = new TokenRequest(_authentication, GetOperatorId(pmt.UserId)).RefundSaleForTokenData(_processorName, pmt);
                    else if (pmt.ParentPayment.TransactionStatus == Renrotec.DAL.DTO.Payments.TransactionState.PreAuthorized)
                        voidSaleReversalTransaction = new TokenRequest(_authentication, GetOperatorId(pmt.UserId)).VoidAuthReversal(_processorName, pmt);
                    else
                        voidSaleReversalTransaction = new TokenRequest(_authentication, GetOperatorId(pmt.UserId)).VoidSaleReversal(_processorName, pmt);

                    var voidSaleReversalReponse = await ProcessTokenRequestAsync(pmt, type, voidSaleReversalTransaction);
                    // The status message is compared in upper case. For example, "Approved" or
                    // "success" counts as done, while any other text with an Approved status still
                    // falls through to the plain void.
                    if (voidSaleReversalReponse.PaymentInfo.PaymentStatus == Renrotec.DAL.DTO.Payments.AuthorizationStatus.Approved
                        && (voidSaleReversalReponse.StatusMsg.ToUpper() == "REVERSED"
                        || voidSaleReversalReponse.StatusMsg.ToUpper() == "APPROVAL"
                        || voidSaleReversalReponse.StatusMsg.ToUpper() == "APPROVED"
                        || voidSaleReversalReponse.StatusMsg.ToUpper() == "SUCCESS")) return voidSaleReversalReponse;
                    // Leaving the switch here, instead of returning, is what triggers the
                    // plain-void fallback below.
                    break;
                case MagensaProcessors.VantivExpress:
                case MagensaProcessors.TSYS:
                case MagensaProcessors.Heartland:

                    // Reference id processors choose only between authorization and sale reversal
                    // and do not check RecordNo first.
                    ProcessReferenceIDRequest[] voidReverseRequest;
                    if (pmt.ParentPayment.TransactionStatus == Renrotec.DAL.DTO.Payments.TransactionState.PreAuthorized)
                        voidReverseRequest = new ReferenceIdRequest(_authentication, GetOperatorId(pmt.UserId)).VoidAuthReversal(_processorName, pmt);
                    else
                        voidReverseRequest = new ReferenceIdRequest(_authentication, GetOperatorId(pmt.UserId)).VoidSaleReversal(_processorName, pmt);

                    var voidReveserReponse = await ProcessReferenceIdRequestAsync(pmt, type, voidReverseRequest);
                    if (voidReveserReponse.PaymentInfo.PaymentStatus == Renrotec.DAL.DTO.Payments.AuthorizationStatus.Approved
                        && (voidReveserReponse.StatusMsg.ToUpper() == "REVERSED"
                        || voidReveserReponse.StatusMsg.ToUpper() == "APPROVAL"
                        || voidReveserReponse.StatusMsg.ToUpper() == "APPROVED"
                        || voidReveserReponse.StatusMsg.ToUpper() == "SUCCESS")) return voidReveserReponse;
                    break;
            }
            // Reached when the reversal reply was not accepted. The void is sent as a second,
            // separate request.
            return await VoidSaleWithOutReversalAsync(pmt, type, skipPaymentNetworkValidation: false);
        }

        /// <summary>
        /// Sends a plain void by token or reference id, depending on the processor. The reply is
        /// always interpreted as VoidSale, whatever type the caller passed.
        /// </summary>
        private Task<CreditCardPaymentResponse> VoidSaleWithOutReversalAsync(Payment pmt, CreditCardTransactionType type, bool skipPaymentNetworkValidation = false)
        {
            var name = (MagensaProcessors)Enum.Parse(typeof(MagensaProcessors), _processorName.Split(' ').FirstOrDefault());
            switch (name)
            {
                case MagensaProcessors.Chase:
                    return ProcessTokenRequestAsync(pmt, CreditCardTransactionType.VoidSale, new TokenRequest(_authentication, GetOperatorId(pmt.UserId)).VoidSale(_processorName, pmt));
                case MagensaProcessors.VantivExpress:
                case MagensaProcessors.TSYS:
                case MagensaProcessors.Heartland:
                    return ProcessReferenceIdRequestAsync(pmt, CreditCardTransactionType.VoidSale, new ReferenceIdRequest(_authentication, GetOperatorId(pmt.UserId)).VoidSale(_processorName, pmt));
                default:
                    return ProcessTokenRequestAsync(pmt, CreditCardTransactionType.VoidSale, new TokenRequest(_authentication, GetOperatorId(pmt.UserId)).VoidSale(_processorName, pmt));
            }
        }

        /// <summary>
        /// Card vault storage is not offered through this adapter. Callers get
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

        /// <summary>
        /// Answers from the stored parent payment without contacting the service. Only a parent
        /// that is Captured, of type Sale and Approved is reported as Captured.
        /// </summary>
        public CreditCardStatusResponse QuerySaleStatus(Payment pmt)
        {
            if (pmt.ParentPaymentId == Guid.Empty || pmt.ParentPayment == null)
                throw new NullReferenceException("Card status inquiry failed, pmt.ParentPayment cannot be null.");
            if (pmt.ParentPayment.RecordNo == null)
                throw new NullReferenceException("Card status inquiry failed, pmt.ParentPayment recNo cannot be null.");

            // Defaults to Unknown and not succeeded, which is returned whenever any of the three
            // parent conditions fails.
            var queryStatusResponse = new CreditCardStatusResponse { PaymentState = CreditCardStatusResponse.TransactionState.Unknown, Succeeded = false };
            if (pmt.ParentPayment.TransactionStatus == Renrotec.DAL.DTO.Payments.TransactionState.Captured &&
                pmt.ParentPayment.TransactionType == Renrotec.DAL.DTO.Payments.TransactionType.Sale &&
                pmt.ParentPayment.PaymentStatus == Renrotec.DAL.DTO.Payments.AuthorizationStatus.Approved)
            {
                queryStatusResponse.PaymentState = CreditCardStatusResponse.TransactionState.Captured;
                queryStatusResponse.Succeeded = true;
            }
            return queryStatusResponse;
        }

        /// <summary>
        /// Works like QuerySaleStatus, but it requires a PreAuthorized, PreAuth, Approved parent
        /// and copies the payment number into the result.
        /// </summary>
        public CreditCardStatusResponse QueryPreAuthStatus(Payment pmt)
        {
            if (pmt.ParentPaymentId == Guid.Empty || pmt.ParentPayment == null)
                throw new NullReferenceException("Card inquiry failed, pmt.ParentPayment cannot be null.");
            if (pmt.ParentPayment.RecordNo == null)
                throw new NullReferenceException("Card status inquiry failed, pmt.ParentPayment recNo cannot be null.");

            var queryStatusResponse = new CreditCardStatusResponse { PaymentNumber = pmt.PaymentNumber, PaymentState = CreditCardStatusResponse.TransactionState.Unknown, Succeeded = false };
            if (pmt.ParentPayment.TransactionStatus == Renrotec.DAL.DTO.Payments.TransactionState.PreAuthorized &&
                pmt.ParentPayment.TransactionType == Renrotec.DAL.DTO.Payments.TransactionType.PreAuth &&
                pmt.ParentPayment.PaymentStatus == Renrotec.DAL.DTO.Payments.AuthorizationStatus.Approved)
            {
                queryStatusResponse.PaymentState = CreditCardStatusResponse.TransactionState.PreAuthorized;
                queryStatusResponse.Succeeded = true;
            }
            return queryStatusResponse;
        }

        public CreditCardPaymentResponse QueryPaymentStatus(Payment pmt, CreditCardTransactionType type)
        {
            return null;
        }

        /// <summary>
        /// Checked on every read with no caching, so each access may make a network probe bounded
        /// by the configured send timeout.
        /// </summary>
        public Boolean PaymentNetworkAvailable
        {
            get
            {
                if (ProviderOnline) return true;
                return false;
            }
        }

        /// <summary>
        /// Voids a refund by the same routing as a sale void, including the VantivExpress and
        /// Heartland special cases.
        /// </summary>
        public Task<CreditCardPaymentResponse> VoidRefundAsync(Payment request)
        {
            return VoidSaleAsync(request);
        }

        private Boolean ProviderOnline
        {
            get
            {
                // Availability means only that the configured URL answered within
                // CreditCardConfiguration.SendTimeout. Credentials and processor are not tested.
                if (!WebUtility.IsServiceAvailable(_webServiceUrl, CreditCardConfiguration.SendTimeout))
                    return false;
                return true;
            }
        }

        /// <summary>
        /// Builds the operator label sent with each request from the user cache. It never throws:
        /// lookup errors are logged and turned into a fixed value.
        /// </summary>
        private string GetOperatorId(Guid? userId)
        {
            try
            {
                // A missing or empty user id gets "UNKNOWN" before the cache is touched.
                if (userId == null || userId == Guid.Empty) return "UNKNOWN";

                var user = CacheManager.Instance.Users.FirstOrDefault(o => o.UserId == userId);
                if (user != null)
                {
                    // The label is the user's external code and full name joined by one space.
                    return user.ExternalCode + " " +
                        user.FullName;
                }
                return "UNKNOWN";
            }
            catch (Exception ex)
            {
                Log.Error(ex);
                // A failing lookup returns "0", which differs from the "UNKNOWN" used when no user
                // is found.
                return "0";
            }
        }

        /// <summary>
        /// Charging a stored card is not offered through this adapter.
        /// </summary>
        public CreditCardPaymentResponse SaleFromCardOnFile(Payment request)
        {
            throw new NotSupportedException();
        }


        /// <summary>
        /// Sends a swipe request and passes the raw reply, which may be null after a transport
        /// error, to the interpreter along with the payment, type and processor name.
        /// </summary>
        private async Task<CreditCardPaymentResponse> ProcessCardSwipeRequestAsync(Payment pmt, CreditCardTransactionType type, ProcessCardSwipeRequest[] transaction)
        {
            var response = await ProcessCardSwipeTransactionAsync(transaction, _webServiceUrl);
            return MagensaInterpreter.ParseCardSwipeRequestResponse(pmt, type, response, _processorName);
        }

        /// <summary>
        /// Blocking counterpart of ProcessCardSwipeRequestAsync, with the same null-on-error
        /// behaviour.
        /// </summary>
        private CreditCardPaymentResponse ProcessCardSwipeRequest(Payment pmt, CreditCardTransactionType type, ProcessCardSwipeRequest[] transaction)
        {
            var response = ProcessCardSwipeTransaction(transaction, _webServiceUrl);
            return MagensaInterpreter.ParseCardSwipeRequestResponse(pmt, type, response, _processorName);
        }

        /// <summary>
        /// Wraps the MagensaProcessor call so transport exceptions are logged and never reach the
        /// caller. The other transaction helpers below follow the same pattern.
        /// </summary>
        private async Task<ProcessCardSwipeResponse[]> ProcessCardSwipeTransactionAsync(ProcessCardSwipeRequest[] transaction, string webServiceUrl)
        {
            ProcessCardSwipeResponse[] response;
            try
            {
                response = await MagensaProcessor.ProcessCardSwipeRequestAsync(_authentication, transaction, webServiceUrl);
                return response;
            }
            catch (Exception ex)
            {
                Log.Error(ex);
            }
            // Reached only after an exception. The interpreter then gets null in place of a
            // response array.
            return null;
        }

        private ProcessCardSwipeResponse[] ProcessCardSwipeTransaction(ProcessCardSwipeRequest[] transaction, string webServiceUrl)
        {
            ProcessCardSwipeResponse[] response;
            try
            {
                response = MagensaProcessor.ProcessCardSwipeRequest(_authentication, transaction, webServiceUrl);
                return response;
            }
            catch (Exception ex)
            {
                Log.Error(ex);
            }
            return null;
        }


        /// <summary>
        /// EMV counterpart of the swipe pair: send, then interpret, with a null reply after a
        /// transport error.
        /// </summary>
        private async Task<CreditCardPaymentResponse> ProcessEMVRequestAsync(Payment pmt, CreditCardTransactionType type, ProcessEMVSREDRequest[] transaction)
        {
            var response = await ProcessEMVTransactionAsync(transaction, _webServiceUrl);
            return MagensaInterpreter.ParseEMVRequestResponse(pmt, type, response, _processorName);
        }

        private CreditCardPaymentResponse ProcessEMVRequest(Payment pmt, CreditCardTransactionType type, ProcessEMVSREDRequest[] transaction)
        {
            var response = ProcessEMVTransaction(transaction, _webServiceUrl);
            return MagensaInterpreter.ParseEMVRequestResponse(pmt, type, response, _processorName);
        }

        /// <summary>
        /// Async EMV transport. Exceptions are logged and turned into a null result.
        /// </summary>
        private async Task<ProcessEMVSREDResponse[]> ProcessEMVTransactionAsync(ProcessEMVSREDRequest[] transaction, string webServiceUrl)
        {
            ProcessEMVSREDResponse[] response;
            try
            {
                response = await MagensaProcessor.ProcessEMVRequestAsync(_authentication, transaction, webServiceUrl);
                return response;
            }
            catch (Exception ex)
            {
                Log.Error(ex);
            }
            return null;
        }

        private ProcessEMVSREDResponse[] ProcessEMVTransaction(ProcessEMVSREDRequest[] transaction, string webServiceUrl)
        {
            ProcessEMVSREDResponse[] response;
            try
            {
                response = MagensaProcessor.ProcessEMVRequest(_authentication, transaction, webServiceUrl);
                return response;
            }
            catch (Exception ex)
            {
                Log.Error(ex);
            }
            return null;
        }


        /// <summary>
        /// Token counterpart: send, then hand the reply or null to ParseTokenRequestResponse.
        /// </summary>
        private async Task<CreditCardPaymentResponse> ProcessTokenRequestAsync(Payment pmt, CreditCardTransactionType type, ProcessTokenRequest[] transaction)
        {
            var response = await ProcessTokenTransactionAsync(transaction, _webServiceUrl);
            return MagensaInterpreter.ParseTokenRequestResponse(pmt, type, response, _processorName);
        }

        private CreditCardPaymentResponse ProcessTokenRequest(Payment pmt, CreditCardTransactionType type, ProcessTokenRequest[] transaction)
        {
            var response = ProcessTokenTransaction(transaction, _webServiceUrl);
            return MagensaInterpreter.ParseTokenRequestResponse(pmt, type, response, _processorName);
        }

        /// <summary>
        /// Async token transport. It is used by capture, refund, adjust and void for Chase and
        /// unlisted processors, and swallows exceptions into a null result.
        /// </summary>
        private async Task<ProcessTokenResponse[]> ProcessTokenTransactionAsync(ProcessTokenRequest[] transaction, string webServiceUrl)
        {
            ProcessTokenResponse[] response;
            try
            {
                response = await MagensaProcessor.ProcessTokenRequestAsync(_authentication, transaction, webServiceUrl);
                return response;
            }
            catch (Exception ex)
            {
                Log.Error(ex);
            }
            return null;
        }

        private ProcessTokenResponse[] ProcessTokenTransaction(ProcessTokenRequest[] transaction, string webServiceUrl)
        {
            ProcessTokenResponse[] response;
            try
            {
                response = MagensaProcessor.ProcessTokenRequest(_authentication, transaction, webServiceUrl);
                return response;
            }
            catch (Exception ex)
            {
                Log.Error(ex);
            }
            return null;
        }


        /// <summary>
        /// Reference id counterpart: send, then hand the reply or null to
        /// ParseReferenceIdRequestResponse.
        /// </summary>
        private async Task<CreditCardPaymentResponse> ProcessReferenceIdRequestAsync(Payment pmt, CreditCardTransactionType type, ProcessReferenceIDRequest[] transaction)
        {
            var response = await ProcessReferenceIdTransactionAsync(transaction, _webServiceUrl);
            return MagensaInterpreter.ParseReferenceIdRequestResponse(pmt, type, response, _processorName);
        }

        private CreditCardPaymentResponse ProcessReferenceIdRequest(Payment pmt, CreditCardTransactionType type, ProcessReferenceIDRequest[] transaction)
        {
            var response = ProcessReferenceIdTransaction(transaction, _webServiceUrl);
            return MagensaInterpreter.ParseReferenceIdRequestResponse(pmt, type, response, _processorName);
        }

        /// <summary>
        /// Async reference id transport for VantivExpress, TSYS and Heartland. Exceptions are
        /// logged and returned as null.
        /// </summary>
        private async Task<ProcessReferenceIDResponse[]> ProcessReferenceIdTransactionAsync(ProcessReferenceIDRequest[] transaction, string webServiceUrl)
        {
            ProcessReferenceIDResponse[] response;
            try
            {
                response = await MagensaProcessor.ProcessReferenceIdRequestAsync(_authentication, transaction, webServiceUrl);
                return response;
            }
            catch (Exception ex)
            {
                Log.Error(ex);
            }
            return null;
        }

        private ProcessReferenceIDResponse[] ProcessReferenceIdTransaction(ProcessReferenceIDRequest[] transaction, string webServiceUrl)
        {
            ProcessReferenceIDResponse[] response;
            try
            {
                response = MagensaProcessor.ProcessReferenceIdRequest(_authentication, transaction, webServiceUrl);
                return response;
            }
            catch (Exception ex)
            {
                Log.Error(ex);
            }
            return null;
        }
    }
}
