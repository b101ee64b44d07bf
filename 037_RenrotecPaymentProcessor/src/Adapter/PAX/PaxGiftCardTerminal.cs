/*
 * Drives a PAX terminal through a PaxClient for gift card work: reading a card by swipe,
 * activation, redeem, reload, cash-out, balance inquiry and voids. It also prompts the customer
 * for a phone number or a tip. Each transaction method builds a DoGiftRequest and passes it to
 * DoGiftTransactionAndCreateResponse, which sends it, starts device initialization without
 * awaiting it, and maps the reply through CreateResponse. Synchronous interface members block on
 * their async counterparts. The card, phone and tip prompts log the raw reply and turn any failure
 * into a generic Exception after logging the detail.
 */
using Renrotec.Common.Utils;
using Renrotec.DAL.DTO.DataCards.GiftCards;
using Renrotec.DAL.DTO.Interface;
using Renrotec.DAL.DTO.Payments;
using Renrotec.PaymentProcessor.Adapter.PAX.CustomerDisplay;
using log4net;
using System;
using System.Globalization;
using System.Threading.Tasks;

namespace Renrotec.PaymentProcessor.Adapter.PAX
{
    /// <summary>
    /// Main interface with PAX gift card terminal
    /// </summary>
    public class PaxGiftCardTerminal : IGiftCardController, IExternalCardReader
    {
        /// <summary>
        /// Internal logging
        /// </summary>
        private static readonly ILog Log = LogManager.GetLogger("PAX");

        /// <summary>
        /// Client which forwards request to the API
        /// </summary>
        private readonly PaxClient _client;

        /// <summary>
        /// Determines if gift card tip is facilitated on the device
        /// </summary>
        public bool GCTipOnDevice { get; set; }

        /// <summary>
        /// Serves as the timeout for card, text and tip input alike; card input assigns it to
        /// TimeoutIn100msIntervals, while text and tip requests assign it to Timeout.
        /// </summary>
        private const int MINIMUM_INPUT_ACCOUNT_TIMEOUT_MS = 300;

        /// <summary>
        /// Creates a new instance of PaxGiftCardTerminal interacting with the given pax service/machine
        /// </summary>
        /// <param name="paxClient"></param>
        public PaxGiftCardTerminal(PaxClient paxClient)
        {
            _client = paxClient;
        }


        /// <summary>
        /// Lets the caller set GCTipOnDevice at construction; the one-argument constructor leaves
        /// it false.
        /// </summary>
        public PaxGiftCardTerminal(PaxClient paxClient, bool GCTipOnDevice)
        {
            _client = paxClient;
            this.GCTipOnDevice = GCTipOnDevice;
        }
        #region Gift Card Section
        /// <summary>
        /// Gets gift card number via a card swipe action
        /// &lt;remarks&gt;
        /// This method is asynchronous but returning Task instead of void is currently not possible since this method is part of an older interface which can't inherit from the new interface IPaymentDeviceController. Replacing the method's return type will cause an override exception
        /// &lt;/remarks&gt;
        /// </summary>
        public async Task<DAL.DTO.DataCards.GiftCards.GiftCardData> GetGiftCardNumberAsync()
        {
            // Any failure below reaches the catch block, including the InvalidOperationException
            // for a rejected read and a NullReferenceException from a null response. Callers
            // therefore only see the generic message, while the detail goes to the log.
            try
            {
                // Only magnetic swipe entry is enabled, and EDCType.Gift asks the terminal for a
                // gift card account.
                var inputAccount = new InputAccountRequest()
                {
                    AllowMagneticSwipeEntry = true,
                    EDCType = EDCType.Gift,
                    TimeoutIn100msIntervals = MINIMUM_INPUT_ACCOUNT_TIMEOUT_MS
                };

                var inputAccountResponse = await _client.InputAccountAsync(inputAccount).ConfigureAwait(false);

                // Start the background message thread asynchronously so the first message on the device has
                // a chance to display.
                _client.InitializeDeviceAsync();

                PAXLogging.LogInputAccountResponse(inputAccountResponse);

                // A success code alone is not enough; a blank PAN is also treated as a failure and
                // goes through GetUnderlyingError.
                if (inputAccountResponse.ResponseCode == Constants.RESPONSE_CODE_SUCCESS &&
                    !string.IsNullOrWhiteSpace(inputAccountResponse.PAN))
                {
                    // The card number and Track2Data are the only response fields passed on.
                    return new DAL.DTO.DataCards.GiftCards.GiftCardData() { CardNumber = inputAccountResponse.PAN, Track2Data = inputAccountResponse.Track2Data };
                }
                else
                {
                    var errorMessage = GetUnderlyingError(inputAccountResponse);
                    throw new InvalidOperationException(String.Format("Error from payment terminal: {0}.", errorMessage));
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex);
                throw new Exception("Payment request encountered an error. Please try again or use another form of payment.");
            }
        }

