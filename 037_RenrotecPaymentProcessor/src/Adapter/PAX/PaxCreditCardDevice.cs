/*
 * Drives a PAX payment terminal over HTTP for card sales, authorizations, captures, refunds, voids
 * and tip adjustments. Each public operation makes a new PaxClient for the device's host and port,
 * builds a DoCreditRequest, sends it, starts a device reset and passes the raw response to
 * PAXInterpreter, which turns it into a payment response. Most operations go through
 * DoGetCreditRequest, which fills amounts and trace fields by transaction type and joins
 * gateway-specific settings, such as token and HREF values, into AdditionalInformation. The credit
 * gateway and EMV workflow are fixed at construction; they decide which settings are added and
 * whether tip adjustment is allowed. Every public operation blocks on async work, so callers wait
 * for the terminal to answer.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using Renrotec.Common.Session;
using Renrotec.CacheManagement;
using Renrotec.CacheManagement.CALSAVOJsonDAL;
using Renrotec.DAL.DTO.Configuration;
using Renrotec.DAL.DTO.Interface;
using Renrotec.DAL.DTO.Payments;
using Renrotec.PaymentManagement.Enum;
using Renrotec.PaymentManagement.Objects;
using Renrotec.PaymentProcessor.Adapter.Magensa;
using Renrotec.SessionManagement;
using log4net;
using AutoMapper;

namespace Renrotec.PaymentProcessor.Adapter.PAX
{
    public class PaxCreditCardDevice : ICreditCardDevice
    {
        #region Members

        /// <summary>
        /// Supplied by the constructor and shared by every PaxClient this class creates.
        /// </summary>
        private readonly HttpClient _httpClient;
        private static readonly ILog Log = LogManager.GetLogger("PAX");
        /// <summary>
        /// Process-wide cache singleton, used to look up the session's location and area when
        /// deciding whether area tipping is on.
        /// </summary>
        private static readonly CacheManager _cacheManager = CacheManager.Instance;
        /// <summary>
        /// Fixed at construction; decides Chase payment-number trimming, token requests, token info
        /// and HREF settings.
        /// </summary>
        private PaymentControllerFactory.CreditGateway _creditGateway;
        /// <summary>
        /// Passed as the timeout of the tip entry prompt in GetTipAsync.
        /// </summary>
        private const int MINIMUM_INPUT_ACCOUNT_TIMEOUT_MS = 300;
        /// <summary>
        /// Checked only by AdjustCharge, which refuses to adjust when this is AuthCapture.
        /// </summary>
        private EMVWorkflow _emvWorkflow;

        #endregion

        internal PaxCreditCardDevice(HttpClient httpClient, EMVWorkflow emvWorkflow, PaymentControllerFactory.CreditGateway creditGateway)
        {
            _httpClient = httpClient;
            _emvWorkflow = emvWorkflow;
            _creditGateway = creditGateway;
        }

        #region ICreditCardDevice

        /// <summary>
        /// Rejects non-HTTP devices with InvalidCastException before any client is built, then
        /// blocks until the terminal initializes.
        /// </summary>
        public void InitializeDevice(IPaymentDevice paymentDevice)
        {
            ValidateType(paymentDevice);
            var client = CreatePaxClientForTerminal(paymentDevice);
            InitializePAXCreditCardDevice(client);
        }

        private void InitializePAXCreditCardDevice(PaxClient client)
        {
            try
            {
                // Blocks on the async call. Only a cancellation becomes the user-facing connection
                // error below; any other exception passes through unchanged.
                client.InitializeDeviceAsync().GetAwaiter().GetResult();
            }
            catch (System.OperationCanceledException exp)
            {
                throw new Exception("Unable to connect to payment device. Check the device or try another device to complete payment.", exp);
            }
        }

        /// <summary>
        /// Sends an Adjust against the parent's device transaction, so the parent's RecordNo must
        /// parse to a non-zero int. A missing or zero number is refused with InvalidDataException.
        /// </summary>
        public CreditCardPaymentResponse AdjustCharge(Payment payment, IPaymentDevice paymentDevice)
        {
            if (_emvWorkflow == EMVWorkflow.AuthCapture)
            {
                throw new InvalidOperationException("Tip adjust is not supported after capture for this payment device.");
            }

            int refNum = 0;
            List<string> additionalSettings = new List<string>();

            if (!int.TryParse(payment.ParentPayment.RecordNo, out refNum) || refNum == 0)
            {
                throw new System.IO.InvalidDataException("Invalid device transaction number. Manually adjust tip on the device.");
            }

            // New total sent to the terminal: the parent's remaining tip and remaining amount,
            // plus this payment's tip and amount, minus the parent's Tender. Example: remaining
            // amount 20.00, remaining tip 0, new tip 3.00, Amount 0 and Tender 0 give 23.00.
            decimal paymentAmount = payment.ParentPayment.TipAmountRemainingAfterRefunds + payment.TipAmount + payment.ParentPayment.AmountRemainingAfterRefunds + payment.Amount - payment.ParentPayment.Tender;

            var request = new DoCreditRequest
            {
                TransType = TransactionType.Adjust,
                AmountInformation =
                {
                    TransactionAmount = paymentAmount,
                },
                TraceInformation =
                {
                    TransactionNumber = refNum,
                    ReferenceNumber = payment.ParentPayment.PaymentNumber.ToString(),
                    AuthCode = payment.ParentPayment.ApprovalCode
                },
            };

            // Adds HREF only for Heartland routing. It reads ParentPayment.ProcessorProperties,
            // and the parent is already known to exist at this point.
            AddHeartlandParamerter(payment, additionalSettings);
            
            if (additionalSettings.Any())
            {
                // Settings are joined with character code 31 between them, so "HREF=x" and
                // "TOKEN=y" become a single string with that separator.
                request.AdditionalInformation = string.Join(Convert.ToChar(31).ToString(), additionalSettings);
            }

            var paxClient = CreatePaxClientForTerminal(paymentDevice);
            PAXLogging.LogDoCreditRequest(request, paymentDevice);
            var response = paxClient.DoCreditTransaction(request, payment).Result;
            // The reset is started without being awaited, so the adjust result is returned while
            // the device may still be reinitializing.
            paxClient.InitializeDeviceAsync();
            return PAXInterpreter.TransferPaymentResult(CreditCardTransactionType.Adjust, payment, response);
        }
        #endregion

        #region Authorize

        /// <summary>
        /// Auth sends only the payment amount, with no tip, and asks for a token unless the gateway
        /// rule excludes it.
        /// </summary>
        public CreditCardPaymentResponse Authorize(Payment payment, IPaymentDevice paymentDevice)
        {
            var request = DoGetCreditRequest(TransactionType.Auth, payment, false, paymentDevice);
            return PAXInterpreter.TransferPaymentResult(CreditCardTransactionType.Authorize, payment, request.Result);
        }

        #endregion

        #region Capture

        /// <summary>
        /// PostAuth needs the parent's RecordNo as the device transaction number, and sends the
        /// amount and tip separately.
        /// </summary>
        public CreditCardPaymentResponse Capture(Payment payment, IPaymentDevice paymentDevice)
        {
            var request = DoGetCreditRequest(TransactionType.PostAuth, payment, false, paymentDevice);
            return PAXInterpreter.TransferPaymentResult(CreditCardTransactionType.Capture, payment, request.Result);
        }

        #endregion

        #region Refund

        public CreditCardPaymentResponse Refund(Payment payment, IPaymentDevice paymentDevice)
        {
            var request = DoGetCreditRequest(TransactionType.Return, payment, false, paymentDevice);
            // A refund with no parent is reported as OrphanRefund; a refund with a parent is
            // reported as based on that parent payment.
            return PAXInterpreter.TransferPaymentResult(payment.ParentPayment == null ? CreditCardTransactionType.OrphanRefund : CreditCardTransactionType.BasedOnPaymentRefund, payment, request.Result);
        }
        #endregion

        #region Sale

        public CreditCardPaymentResponse Sale(Payment payment, IPaymentDevice paymentDevice, bool tipIsEnabled)
        {
            // Only Sale passes tipIsEnabled through; every other caller of DoGetCreditRequest
            // passes false.
            var request = DoGetCreditRequest(TransactionType.SaleRedeem, payment, tipIsEnabled, paymentDevice);
            return PAXInterpreter.TransferPaymentResult(CreditCardTransactionType.Sale, payment, request.Result);
        }
        #endregion

        #region VoidRefund

        public CreditCardResponse VoidRefund(Payment payment, IPaymentDevice paymentDevice)
        {
            // Tries a Reversal first; reading Result blocks until the terminal answers.
            var request = DoGetCreditRequest(TransactionType.Reversal, payment, false, paymentDevice);

            // A response code other than "000000" triggers a second attempt as VoidReturn, and its
            // result replaces the first. A null result skips the retry.
            if (request.Result != null && request.Result.ResponseCode != "000000")
            {
                request = DoGetCreditRequest(TransactionType.VoidReturn, payment, false, paymentDevice);
                request.Wait();
            }
            return PAXInterpreter.TransferPaymentResult(CreditCardTransactionType.VoidRefund, payment, request.Result);
        }
        #endregion

        #region VoidSale

        public CreditCardResponse VoidSale(Payment payment, IPaymentDevice paymentDevice)
        {
            if (payment.ParentPayment == null)
            {
                throw new Exception("Invalid payment");
            }

            // A parent that was a sale, capture or voided refund is voided as VoidSale; any other
            // parent, such as an authorization, is voided as VoidAuth.
            TransactionType transactionType = payment.ParentPayment.TransactionType == Renrotec.DAL.DTO.Payments.TransactionType.Sale
                || payment.ParentPayment.TransactionType == Renrotec.DAL.DTO.Payments.TransactionType.Capture
                || payment.ParentPayment.TransactionType == Renrotec.DAL.DTO.Payments.TransactionType.VoidRefund
                ? TransactionType.VoidSale
                : TransactionType.VoidAuth;

            var request = DoGetCreditRequest(transactionType, payment, false, paymentDevice);
            // Voiding a parent that was itself a VoidRefund is reported as VoidReturn.
            return PAXInterpreter.TransferPaymentResult(payment.ParentPayment.TransactionType == Renrotec.DAL.DTO.Payments.TransactionType.VoidRefund
                ? CreditCardTransactionType.VoidReturn
                : CreditCardTransactionType.VoidSale,
                payment, request.Result);
        }
        #endregion

        #region DoCreditRequest

        /// <summary>
        /// Builds and sends one DoCreditRequest for the given type and returns the terminal's raw
        /// response. It also changes the payment: for Chase, PaymentNumber is cut to its last six
        /// digits, and a tip entered on the device overwrites TipAmount. Void and PostAuth types
        /// throw InvalidDataException when the parent's device transaction number is missing.
        /// </summary>
        private async Task<DoCreditResponse> DoGetCreditRequest(TransactionType transType, Payment payment, bool tipIsEnabled, IPaymentDevice paymentDevice)
        {
            var client = CreatePaxClientForTerminal(paymentDevice);

            var request = new RequestTransactionDetail();
            request.ReferenceNumber = payment.PaymentNumber + "";
            ResponseTransactionDetail transDetail = null;

            DoCreditRequest doCreditRequest;
            DoCreditResponse doCreditResponse;

            if (transDetail == null || transDetail.ResponseMessage.ToUpper() == "NOT FOUND")
            {
                doCreditRequest = new DoCreditRequest
                {
                    TransType = transType
                };
                List<string> additionalSettings = new List<string>();

                int refNum = 0;
                int paymentnumber = 0;
                // refNum stays 0 when there is no parent or its RecordNo is not an int. Later
                // checks treat 0 as meaning there is no device transaction.
                if (payment.ParentPayment != null && !int.TryParse(payment.ParentPayment.RecordNo, out refNum))
                {
                    refNum = 0;
                }

                if (_creditGateway == PaymentControllerFactory.CreditGateway.Chase)
                {
                    // For Chase, numbers longer than six digits keep only their last six, so
                    // 12345678 becomes 345678. The payment itself is updated, so callers see the
                    // shortened number.
                    if (payment.PaymentNumber.ToString().Length > 6)
                    {
                        if (!int.TryParse(payment.PaymentNumber.ToString().Substring(payment.PaymentNumber.ToString().Length - 6, 6), out paymentnumber))
                        {
                            paymentnumber = 0;
                        }
                        payment.PaymentNumber = paymentnumber;
                    }
                }
                // A missing session, location or area falls back to Guid.Empty or null, which
                // leaves area tipping off.
                var session = SessionManager.CreateInstance().GetUserSession(payment.SessionId);
                var location = _cacheManager.CALSAVOJson.CacheData.Locations.GetItemByLocationId(session?.LocationId ?? Guid.Empty);
                var area = _cacheManager.CALSAVOJson.CacheData.Areas.FirstOrDefault(a => a.AreaId == (location?.AreaId ?? Guid.Empty));
                var areaTippingEnabled = area?.IsTippingEnabledByArea ?? false;
                switch (transType)
                {
                    case TransactionType.Void:
                    case TransactionType.VoidSale:
                    case TransactionType.VoidReturn:
                    case TransactionType.VoidAuth:
                    case TransactionType.VoidPost:
                        // refNum is 0 whenever ParentPayment is null, so this throw also guards
                        // the ParentPayment reads below.
                        if (refNum == 0)
                        {
                            throw new System.IO.InvalidDataException("Invalid device transaction number. Manually adjust tip on the device.");
                        }
                        // Amounts are cleared, so the void refers to the original transaction only
                        // through its trace data.
                        doCreditRequest.AmountInformation.TransactionAmount = null;
                        doCreditRequest.AmountInformation.TipAmount = null;
                        doCreditRequest.TraceInformation.TransactionNumber = refNum;
                        doCreditRequest.TraceInformation.ReferenceNumber = payment.ParentPayment.PaymentNumber.ToString();
                        doCreditRequest.TraceInformation.AuthCode = payment.ParentPayment.ApprovalCode;
                        AddHeartlandParamerter(payment, additionalSettings);
                        break;
                    case TransactionType.Return:
                        // Amount and tip are added together and made positive: Amount -15.00 and
                        // TipAmount -2.00 send 17.00.
                        doCreditRequest.AmountInformation.TransactionAmount = Math.Abs(payment.Amount + payment.TipAmount);
                        if (payment.ParentPayment == null)
                        {
                            // With no parent, refNum is 0, and the payment's own number serves as
                            // both reference and invoice.
                            doCreditRequest.TraceInformation.TransactionNumber = refNum;
                            doCreditRequest.TraceInformation.ReferenceNumber = payment.PaymentNumber.ToString();
                            doCreditRequest.TraceInformation.InvoiceNumber = payment.PaymentNumber.ToString();
                        }
                        else
                        {
                            doCreditRequest.TraceInformation.TransactionNumber = refNum;
                            doCreditRequest.TraceInformation.ReferenceNumber = payment.ParentPayment.PaymentNumber.ToString();
                            doCreditRequest.TraceInformation.AuthCode = payment.ParentPayment.ApprovalCode;
                            doCreditRequest.TraceInformation.InvoiceNumber = payment.ParentPayment.PaymentNumber.ToString();
                            // The token and expiration come from the parent, so the return can run
                            // against the stored card.
                            AddTokenInfo(payment, doCreditRequest, ref additionalSettings);
                            AddHeartlandParamerter(payment, additionalSettings);
                        }
                        break;
                    case TransactionType.Auth:
                        doCreditRequest.AmountInformation.TransactionAmount = payment.Amount;
                        doCreditRequest.TraceInformation.ReferenceNumber = payment.PaymentNumber.ToString();
                        doCreditRequest.TraceInformation.InvoiceNumber = payment.PaymentNumber.ToString();
                        AddTokenRequestParameter(payment, additionalSettings);
                        break;
                    case TransactionType.PostAuth:
                        // Capture needs the authorization's device transaction number. As with
                        // voids, a missing parent leaves refNum at 0, and this throws.
                        if (refNum == 0)
                        {
                            throw new System.IO.InvalidDataException("Invalid device transaction number. Unable to find auth.");
                        }
                        doCreditRequest.TraceInformation.TransactionNumber = refNum;
                        doCreditRequest.AmountInformation.TransactionAmount = payment.Amount;
                        doCreditRequest.AmountInformation.TipAmount = payment.TipAmount;
                        doCreditRequest.TraceInformation.ReferenceNumber = payment.PaymentNumber.ToString();
                        AddHeartlandParamerter(payment, additionalSettings);
                        break;
                    default:
                        doCreditRequest.AmountInformation.TransactionAmount = payment.Amount;
                        // The tip is sent only when tipping is enabled for this call and the tip
                        // is positive; otherwise 0 is sent.
                        doCreditRequest.AmountInformation.TipAmount = tipIsEnabled && payment.TipAmount > 0 ? payment.TipAmount : 0;
                        doCreditRequest.TraceInformation.ReferenceNumber = payment.PaymentNumber.ToString();
                        doCreditRequest.TraceInformation.InvoiceNumber = payment.PaymentNumber.ToString();

                        // A zero amount with a positive tip is reshaped so the amount is never
                        // zero: amount 0 and tip 5.00 become 0.01 and 4.99.
                        if (doCreditRequest.AmountInformation?.TransactionAmount == 0 && doCreditRequest.AmountInformation?.TipAmount > 0)
                        {
                            doCreditRequest.AmountInformation.TransactionAmount = 0.01M;
                            doCreditRequest.AmountInformation.TipAmount = doCreditRequest.AmountInformation.TipAmount - 0.01M;
                            // When the area allows tipping, the tip is prompted for on the device.
                            // A positive entry such as 7.50 replaces the tip and is sent as amount
                            // 0.01 with tip 7.49; a zero entry keeps the earlier split.
                            if (areaTippingEnabled)
                            {
                                var tipAmount = await GetTipAsync(client).ConfigureAwait(false);
                                if (tipAmount > 0)
                                {
                                    payment.TipAmount = tipAmount;

                                    doCreditRequest.AmountInformation.TransactionAmount = 0.01M;
                                    doCreditRequest.AmountInformation.TipAmount = payment.TipAmount - 0.01M;
                                }
                            }
                        }

                        if (tipIsEnabled && areaTippingEnabled)
                        {
                            // TIPREQ is 1 when the tip being sent is 0, and 0 otherwise; a tip of
                            // 4.99 gives TIPREQ=0.
                            additionalSettings.Add($"TIPREQ={(doCreditRequest.AmountInformation.TipAmount == 0 ? "1" : "0")}");
                        }

                        AddTokenRequestParameter(payment, additionalSettings);
                        break;
                }

                if (_creditGateway == PaymentControllerFactory.CreditGateway.Chase)
                {

                    // Trims the invoice to its last six digits when the number is still longer
                    // than six digits at this point.
                    if (payment.PaymentNumber.ToString().Length > 6)
                    {
                        doCreditRequest.TraceInformation.InvoiceNumber = payment.PaymentNumber.ToString().Substring(payment.PaymentNumber.ToString().Length - 6, 6);
                    }
                }

                if (additionalSettings.Any())
                {
                    // Uses the same character-31 join as AdjustCharge. AdditionalInformation is
                    // left unset when there are no settings.
                    doCreditRequest.AdditionalInformation = string.Join(Convert.ToChar(31).ToString(), additionalSettings);
                }

                PAXLogging.LogDoCreditRequest(doCreditRequest, paymentDevice);
                var doCreditTransactionResult = await client.DoCreditTransaction(doCreditRequest, payment).ConfigureAwait(false);
                // The reset is started but not awaited before the response is returned.
                client.InitializeDeviceAsync(); //reset device
                doCreditResponse = doCreditTransactionResult;
            }
            else
            {
                doCreditResponse = Mapper.DynamicMap<ResponseTransactionDetail, DoCreditResponse>(transDetail);
            }

            return doCreditResponse;
        }
        #endregion

        #region CreatePaxClientForTerminal

        private PaxClient CreatePaxClientForTerminal(IPaymentDevice paymentDevice)
        {
            // Any device that is not a PaymentHTTPDevice, including null, is refused with
            // InvalidOperationException.
            var devConfiguration = paymentDevice as PaymentHTTPDevice;

            if (devConfiguration == null)
            {
                throw new InvalidOperationException("Not a PAX terminal");
            }

            // Creates a new client on each call; all of them share the injected HttpClient.
            return new PaxClient(_httpClient, devConfiguration.Host, devConfiguration.PortNumber);
        }
        #endregion

        #region ValidateType

        private void ValidateType(IPaymentDevice paymentDevice)
        {
            if (!(paymentDevice is PaymentHTTPDevice))
            {
                throw new InvalidCastException("Expecting HTTP device");
            }
        }
        #endregion

        #region GetTipAsync

        /// <summary>
        /// Shows a currency entry prompt on the terminal and returns the entered tip in currency
        /// units. Every failure reaches the caller as a plain Exception that carries the inner
        /// exception's message if there is one, and the exception's own message otherwise, so the
        /// specific messages below reach the caller as text.
        /// </summary>
        public async Task<decimal> GetTipAsync(PaxClient client)
        {
            try
            {
                var request = new InputTextRequest
                {
                    Title = "Enter Tip",
                    InputType = InputType.Currency,
                    Timeout = MINIMUM_INPUT_ACCOUNT_TIMEOUT_MS
                };
                var response = await client.InputTextAsync(request).ConfigureAwait(false);
                PAXLogging.LogInputTextResponse(response);
                if (response.ResponseCode == "000000" && !string.IsNullOrWhiteSpace(response.Text))
                {
                    try
                    {
                        // The terminal text is read as minor units and divided by 100, so "750"
                        // returns 7.50. Text that cannot be parsed throws "Invalid tip entered."
                        return decimal.Parse(response.Text) / 100m;
                    }
                    catch (Exception)
                    {
                        throw new Exception("Invalid tip entered.");
                    }
                }
                else
                {
                    var message = string.Empty;
                    if (!string.IsNullOrWhiteSpace(response.ResponseMessage))
                    {
                        // When a message is present, codes 100002 and 100001 get cancel and
                        // timeout wording, and other codes echo the terminal's message. With no
                        // message, the response code itself, or a fallback, is reported.
                        switch (response.ResponseCode)
                        {
                            case "100002":
                                message = "Tip request has been canceled. Please try again or use another form of payment.";
                                break;
                            case "100001":
                                message = "Tip request has timed out. Please try again or use another form of payment.";
                                break;
                            default:
                                message = string.Format($"Error from payment terminal: {response.ResponseMessage}.");
                                break;
                        }
                        throw new InvalidOperationException($"{message}");
                    }

                    message = !string.IsNullOrWhiteSpace(response.ResponseCode) ? response.ResponseCode : "No response code returned";
                    throw new InvalidOperationException($"Error from payment terminal: {message}.");
                }
            }
            catch (Exception ex)
            {
                throw new Exception(ex.InnerException?.Message ?? ex.Message);
            }
        }

        #endregion

        #region PAX Token Methods
        private string KeyValueOrEmptyString(Dictionary<string, string> dict, string keyName)
        {
            // A missing key yields an empty string, so a parent without the property sends "HREF="
            // with no value.
            return dict.ContainsKey(keyName) ? dict[keyName] : string.Empty;
        }

        /// <summary>
        /// Adds HREF from the parent's processor properties for direct Heartland gateways, or for
        /// Magensa when its current processor is Heartland. It reads payment.ParentPayment, so it
        /// needs a payment that has a parent.
        /// </summary>
        private void AddHeartlandParamerter(Payment payment, List<string> additionalSettings)
        {
            if (_creditGateway == PaymentControllerFactory.CreditGateway.Magensa)
            {
                // The Magensa processor is the first space-separated word of its name, parsed as a
                // MagensaProcessors value. Enum.Parse throws if the word matches no value.
                var currentMagensaProcessorName = (MagensaProcessors)Enum.Parse(typeof(MagensaProcessors), PaymentControllerFactory.GetMagensaProcessorName().Split(new char[] { ' ' }).FirstOrDefault());

                if (currentMagensaProcessorName == MagensaProcessors.Heartland)
                {
                    additionalSettings.Add(string.Format("HREF={0}", KeyValueOrEmptyString(payment.ParentPayment.ProcessorProperties, "AdditionalInformation.HRef")));
                }
            }
            else if(_creditGateway == PaymentControllerFactory.CreditGateway.Heartland || _creditGateway == PaymentControllerFactory.CreditGateway.HeartlandService)
            {
                additionalSettings.Add(string.Format("HREF={0}", KeyValueOrEmptyString(payment.ParentPayment.ProcessorProperties, "AdditionalInformation.HRef")));
            }
        }

        /// <summary>
        /// Adds TOKENREQUEST=1 for every gateway except Chase and Shift4, and except Magensa when
        /// its processor is Chase.
        /// </summary>
        private void AddTokenRequestParameter(Payment payment, List<string> additionalSettings)
        {
            if (_creditGateway != PaymentControllerFactory.CreditGateway.Chase && _creditGateway != PaymentControllerFactory.CreditGateway.Shift4)
            {
                if (_creditGateway == PaymentControllerFactory.CreditGateway.Magensa)
                {
                    var currentMagensaProcessorName = (MagensaProcessors)Enum.Parse(typeof(MagensaProcessors), PaymentControllerFactory.GetMagensaProcessorName().Split(new char[] { ' ' }).FirstOrDefault());

                    if (currentMagensaProcessorName != MagensaProcessors.Chase) //not Chase
                    {
                        additionalSettings.Add("TOKENREQUEST=1");
                    }
                }
                else //not Chase
                {
                    additionalSettings.Add("TOKENREQUEST=1");
                }
            }
        }

        /// <summary>
        /// Adds the parent's token only when one exists and card details are present. Non-Heartland
        /// routing also sends an expiration: the month and year joined together when the month is
        /// set, and the Expiration field otherwise.
        /// </summary>
        private void AddTokenInfo(Payment payment, DoCreditRequest request, ref List<string> additionalSettings)
        {
            string token = PAXInterpreter.GetPaymentToken(payment.ParentPayment);

            if (!string.IsNullOrEmpty(token) && payment.ParentPayment.CardDetails != null)
            {
                additionalSettings.Add(string.Format("TOKEN={0}", token));

                if (!IsHeartland())
                {
                    request.AccountInformation = new RequestAccountInformation
                    {
                        Expiration = string.IsNullOrEmpty(payment.ParentPayment.CardDetails.ExpirationMonth) ? payment.ParentPayment.CardDetails.Expiration : string.Format("{0}{1}", payment.ParentPayment.CardDetails.ExpirationMonth, payment.ParentPayment.CardDetails.ExpirationYear)
                    };
                }
            }
        }

        /// <summary>
        /// True for direct Heartland gateways or for Magensa routed to Heartland; this matches the
        /// rule AddHeartlandParamerter uses.
        /// </summary>
        private bool IsHeartland()
        {
            if (_creditGateway == PaymentControllerFactory.CreditGateway.Magensa)
            {
                var currentMagensaProcessorName = (MagensaProcessors)Enum.Parse(typeof(MagensaProcessors), PaymentControllerFactory.GetMagensaProcessorName().Split(new char[] { ' ' }).FirstOrDefault());

                if (currentMagensaProcessorName == MagensaProcessors.Heartland)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            else if (_creditGateway == PaymentControllerFactory.CreditGateway.Heartland || _creditGateway == PaymentControllerFactory.CreditGateway.HeartlandService)
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        #endregion
    }
}
