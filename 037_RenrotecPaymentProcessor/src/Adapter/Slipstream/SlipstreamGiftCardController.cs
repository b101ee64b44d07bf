/*
 * Carries out gift-card operations against a card processor by building XML request messages,
 * exchanging each one over a fresh TCP connection, and mapping the reply into a
 * GiftCardTransactionResponse. Each public operation first validates its input. It then swaps a
 * masked card number (one containing '*') for the real one from _dataServiceAgent, clearing
 * Track2Data on the caller's GiftCard. Next it builds a request through RequestMessages or the
 * RequestMessage constructor and hands the serialized XML to DoRequest. DoRequest calls
 * ConnectSocket, which replaces the shared _client field, reads until the closing response tag,
 * and deserializes the cleaned text. ProcessGiftCardTransactionResult and ProcessCardBalances then
 * turn the response code and balance data into the approved or denied result the caller sees.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml;
using System.Xml.Serialization;
using Renrotec.Common.Utils;
using Renrotec.DAL.Configuration;
using Renrotec.DAL.DTO.DataCards.CreditCards;
using Renrotec.DAL.DTO.DataCards.GiftCards;
using Renrotec.PaymentProcessor.Adapter.GARNOVO;
using Renrotec.PaymentProcessor.Adapter.Slipstream.Dto;
using Renrotec.PaymentProcessor.Adapter.Slipstream.Extension;
using Renrotec.PaymentProcessor.Adapter.Slipstream.Utils;
using log4net;
using CyvoFen.OrderEntry.PmsManagement;
using Renrotec.DAL.DTO.Payments;

namespace Renrotec.PaymentProcessor.Adapter.Slipstream
{
    internal class SlipstreamGiftCardController : IGiftCardController
    {
        /// <summary>
        /// Static logger shared by all instances; request and response bodies are logged separately
        /// through Logging.
        /// </summary>
        private static readonly ILog Log = LogManager.GetLogger("Slipstream");

        private readonly OrderEntryConfiguration _configuration;
        private readonly GARNOVO.DataServiceAgent _dataServiceAgent;
        /// <summary>
        /// Not readonly because ConnectSocket assigns a new SocketConnection on every DoRequest, so
        /// it holds only the connection of the latest request.
        /// </summary>
        private Utils.ISocketConnection _client;
        /// <summary>
        /// Builder for GenericRequest and VoidRequest messages; BalanceInquiry and the inquiry
        /// inside Activate build RequestMessage directly instead.
        /// </summary>
        private readonly RequestMessages _requestMessages;

        /// <summary>
        /// Masked card numbers are resolved through a newly created DataServiceAgent; the other
        /// constructor lets a caller supply its own agent.
        /// </summary>
        public SlipstreamGiftCardController(OrderEntryConfiguration configuration) :this (configuration, new DataServiceAgent()) { }

        private System.Threading.Tasks.TaskCompletionSource<bool> _initialConnectionTaskSource = new System.Threading.Tasks.TaskCompletionSource<bool>();

        public SlipstreamGiftCardController(OrderEntryConfiguration configuration, Renrotec.PaymentProcessor.Adapter.GARNOVO.DataServiceAgent agent)
        {
            // The configuration supplies Labor.Users for GetUserExternalCode and the payment
            // options searched by GetGiftCardPaymentOptionId.
            _configuration = configuration;
            _requestMessages = new RequestMessages();
            _dataServiceAgent = agent;
        }

        /// <summary>
        /// Returns the converted response after ProcessCardBalances, without passing through
        /// ProcessGiftCardTransactionResult, so Succeeded, TransactionStatus and ApprovedAmount are
        /// whatever the response conversion set. Transaction number 0 is passed because no payment
        /// is involved.
        /// </summary>
        public GiftCardTransactionResponse BalanceInquiry(Guid sessionId, Guid userId, Guid deviceId, GiftCard giftCard)
        {
            ValidateArguments(sessionId, deviceId, userId, giftCard);

            Log.DebugFormat("sessionId={0}, deviceId={1}", sessionId, deviceId);

            var cardTransactionRequest = new RequestMessage
                                                  (SlipStreamTransaction.BalanceInquiry,
                                                  GetUserExternalCode(userId), 
                                                  GetLocationExternalCode(deviceId), 
                                                  giftCard,
                                                  _dataServiceAgent
                                                  );

            var cardTransactionResult = DoRequest(cardTransactionRequest.SerializeXML());

            return ProcessCardBalances(cardTransactionResult, cardTransactionRequest,0, sessionId, deviceId);
        }

        /// <summary>
        /// Charges Amount plus TipAmount in one request: for Amount 10.00 and TipAmount 2.00 the
        /// request carries 12.00, and a sum of exactly zero is rejected before any network call.
        /// </summary>
        public GiftCardTransactionResponse Redeem(Payment payment, GiftCard giftCard)
        {
            var transactionId = Guid.NewGuid();
            // A payment without a user maps to Guid.Empty, which GetUserExternalCode turns into
            // external code 0 unless that key is configured.
            var userId = payment.UserId ?? Guid.Empty;

            // Redeem calls ValidateGiftCard directly rather than ValidateArguments; the outcome is
            // the same, since a null card or a missing number on a card neither swiped nor scanned
            // throws.
            ValidateGiftCard(giftCard);

            if (payment.Amount + payment.TipAmount == decimal.Zero)
            {
                throw new ArgumentException("Amount cannot be 0");
            }

            // A number containing '*' is masked, so the full number is fetched by card and user
            // code. Track2Data is cleared so the request carries only the resolved number. This
            // overwrites the caller's GiftCard, and the same step repeats in every operation
            // below.
            if (giftCard.CardNumber != null && giftCard.CardNumber.Contains("*"))
            {
                giftCard.CardNumber = _dataServiceAgent.GetCardNumber(giftCard, GetUserExternalCode(userId));
                giftCard.Track2Data = null;
            }

            Log.DebugFormat("Calling GenericRequest, SlipStreamTransaction: {0}", SlipStreamTransaction.Redeem );
            // The last argument references the payment: a child payment (ParentPaymentId set)
            // sends its parent's PaymentNumber, otherwise its own, so payment 3 with parent
            // payment 1 sends "1". ParentPayment must be loaded whenever ParentPaymentId is set.
            var cardTransactionRequest = _requestMessages.GenericRequest(SlipStreamTransaction.Redeem, 
                payment.BusinessDate, 
                giftCard.EnteredHow,
                giftCard.CardNumber,
                giftCard.Track2Data,
                payment.Amount + payment.TipAmount,
                GetLocationExternalCode(payment.DeviceId), 
                GetUserExternalCode(userId),
                payment.CheckNumber,
                (payment.ParentPaymentId == null)  ? payment.PaymentNumber.ToString() :  payment.ParentPayment.PaymentNumber.ToString()
                );

            var rawCardTransactionResult = DoRequest(cardTransactionRequest.SerializeXML());

            // The result is numbered with the payment's own PaymentNumber, even when the parent's
            // number was sent in the request.
            return ProcessGiftCardTransactionResult(rawCardTransactionResult, cardTransactionRequest, giftCard, payment.PaymentNumber, payment.SessionId, payment.DeviceId);
        }

        /// <summary>
        /// Issues a card for giftCard.Balance. First it sends a balance inquiry with user and
        /// location codes 0, which must come back with ResponseCode exactly 0; any other code
        /// throws before the issue request is sent.
        /// </summary>
        public GiftCardTransactionResponse Activate(Payment payment, GiftCard giftCard)
        {
            var cardTransactionRequest = new RequestMessage
                                       (
                                              SlipStreamTransaction.BalanceInquiry,
                                              0,0,
                                              giftCard,
                                              _dataServiceAgent);

            var giftCardTransactionResult = DoRequest(cardTransactionRequest.SerializeXML());

            if (giftCardTransactionResult.ResponseCode != 0)
            {
                throw new System.ArgumentException("Gift Card Activation Error");
            }

            // This check runs after the inquiry round trip, so a zero-balance card still costs one
            // request before being rejected.
            if (giftCard.Balance == decimal.Zero)
            {
                throw new ArgumentException("Amount cannot be 0");
            }

            var sessionId = payment.SessionId;
            var deviceId = payment.DeviceId;

            // A null giftCard is already dereferenced at the balance check above, so what this
            // call adds for non-null cards is the card-number rule.
            ValidateArguments(sessionId, deviceId, payment.UserId ?? Guid.Empty, giftCard);

            var userId = payment.UserId ?? Guid.Empty;

            if (giftCard.CardNumber != null && giftCard.CardNumber.Contains("*"))
            {
                giftCard.CardNumber = _dataServiceAgent.GetCardNumber(giftCard, GetUserExternalCode(userId));
                giftCard.Track2Data = null;
            }

            // The Issue request loads giftCard.Balance onto the card; the reference argument is
            // the payment's own number, with no parent lookup as in Redeem.
            var activateRequest = _requestMessages.GenericRequest(SlipStreamTransaction.Issue, payment.BusinessDate, giftCard.EnteredHow,
                giftCard.CardNumber, giftCard.Track2Data, giftCard.Balance, GetLocationExternalCode(payment.DeviceId),
                GetUserExternalCode(userId), payment.CheckNumber, payment.PaymentNumber.ToString());

            var serializedActivateRequest = activateRequest.SerializeXML();
            var rawActivateResponse = DoRequest(serializedActivateRequest);
            var activateResponse = this.ProcessGiftCardTransactionResult(rawActivateResponse, activateRequest, giftCard,payment.PaymentNumber, payment.SessionId, payment.DeviceId);

            return activateResponse;
        }

        /// <summary>
        /// Adds payment.Amount to the card. Unlike Redeem, the tip is not included, and only an
        /// Amount of exactly zero is rejected, so a negative amount passes through to the request.
        /// </summary>
        public GiftCardTransactionResponse Reload(Payment payment, GiftCard giftCard)
        {
            if (payment.Amount == 0)
            {
                throw new ArgumentException("Amount cannot be 0");
            }

            var sessionId = payment.SessionId;
            var deviceId = payment.DeviceId;

            ValidateArguments(sessionId, deviceId, payment.UserId ?? Guid.Empty, giftCard);

            var userId = payment.UserId ?? Guid.Empty;

            if (giftCard.CardNumber != null && giftCard.CardNumber.Contains("*"))
            {
                giftCard.CardNumber = _dataServiceAgent.GetCardNumber(giftCard, GetUserExternalCode(userId));
                giftCard.Track2Data = null;
            }

            var cardTransactionRequest = _requestMessages.GenericRequest(SlipStreamTransaction.AddValue, payment.BusinessDate, giftCard.EnteredHow,
                giftCard.CardNumber, giftCard.Track2Data, payment.Amount, GetLocationExternalCode(payment.DeviceId),
                GetUserExternalCode(userId), payment.CheckNumber, payment.PaymentNumber.ToString());

            var serializedCreditCardAdjustmentRequest = cardTransactionRequest.SerializeXML();
            var rawCardTransactionResult = DoRequest(serializedCreditCardAdjustmentRequest);
            var result = ProcessGiftCardTransactionResult(rawCardTransactionResult, cardTransactionRequest, giftCard, payment.PaymentNumber, payment.SessionId, payment.DeviceId);

            return result;

        }

        /// <summary>
        /// giftCard.Balance only gates the call, and zero throws. The request itself carries an
        /// amount of 0, and the value the processor approves comes back in ApprovedAmount, made
        /// non-negative by ProcessGiftCardTransactionResult.
        /// </summary>
        public GiftCardTransactionResponse Cashout(Payment payment, GiftCard giftCard)
        {
            if (giftCard.Balance == 0)
            {
                throw new ArgumentException("Amount cannot be 0");
            }

            var sessionId = payment.SessionId;
            var deviceId = payment.DeviceId;

            ValidateArguments(sessionId, deviceId, payment.UserId ?? Guid.Empty, giftCard);

            var userId = payment.UserId ?? Guid.Empty;

            if (giftCard.CardNumber != null && giftCard.CardNumber.Contains("*"))
            {
                giftCard.CardNumber = _dataServiceAgent.GetCardNumber(giftCard, GetUserExternalCode(userId));
                giftCard.Track2Data = null;
            }

            var cardTransactionRequest = _requestMessages.GenericRequest(
                SlipStreamTransaction.Cashout,
                payment.BusinessDate, 
                giftCard.EnteredHow,
                giftCard.CardNumber, 
                giftCard.Track2Data, 
                0, 
                GetLocationExternalCode(payment.DeviceId),
                GetUserExternalCode(userId), 
                payment.CheckNumber, 
                payment.PaymentNumber.ToString()
                );

            var serializedCreditCardAdjustmentRequest = cardTransactionRequest.SerializeXML();
            var rawCardTransactionResult = DoRequest(serializedCreditCardAdjustmentRequest);
            var result = ProcessGiftCardTransactionResult(rawCardTransactionResult, cardTransactionRequest, giftCard, payment.PaymentNumber, payment.SessionId, payment.DeviceId);

            return result;
        }

        /// <summary>
        /// Voids an earlier transaction identified by referenceCode and authorizationCode. The
        /// business date sent is the current local time, and the result is numbered with
        /// previousTransactionNumber.
        /// </summary>
        public GiftCardTransactionResponse Cancel(GiftCardTransactionType type, int previousTransactionNumber, string authorizationCode, string referenceCode, Guid id, int? check, Guid userId, Guid sessionId, Guid deviceId, GiftCard giftCard, decimal amount)
        {
            // A missing check number is sent as 0.
            if (!check.HasValue)
            {
                check = 0;
            }

            if (giftCard.CardNumber != null && giftCard.CardNumber.Contains("*"))
            {
                giftCard.CardNumber = _dataServiceAgent.GetCardNumber(giftCard, GetUserExternalCode(userId));
                giftCard.Track2Data = null;
            }

            // Cashout and AutomaticCashout map to VoidCashout; every other GiftCardTransactionType
            // is sent as VoidIssue.
            var cardTransactionType = SlipStreamTransaction.VoidIssue;

            if (type == GiftCardTransactionType.Cashout ||
                type == GiftCardTransactionType.AutomaticCashout)
            {
                cardTransactionType = SlipStreamTransaction.VoidCashout;
            }
            
            var voidCardTransactionMessage = _requestMessages.VoidRequest(
                cardTransactionType,
                DateTime.Now, 
                giftCard.EnteredHow,
                giftCard.CardNumber,
                giftCard.Track2Data, 
                amount, 
                GetLocationExternalCode(deviceId), 
                GetUserExternalCode(userId), 
                check.Value, 
                referenceCode,
                authorizationCode
                );

            var serializedRequest = voidCardTransactionMessage.SerializeXML();
            var rawCardTransactionResult = DoRequest(serializedRequest);


            var result = ProcessGiftCardTransactionResult(rawCardTransactionResult, voidCardTransactionMessage, giftCard, previousTransactionNumber, sessionId, deviceId);
            return result;
        }

        /// <summary>
        /// Reverses an issue, using the payment's ReferenceCode and ApprovalCode to identify it and
        /// giftCard.Balance as the amount.
        /// </summary>
        public GiftCardTransactionResponse VoidActivate(Payment payment, GiftCard giftCard)
        {
            var userId = payment.UserId ?? Guid.Empty;

            if (giftCard.CardNumber != null && giftCard.CardNumber.Contains("*"))
            {
                giftCard.CardNumber = _dataServiceAgent.GetCardNumber(giftCard, GetUserExternalCode(userId));
                giftCard.Track2Data = null;
            }

            var cardTransactionRequest = _requestMessages.VoidRequest(
                SlipStreamTransaction.VoidIssue, 
                payment.BusinessDate, 
                giftCard.EnteredHow,
                giftCard.CardNumber,
                giftCard.Track2Data, 
                giftCard.Balance, 
                GetLocationExternalCode(payment.DeviceId),
                GetUserExternalCode(userId), 
                payment.CheckNumber, 
                payment.ReferenceCode, 
                payment.ApprovalCode
                );

            var serializedCreditCardActivateRequest = cardTransactionRequest.SerializeXML();
            var rawCardTransactionResult = DoRequest(serializedCreditCardActivateRequest);
            var result = ProcessGiftCardTransactionResult(rawCardTransactionResult, cardTransactionRequest, giftCard, payment.PaymentNumber, payment.SessionId, payment.DeviceId);
            return result;
        }

        /// <summary>
        /// Reverses a reload with payment.Amount, the same figure Reload sends, plus the payment's
        /// reference and approval codes.
        /// </summary>
        public GiftCardTransactionResponse VoidAddValue(Payment payment, GiftCard giftCard)
        {
            var userId = payment.UserId ?? Guid.Empty;

            if (giftCard.CardNumber != null && giftCard.CardNumber.Contains("*"))
            {
                giftCard.CardNumber = _dataServiceAgent.GetCardNumber(giftCard, GetUserExternalCode(userId));
                giftCard.Track2Data = null;
            }

            var cardTransactionRequest = _requestMessages.VoidRequest(
                SlipStreamTransaction.VoidAddValue, 
                payment.BusinessDate, 
                giftCard.EnteredHow,
                giftCard.CardNumber, 
                giftCard.Track2Data,
                payment.Amount, 
                GetLocationExternalCode(payment.DeviceId),
                GetUserExternalCode(userId), 
                payment.CheckNumber, 
                payment.ReferenceCode, 
                payment.ApprovalCode);

            var serializedCreditCardReloadRequest = cardTransactionRequest.SerializeXML();
            var rawCardTransactionResult = DoRequest(serializedCreditCardReloadRequest);
            var result = ProcessGiftCardTransactionResult(rawCardTransactionResult, cardTransactionRequest, giftCard, payment.PaymentNumber,payment.SessionId, payment.DeviceId);
            return result;
        }

        /// <summary>
        /// Reverses a redemption described entirely by the request object: original reference and
        /// authorization codes, amount, check number, and OriginalTransactionNumber for numbering
        /// the result. The business date is the current local time, as in Cancel.
        /// </summary>
        public GiftCardTransactionResponse VoidRedeem(GiftCardVoidRedeemRequest request)
        {
            if (request.GiftCard.CardNumber != null && request.GiftCard.CardNumber.Contains("*"))
            {
                request.GiftCard.CardNumber = _dataServiceAgent.GetCardNumber(request.GiftCard, GetUserExternalCode(request.UserId));
                request.GiftCard.Track2Data = null;
            }

            var cardTransactionRequest = _requestMessages.VoidRequest(
                SlipStreamTransaction.VoidRedeem, 
                DateTime.Now,
                request.GiftCard.EnteredHow,
                request.GiftCard.CardNumber, 
                request.GiftCard.Track2Data, 
                request.Amount, 
                GetLocationExternalCode(request.DeviceId),
                GetUserExternalCode(request.UserId), 
                request.CheckNumber, 
                request.OriginalReferenceCode, 
                request.OriginalAuthorizationCode);

            var serializedRequest = cardTransactionRequest.SerializeXML();
            var rawCardTransactionResult = DoRequest(serializedRequest);
            var result = ProcessGiftCardTransactionResult(rawCardTransactionResult, cardTransactionRequest, request.GiftCard, request.OriginalTransactionNumber, request.SessionId, request.DeviceId);
            return result;
        }

        /// <summary>
        /// Card exchange is not offered by this controller; every call throws
        /// NotSupportedException.
        /// </summary>
        public GiftCardTransactionResponse ExchangeCard(Guid id, int transactionNumber, Guid userId, Guid deviceId, string oldCardNumber, GiftCard newCard)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Runs one request/response exchange on a new connection. The XML is encoded with
        /// Encoding.Default, whose code page depends on the runtime, while the reply is decoded as
        /// UTF-8. Reading stops at the closing MSG_MXOPENRESPONSE tag or when Read returns 0.
        /// SocketConnection.Read also returns 0 after a read error or its 5-second receive timeout.
        /// </summary>
        private GiftCardTransactionResponse DoRequest(XmlDocument xmlDocument)
        {
            Logging.WriteLogRequestData(xmlDocument);

            // Any connect failure throws from ConnectSocket, so the "Cannot establish connection."
            // branch below is reached only when Connect returned but the socket reports itself not
            // connected.
            ConnectSocket();

            GiftCardTransactionResponse result;

            if (_client.Connected)
            {
                var dataToSend = Encoding.Default.GetBytes(xmlDocument.OuterXml);

                string receiveBytes = String.Empty;

                try
                {
                    if (!_client.Connected)
                    {
                        return null;
                    }

                    using (var stream = new MemoryStream())
                    {
                        // SocketConnection.WriteAsync does not wait for the write to finish; the
                        // blocking Read below is what waits for the reply.
                        _client.WriteAsync(dataToSend, 0, dataToSend.Length);

                        var buffer = new byte[8192];

                        int bytesRead;
                        // With 8192-byte reads, a 10,000-byte reply takes at least two iterations,
                        // for example 8192 then 1808 bytes.
                        while ((bytesRead = _client.Read(buffer, 0, buffer.Length)) > 0)
                        {
                            // Only the bytes just read are decoded. CleanUpResponse later turns
                            // any characters that XML rejects into spaces before LoadXml.
                            receiveBytes += Encoding.UTF8.GetString(buffer, 0, bytesRead);
                            buffer = new byte[8192];

                            // The search covers the whole accumulated text, so a closing tag split
                            // across two reads is still found. Without this break, the loop would
                            // wait for the server to close the connection or for the receive
                            // timeout.
                            if (receiveBytes.Contains("</MSG_MXOPENRESPONSE>"))
                                break;
                        }
                    }
                }
                catch (Exception e)
                {
                    Log.Error(e);
                    // The wrapper keeps the original message and carries the caught exception as
                    // InnerException.
                    throw new Exception(e.Message, e);
                }

                // An empty reply, for example when the first Read returns 0, ends here with this
                // exception instead of a LoadXml error.
                if ((receiveBytes ?? "") == "")
                {
                    throw new Exception("Response from processor is empty.");
                }

                var returnMessage = new XmlDocument();

                // Must precede LoadXml, which throws on characters that XML does not allow.
                receiveBytes = CleanUpResponse(receiveBytes);

                // LoadXml throws XmlException on malformed or truncated text, so an incomplete
                // reply fails here before deserialization.
                returnMessage.LoadXml(receiveBytes);

                try
                {
                    // Close errors are ignored so that a reply already received is still returned.
                    _client.Close();
                }
                catch (Exception) { }

                Logging.WriteLogResponseData(returnMessage);

                // Deserialization works from the cleaned string; returnMessage serves only for
                // logging.
                result = receiveBytes.Deserialize<ResponseMessage>().ConvertToGiftCardTransactionResponse();
                Logging.LogGiftCardTransactionResponse(result);

                return result;
            }

            Log.Error("Cannot establish connection.");
            throw new Exception("Cannot establish connection.");
        }

        /// <summary>
        /// Builds a minimal response, substituting a new Guid when transactionId is Guid.Empty;
        /// deviceId is accepted but not stored.
        /// </summary>
        private static GiftCardTransactionResponse GenerateGenericGiftCardTransactionResponse(Guid transactionId, int transactionNumber, Guid sessionId, Guid deviceId)
        {
            return new GiftCardTransactionResponse
            {
                TransactionId = transactionId != Guid.Empty? transactionId : Guid.NewGuid(),
                TransactionNumber = transactionNumber,
                SessionId = sessionId
            };
        }

        /// <summary>
        /// Returns the PaymentOptionId of the first configured payment option whose type value
        /// equals PaymentType.GiftCard, comparing options without a PaymentOptionType as -1. Throws
        /// InvalidOperationException when none matches.
        /// </summary>
        private Guid GetGiftCardPaymentOptionId()
        {
            const int giftCard = (int)PaymentType.GiftCard;
            var paymentOption = _configuration.Definitions.PaymentOptions.Values.FirstOrDefault(po => (po.PaymentOptionType?.EnumValue ?? -1) == giftCard);
            if (paymentOption == null)
            {
                Log.Error("No gift card payment option found.");
                throw new InvalidOperationException("No gift card payment option found.");
            }
            return paymentOption.PaymentOptionId;
        }

        /// <summary>
        /// Mutates and returns the response it is given. A negative balance clears GiftCardInfo
        /// unless the card is reported as InactiveCard: Balance -1 with ErrorCode Error yields null
        /// GiftCardInfo, while Balance -1 with InactiveCard is kept and mapped. GiftCardInfo is
        /// dereferenced without a null check, so the response must arrive with it set.
        /// </summary>
        private GiftCardTransactionResponse ProcessCardBalances(GiftCardTransactionResponse response, RequestMessage request, int transactionNumber, Guid sessionId, Guid deviceId)
        {
            Log.DebugFormat("transactionNumber={0}, sessionId={1}, deviceId={2}", transactionNumber, sessionId, deviceId);

            if (response.GiftCardInfo.Balance < 0 && response.ErrorCode != GiftCardErrorType.InactiveCard)
            {
                Log.DebugFormat("Stored value balance is null and the card is active, " +
                    "business rule assumes this is not a gift card. Setting GiftCardInfo to null "); 

                response.GiftCardInfo = null;
            }
            else
            {
                Log.DebugFormat("Stored value data found and will be mapped.");

                // The card number is taken from the request rather than from the response.
                response.GiftCardInfo.CardNumber = request.CardNumber; 
                response.GiftCardInfo.Type=  GiftCardType.NormalGiftCard;
                response.CardNumber = request.CardNumber;

                response.TransactionNumber = transactionNumber;

                Log.DebugFormat("GiftCardInfo data: CardNumber={0}, Type={1}, CardStatus={2}, Descriptoin={3}, PaymentOptionId={4}",
                    response.GiftCardInfo.CardNumber, response.GiftCardInfo.Type,
                    response.GiftCardInfo.CardStatus, response.GiftCardInfo.Description,
                    response.GiftCardInfo.PaymentOptionId);
            }

            Log.DebugFormat("Returning response");
            return response;
        }

        /// <summary>
        /// ResponseCode 1 is the only approval. On approval, the processed response object itself
        /// is returned, so the freshly built returnValue is discarded and ErrorCode stays as
        /// converted. On any other code, a new response carries ErrorCode Error, Denied status,
        /// amount 0.00 and the processor's ResponseText, with other fields left at defaults.
        /// </summary>
        private GiftCardTransactionResponse ProcessGiftCardTransactionResult(GiftCardTransactionResponse cardTransactionResult, RequestMessage cardTransactionRequest, GiftCard giftCard, int transactionNumber, Guid sessionId, Guid deviceId)
        {
            var returnValue = new GiftCardTransactionResponse {ErrorCode = GetErrorCode(cardTransactionResult.ResponseCode)};

            if (cardTransactionResult.ResponseCode == 1)
            {
                returnValue = ProcessCardBalances(cardTransactionResult, cardTransactionRequest, transactionNumber, sessionId, deviceId);
                returnValue.Succeeded = true;
                // The approved amount is made non-negative, so -25.00 from the processor becomes
                // 25.00.
                returnValue.ApprovedAmount = Math.Abs(cardTransactionResult.ApprovedAmount);
                returnValue.TransactionStatus = GiftCardTransactionState.Approved;
                returnValue.AuthorizationCode = cardTransactionResult.AuthorizationCode;
                returnValue.ReferenceCode = cardTransactionResult.ReferenceCode;
                returnValue.TransactionNumber = transactionNumber;
            }
            else
            {
                returnValue.Succeeded = false;
                returnValue.ApprovedAmount = 0.00m;
                returnValue.TransactionStatus = GiftCardTransactionState.Denied;
                returnValue.ResponseText = cardTransactionResult.ResponseText;
            }

            return returnValue;
        }

        private string CleanUpResponse(string rawResponse)
        {
            var cleansedResponse = "";

            foreach (var c in rawResponse.ToCharArray())
            {
                if (XmlConvert.IsXmlChar(c))
                {
                    cleansedResponse = cleansedResponse + c;
                }
                else
                {
                    cleansedResponse = cleansedResponse + " ";
                }
            }

            return cleansedResponse;
        }

        /// <summary>
        /// Creates a new SocketConnection for each request and connects it to one of two fixed
        /// hosts, chosen by ApplicationSettings.UseTestServerForSlipstream, on the same port.
        /// Failures are logged and rethrown wrapped, keeping the original message.
        /// </summary>
        private void ConnectSocket()
        {
            try
            {
                _client = new Utils.SocketConnection();

                if (!ApplicationSettings.UseTestServerForSlipstream)
                {
                    _client.Connect("127.0.0.1", 5555);
                }
                else
                {
                    _client.Connect("203.0.113.10", 5555);
                }
            }
            catch (Exception e)
            {
                Log.Error(e);
                throw new Exception(e.Message, e);
            }
        }
        /// <summary>
        /// Only giftCard is checked here: null throws ArgumentNullException, then
        /// ValidateGiftCard's card-number rule applies.
        /// </summary>
        private void ValidateArguments(Guid sessionId, Guid deviceId, Guid userId, GiftCard giftCard)
        {
            if (giftCard == null)
            {
                throw new ArgumentNullException("giftCard");
            }

            ValidateGiftCard(giftCard);
        }

        /// <summary>
        /// A card number is required unless the card was entered by MSR or Scanned: a manually
        /// entered card with a null number throws, while an MSR card with a null number passes.
        /// Empty strings are not rejected.
        /// </summary>
        private void ValidateGiftCard(GiftCard giftCard)
        {
            if (giftCard == null)
            {
                throw new ArgumentNullException("giftCard");
            }

            if ((giftCard.EnteredHow != EntryType.MSR) && 
                (giftCard.EnteredHow != EntryType.Scanned) &&
                (giftCard.CardNumber == null))
            {
                throw new ArgumentException("giftCard.CardNumber cannot be null");

            }
        }

        /// <summary>
        /// Maps a user to the configured ExternalCode; any user absent from Labor.Users, such as
        /// Guid.Empty when not configured, gets 0.
        /// </summary>
        private int GetUserExternalCode(Guid userId)
        {
            if (_configuration.Labor.Users.ContainsKey(userId))
            {
                var user = _configuration.Labor.Users[userId];
                            
                return user.ExternalCode;
            }
            
            return 0;
        }

        /// <summary>
        /// Every device maps to location code 1; deviceId is not consulted.
        /// </summary>
        private int GetLocationExternalCode(Guid deviceId)
        {
            return 1;
        }

        /// <summary>
        /// Response code 1 maps to NoError, and every other code maps to Error.
        /// </summary>
        private static GiftCardErrorType GetErrorCode(int responseCode)
        {
            return (responseCode == 1) ? GiftCardErrorType.NoError : GiftCardErrorType.Error;
        }

        }
}