        /// <summary>
        /// Performs activation on the gift card supplied
        /// </summary>
        /// <param name="giftCardActivationPayment"></param>
        /// <param name="giftCard"></param>
        /// <returns></returns>
        public DAL.DTO.DataCards.GiftCards.GiftCardTransactionResponse Activate(Payment giftCardActivationPayment, DAL.DTO.DataCards.GiftCards.GiftCard giftCard)
        {
            // Blocks on the async version. Every await in this class uses ConfigureAwait(false),
            // so those continuations do not need the blocked caller's context. A failure surfaces
            // wrapped in an AggregateException, as .Result does.
            return ActivateAsync(giftCardActivationPayment, giftCard).Result;
        }

        public async Task<DAL.DTO.DataCards.GiftCards.GiftCardTransactionResponse> ActivateAsync(Payment giftCardActivationPayment, DAL.DTO.DataCards.GiftCards.GiftCard giftCard)
        {
            // The nested initializers (AmountInformation = { ... }) set properties on the object
            // DoGiftRequest already holds rather than assigning a new one, so they rely on its
            // constructor creating those sub-objects. The activation amount is the gift card's
            // current Balance converted to decimal; no trace numbers are sent.
            var request = new DoGiftRequest()
            {
                TransType = TransactionType.Activate,
                AmountInformation =
                {
                    TransactionAmount = Convert.ToDecimal(giftCard.Balance)
                },
            };

            return await DoGiftTransactionAndCreateResponse(request).ConfigureAwait(false);
        }

        /// <summary>
        /// Performs a redemption balance from the gift card used in the payment
        /// </summary>
        /// <param name="payment"></param>
        /// <param name="giftCard"></param>
        /// <returns></returns>
        public DAL.DTO.DataCards.GiftCards.GiftCardTransactionResponse Redeem(Payment payment, DAL.DTO.DataCards.GiftCards.GiftCard giftCard)
        {
            return RedeemAsync(payment, giftCard).Result;
        }

        public async Task<DAL.DTO.DataCards.GiftCards.GiftCardTransactionResponse> RedeemAsync(Payment payment, DAL.DTO.DataCards.GiftCards.GiftCard giftCard)
        {
            // Sends both amount and tip. The check number becomes InvoiceNumber and the payment
            // number becomes ReferenceNumber, formatted culture-independently: check 57 and
            // payment 3 give "57" and "3".
            var request = new DoGiftRequest()
            {
                TransType = TransactionType.SaleRedeem,
                AmountInformation =
                {
                    TransactionAmount = payment.Amount,
                    TipAmount = payment.TipAmount
                },
                TraceInformation =
                {
                    InvoiceNumber = payment.CheckNumber.ToString(CultureInfo.InvariantCulture),
                    ReferenceNumber = payment.PaymentNumber.ToString(CultureInfo.InvariantCulture)
                },
            };

            return await DoGiftTransactionAndCreateResponse(request).ConfigureAwait(false);
        }

        /// <summary>
        /// Performs a reload transaction on a gift card given a payment and a gift card
        /// </summary>
        /// <param name="payment"></param>
        /// <param name="giftCard"></param>
        /// <returns></returns>
        public DAL.DTO.DataCards.GiftCards.GiftCardTransactionResponse Reload(Payment payment, DAL.DTO.DataCards.GiftCards.GiftCard giftCard)
        {
            return ReloadAsync(payment, giftCard).Result;
        }

        public async Task<DAL.DTO.DataCards.GiftCards.GiftCardTransactionResponse> ReloadAsync(Payment payment, DAL.DTO.DataCards.GiftCards.GiftCard giftCard)
        {
            // Uses TransactionType.Add with the payment amount only; unlike RedeemAsync, no tip
            // amount is sent.
            var request = new DoGiftRequest()
            {
                TransType = TransactionType.Add,
                AmountInformation =
                {
                    TransactionAmount = payment.Amount
                },
                TraceInformation =
                {
                    InvoiceNumber = payment.CheckNumber.ToString(CultureInfo.InvariantCulture),
                    ReferenceNumber = payment.PaymentNumber.ToString(CultureInfo.InvariantCulture)
                },
            };

            return await DoGiftTransactionAndCreateResponse(request).ConfigureAwait(false);
        }

        /// <summary>
        /// Performs a cashout on a gift card given a payment and a gift card
        /// </summary>
        /// <param name="payment"></param>
        /// <param name="giftCard"></param>
        /// <returns></returns>
        public DAL.DTO.DataCards.GiftCards.GiftCardTransactionResponse Cashout(Payment payment, DAL.DTO.DataCards.GiftCards.GiftCard giftCard)
        {
            return CashoutAsync(payment, giftCard).Result;
        }

        public async Task<DAL.DTO.DataCards.GiftCards.GiftCardTransactionResponse> CashoutAsync(Payment payment, DAL.DTO.DataCards.GiftCards.GiftCard giftCard)
        {
            // No amount is set, so the request carries only trace numbers; the amount paid out is
            // reported back through the response's ApproveAmount.
            var request = new DoGiftRequest()
            {
                TransType = TransactionType.CashOut,
                TraceInformation =
                {
                    InvoiceNumber = payment.CheckNumber.ToString(CultureInfo.InvariantCulture),
                    ReferenceNumber = payment.PaymentNumber.ToString(CultureInfo.InvariantCulture)
                },
            };

            return await DoGiftTransactionAndCreateResponse(request).ConfigureAwait(false);
        }

        /// <summary>
        /// Handles only Activate and the two void-redeem types. Each is handled by voiding
        /// previousTransactionNumber against the check number with a reference number of 0, and a
        /// null check becomes invoice "0". VoidBalanceInquiry and any other type throw
        /// NotSupportedException. The authorization code, reference code, amount and gift card are
        /// not sent to the terminal.
        /// </summary>
        public DAL.DTO.DataCards.GiftCards.GiftCardTransactionResponse Cancel(DAL.DTO.DataCards.GiftCards.GiftCardTransactionType type, int previousTransactionNumber,
                                         string authorizationCode, string referenceCode, Guid id, int? check,
                                         Guid userId, Guid sessionId, Guid deviceId, DAL.DTO.DataCards.GiftCards.GiftCard giftCard, decimal amount)
        {
            var payment = new Payment
            {
                PaymentId = id,
                CheckNumber = check ?? 0,
                UserId = userId,
                SessionId = sessionId,
                DeviceId = deviceId
            };

            switch (type)
            {
                case DAL.DTO.DataCards.GiftCards.GiftCardTransactionType.Activate:
                    // This payment never sets ParentPayment, so the previous transaction number
                    // is voided directly.
                    return VoidAnyAsync(check ?? 0, previousTransactionNumber, 0).Result;
                case DAL.DTO.DataCards.GiftCards.GiftCardTransactionType.VoidRedeem:
                case DAL.DTO.DataCards.GiftCards.GiftCardTransactionType.VoidRedeemWithPin:
                    return VoidAnyAsync(check ?? 0, previousTransactionNumber, 0).Result;
                case DAL.DTO.DataCards.GiftCards.GiftCardTransactionType.VoidBalanceInquiry:
                default:
                    throw new NotSupportedException(string.Format("CANCEL ( {0} )", type));
            }
        }


        /// <summary>
        /// Performs a balance inquiry on a gift card
        /// </summary>
        /// <param name="sessionId"></param>
        /// <param name="userId"></param>
        /// <param name="deviceId"></param>
        /// <param name="giftCard"></param>
        /// <returns></returns>
        public DAL.DTO.DataCards.GiftCards.GiftCardTransactionResponse BalanceInquiry(Guid sessionId, Guid userId, Guid deviceId, DAL.DTO.DataCards.GiftCards.GiftCard giftCard)
        {
            // The userId argument is not forwarded, because the async version takes only session,
            // device and card.
            return BalanceInquiryAsync(sessionId, deviceId, giftCard).Result;
        }

        public async Task<DAL.DTO.DataCards.GiftCards.GiftCardTransactionResponse> BalanceInquiryAsync(Guid sessionId, Guid deviceId, DAL.DTO.DataCards.GiftCards.GiftCard giftCard)
        {
            // AmountInformation is set to null because a balance inquiry carries no amount;
            // sessionId, deviceId and giftCard are not placed in the request.
            var request = new DoGiftRequest()
            {
                TransType = TransactionType.Balance,
                AmountInformation = null
            };

            return await DoGiftTransactionAndCreateResponse(request).ConfigureAwait(false);
        }

        /// <summary>
        /// Voids activation on gift card
        /// </summary>
        /// <param name="payment"></param>
        /// <param name="giftCard"></param>
        /// <returns></returns>
        public DAL.DTO.DataCards.GiftCards.GiftCardTransactionResponse VoidActivate(Payment payment, DAL.DTO.DataCards.GiftCards.GiftCard giftCard)
        {
            // VoidActivate and VoidAddValue both go through the Payment-based void, which locates
            // the original transaction through the payment's ParentPayment.
            return VoidAnyAsync(payment).Result;
        }

        /// <summary>
        /// Voids an added value on a gift card
        /// </summary>
        /// <param name="payment"></param>
        /// <param name="giftCard"></param>
        /// <returns></returns>
        public DAL.DTO.DataCards.GiftCards.GiftCardTransactionResponse VoidAddValue(Payment payment, DAL.DTO.DataCards.GiftCards.GiftCard giftCard)
        {
            return VoidAnyAsync(payment).Result;
        }
        #endregion

        #region common operations
        /// <summary>
        /// Voids a redemption
        /// </summary>
        /// <param name="request"></param>
        /// <returns></returns>
        public DAL.DTO.DataCards.GiftCards.GiftCardTransactionResponse VoidRedeem(GiftCardVoidRedeemRequest request)
        {
            // Maps the request's numbers straight onto the void: check 12, original 345 and new
            // 346 give TransactionNumber 345, InvoiceNumber "12" and ReferenceNumber "346".
            return VoidAnyAsync(request.CheckNumber, request.OriginalTransactionNumber,
                                                                 request.NewTransactionNumber).Result;
        }


        /// <summary>
        /// Builds a void from a payment and its parent. The parent's RecordNo, parsed as an
        /// integer, is the transaction to reverse, and the parent's PaymentNumber becomes the
        /// invoice number. This payment's PaymentNumber becomes the reference number.
        /// </summary>
        private async Task<DAL.DTO.DataCards.GiftCards.GiftCardTransactionResponse> VoidAnyAsync(Payment payment)
        {
            // payment.ParentPayment.RecordNo contains host transaction number of payment that is got processed before.

            int hostTransactionNumber = 0;
            if (payment.ParentPayment != null)
            {
                // A RecordNo that is not an integer, such as "A17" or an empty string, leaves the
                // transaction number at 0 instead of failing; "1234" gives 1234.
                if (!int.TryParse(payment.ParentPayment.RecordNo, out hostTransactionNumber))
                {
                    hostTransactionNumber = 0;
                }
            }

            // InvoiceNumber here is the parent's payment number, whereas the numeric overload and
            // the sale requests use the check number.
            var request = new DoGiftRequest()
            {
                TransType = TransactionType.Void,
                TraceInformation =
                {
                    TransactionNumber = hostTransactionNumber,
                    InvoiceNumber = payment.ParentPayment.PaymentNumber.ToString(CultureInfo.InvariantCulture),
                    ReferenceNumber = payment.PaymentNumber.ToString(CultureInfo.InvariantCulture)
                },
            };

            return await DoGiftTransactionAndCreateResponse(request).ConfigureAwait(false);
        }

        /// <summary>
        /// Voids by numbers alone, for callers that have no Payment object; originalPaymentNumber
        /// is sent as TransactionNumber, the transaction to reverse.
        /// </summary>
        private async Task<DAL.DTO.DataCards.GiftCards.GiftCardTransactionResponse> VoidAnyAsync(int checkNumber, int originalPaymentNumber,
                                                    int newPaymentNumber)
        {

            var request = new DoGiftRequest()
            {
                TransType = TransactionType.Void,
                TraceInformation =
                {
                    TransactionNumber = originalPaymentNumber,
                    InvoiceNumber = checkNumber.ToString(CultureInfo.InvariantCulture),
                    ReferenceNumber = newPaymentNumber.ToString(CultureInfo.InvariantCulture),
                },
            };

            return await DoGiftTransactionAndCreateResponse(request).ConfigureAwait(false);
        }

        /// <summary>
        /// Gift card exchange not yet supported
        /// </summary>
        /// <param name="id"></param>
        /// <param name="transactionNumber"></param>
        /// <param name="userId"></param>
        /// <param name="deviceId"></param>
        /// <param name="oldCardNumber"></param>
        /// <param name="newCard"></param>
        /// <returns></returns>
        public DAL.DTO.DataCards.GiftCards.GiftCardTransactionResponse ExchangeCard(Guid id, int transactionNumber, Guid userId,
                                     Guid deviceId, string oldCardNumber, DAL.DTO.DataCards.GiftCards.GiftCard newCard)
        {
            // Always throws; this terminal has no card exchange path.
            throw new NotSupportedException("Gift card exchange is not supported.");
        }
        #endregion


        /// <summary>
        /// Performs the specified gift card transaction and returns the result as as a GiftCardTransactionResponse
        /// </summary>
        /// <param name="request"></param>
        /// <returns></returns>
        private async Task<DAL.DTO.DataCards.GiftCards.GiftCardTransactionResponse> DoGiftTransactionAndCreateResponse(DoGiftRequest request)
        {
            // Every gift transaction funnels through here, so sending, device initialization and
            // response mapping happen in the same order for all of them.
            var response = await _client.DoGiftTransactionAsync(request).ConfigureAwait(false);

            // Start the background message thread asynchronously so the first message on the device has
            // a chance to display.
            _client.InitializeDeviceAsync();

            // The request is passed along so CreateResponse can fall back to its account when the
            // terminal returns none.
            return CreateResponse(request, response);
        }

        /// <summary>
        /// Creates a GiftCardTransactionResponse instance from the given original doGiftTransaction request and its response
        /// </summary>
        /// <param name="request"></param>
        /// <param name="response"></param>
        private DAL.DTO.DataCards.GiftCards.GiftCardTransactionResponse CreateResponse(DoGiftRequest request, DoGiftResponse response)
        {
            // A null response becomes a failed result with a zero approved amount rather than an
            // exception, so callers must check Succeeded.
            if (response == null)
            {
                return new DAL.DTO.DataCards.GiftCards.GiftCardTransactionResponse()
                {
                    ApprovedAmount = 0.0m,
                    Succeeded = false,
                    ResponseText = "Invalid response received from the PAX terminal."
                };
            }

            // The same card number fills both the top-level CardNumber and the nested
            // GiftCardInfo. Missing AmountInformation yields 0 for both the approved amount and
            // the balance.
            var cardNumber = response.AccountInformation?.Account ?? request.AccountInformation?.Account;
            // Only the exact success code counts as success. Any other code, including a blank
            // one, gives Succeeded false, while the amounts and host codes are still copied.
            var succeeded = response.ResponseCode == Constants.RESPONSE_CODE_SUCCESS;

            // response.AccountInformation.Account is not returned in some cases, so refer to request.AccountInformation.Account as a fallback
            return new DAL.DTO.DataCards.GiftCards.GiftCardTransactionResponse()
            {
                Succeeded = succeeded,
                CardNumber = cardNumber,
                ApprovedAmount = response.AmountInformation?.ApproveAmount ?? 0.0m,
                ResponseText = response.ResponseMessage,
                AuthorizationCode = response.HostInformation?.AuthCode,
                ReferenceCode = response.HostInformation?.TraceNumber,
                GiftCardInfo = new DAL.DTO.DataCards.GiftCards.GiftCard()
                {
                    Balance = response.AmountInformation?.Balance1 ?? 0.0m,
                    CardNumber = cardNumber
                }
            };
        }

        /// <summary>
        /// Occurs when requesting  the user for a phone number
        /// </summary>
        /// <returns></returns>
        public async Task<string> GetPhoneNumberAsync()
        {
            // Follows the same error policy as GetGiftCardNumberAsync: the detail is logged and
            // callers get one generic exception.
            try
            {
                var inputText = new InputTextRequest
                {
                    Timeout = MINIMUM_INPUT_ACCOUNT_TIMEOUT_MS
                };
                var inputTextResponse = await _client.InputTextAsync(inputText).ConfigureAwait(false);

                // Starts device initialization without awaiting it, as after the card read and
                // gift transactions.
                _client.InitializeDeviceAsync();

                PAXLogging.LogInputTextResponse(inputTextResponse);

                // Succeeds only with the success code and non-blank text, and returns the text
                // exactly as entered.
                if (inputTextResponse.ResponseCode == Constants.RESPONSE_CODE_SUCCESS &&
                    !string.IsNullOrWhiteSpace(inputTextResponse.Text))
                {
                    return inputTextResponse.Text;
                }

                string messageLog = string.Empty;
                // When there is a response message, the code picks the wording: cancel and timeout
                // get fixed sentences, and anything else embeds the terminal's message. Without a
                // message, the response code itself, or "No response code returned", is reported.
                // All of these are caught below and replaced, so they reach only the log.
                if (!string.IsNullOrWhiteSpace(inputTextResponse.ResponseMessage))
                {
                    //change the custom messages based on the response code and message
                    switch (inputTextResponse.ResponseCode)
                    {
                        case Constants.RESPONSE_CODE_CANCELLED_BY_USER:
                            messageLog = "Payment request has been canceled. Please try again or use another form of payment.";
                            break;
                        case Constants.RESPONSE_CODE_TIMED_OUT:
                            messageLog = "Payment request has timed out. Please try again or use another form of payment.";
                            break;
                        default:
                            messageLog = String.Format(String.Format("Error from payment terminal: {0}.", inputTextResponse.ResponseMessage));
                            break;
                    }

                    throw new InvalidOperationException(string.Format("{0}", messageLog));
                }

                messageLog = !string.IsNullOrWhiteSpace(inputTextResponse.ResponseCode)
                   ? inputTextResponse.ResponseCode
                   : "No response code returned";
                throw new InvalidOperationException(string.Format("Error from payment terminal: {0}.", messageLog));
            }
            catch (Exception ex)
            {
                Log.Error(ex);
                throw new Exception("Payment request has errored. Please try again or use another form of payment.");
            }
        }

        public async Task<decimal> GetTipAsync(Payment payment)
        {
            try
            {
                // Clears any message currently shown on the terminal before the tip prompt is
                // sent.
                await _client.CancelMessage(new CancelMessageRequest()).ConfigureAwait(false);

                // Each of the first three percentages is read in its own try. A list with fewer
                // entries, or a missing list, leaves the missing options at 0 instead of failing
                // the whole prompt.
                var suggestedTips = Common.Utils.ServerSystemSetting.SuggestedGratuityPercentages;

                decimal option1 = 0;
                decimal option2 = 0;
                decimal option3 = 0;

                try
                {
                    option1 = suggestedTips[0];
                }
                catch (Exception)
                {
                    // defaul to 0 if missing
                    option1 = 0;
                }

                try
                {
                    option2 = suggestedTips[1];
                }
                catch (Exception)
                {
                    // defaul to 0 if missing
                    option2 = 0;
                }

                try
                {
                    option3 = suggestedTips[2];
                }
                catch (Exception)
                {
                    // defaul to 0 if missing
                    option3 = 0;
                }


                // Button 1 always means no tip. Buttons 2 to 4 show the percentage rounded to a
                // whole number over the tip amount rounded to cents: for a 40.00 payment and 18%,
                // the button reads "18%" and "$7.20".
                var inputTipRequest = new InputTipRequest
                {
                    Title = $"TIP% FOR ${payment.Amount}",
                    ButtonName1 = "No Tip",
                    ButtonName2 = $"\r    {Math.Round(option1, 0)}%\r\n ${Math.Round((option1 / 100) * payment.Amount, 2)} ",
                    ButtonName3 = $"\r    {Math.Round(option2, 0)}%\r\n ${Math.Round((option2 / 100) * payment.Amount, 2)} ",
                    ButtonName4 = $"\r    {Math.Round(option3, 0)}%\r\n ${Math.Round((option3 / 100) * payment.Amount, 2)} ",
                    Timeout = MINIMUM_INPUT_ACCOUNT_TIMEOUT_MS
                };

                var tipResponse = await _client.InputTipAsync(inputTipRequest).ConfigureAwait(false);

                PAXLogging.LogInputTipResponse(tipResponse);

                // A successful reply with a button number returns a tip amount. A failed or blank
                // reply falls through to the -1 below, which keeps it distinct from an explicit
                // no-tip 0. Button "2" with 18% on 40.00 returns Math.Round(0.18 × 40.00, 2) =
                // 7.20. This is the same formula as the label, so the returned tip matches what
                // was shown; midpoints use Math.Round's default to-even rule.
                if (tipResponse.ResponseCode == Constants.RESPONSE_CODE_SUCCESS &&
                    !string.IsNullOrWhiteSpace(tipResponse.ButtonNumber))
                {
                    switch (tipResponse.ButtonNumber)
                    {
                        //no tip
                        case "1":
                            return 0;
                        //option 1 is selected
                        case "2":
                            return Math.Round((option1 / 100) * payment.Amount, 2);
                        //option 2 is selected
                        case "3":
                            return Math.Round((option2 / 100) * payment.Amount, 2);
                        //option 3 is selected
                        case "4":
                            return Math.Round((option3 / 100) * payment.Amount, 2);
                        // A button number outside 1 to 4 is treated as no tip.
                        default:
                            return 0;
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex);
                throw new Exception("Payment request has errored. Please try again or use another form of payment.");
            }

            //invalid response was returned so -1 is sent back
            return -1m;
        }

        /// <summary>
        /// Returns a user friendly message when InputAccount fails with a non successful response
        /// </summary>
        /// <param name="inputAccountResponse"></param>
        /// <returns></returns>
        private string GetUnderlyingError(InputAccountResponse inputAccountResponse)
        {
            var errorMessage = string.Empty;
            // Maps cancel and timeout codes to fixed sentences. Any other code reports the
            // terminal's message, or "No response code returned" when that message is blank. The
            // result only feeds an exception that GetGiftCardNumberAsync catches and logs.
            switch (inputAccountResponse.ResponseCode)
            {
                case Constants.RESPONSE_CODE_CANCELLED_BY_USER:
                    errorMessage = "Payment request has been canceled. Please try again or use another form of payment.";
                    break;
                case Constants.RESPONSE_CODE_TIMED_OUT:
                    errorMessage = "Payment request has timed out. Please try again or use another form of payment.";
                    break;
                default:
                    errorMessage = string.IsNullOrWhiteSpace(inputAccountResponse.ResponseMessage) ? "No response code returned" : string.Format(String.Format("Error from payment terminal: {0}.", inputAccountResponse.ResponseMessage));
                    break;
            }

            return errorMessage;
        }
    }
}
