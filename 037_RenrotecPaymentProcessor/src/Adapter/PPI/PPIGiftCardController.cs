/*
 * Connects the gift card controller interface to a PPI gift card gateway. Each public operation
 * checks its inputs and seeds a GiftCardTransactionResponse with session, transaction and card
 * data. It then builds a GiftCardRequest through one of the Create*Request helpers and passes both
 * to Send. Send pings the configured URL before sending; if no gateway response comes back, it
 * pings again and sends a QUERY for the same transaction id. Every gateway call goes through
 * SendTransactionWithReverseOnFailure, which sends a retried REVERSE when the call throws or
 * reports a Failed or Unknown state. TransferResult then copies codes, state, amounts and balance
 * onto the response and the caller's GiftCard. Voids and cancels are sent as opposite operations,
 * such as reloading to undo a redeem.
 */
#region

using System;
using System.Data;
using System.Globalization;
using System.Threading;
using Renrotec.DAL;
using Renrotec.DAL.DTO.Configuration;
using Renrotec.DAL.DTO.Configuration.Programs;
using Renrotec.DAL.DTO.Customer;
using Renrotec.DAL.DTO.DataCards;
using Renrotec.DAL.DTO.DataCards.GiftCards;
using Renrotec.DAL.DTO.Payments;
using Renrotec.DAL.Mapper.Payment;
using Renrotec.PaymentProcessor.MercuryDSI;
using log4net;
using Paygateway;
using Program = Renrotec.DAL.DTO.Configuration.Program;
using ProgramQualifier = Renrotec.DAL.DTO.Configuration.ProgramQualifier;
using Qualifier = Renrotec.DAL.DTO.Configuration.Qualifier;

#endregion

namespace Renrotec.PaymentProcessor.Adapter.PPI
{
    /// <summary>
    /// Callers provide ids, check number, device and amounts through a Payment or a request object.
    /// The GiftCard they pass is changed in place by TransferResult: its balance, swipe info,
    /// payment option and description are overwritten. After a call, that object shows the card as
    /// the gateway reported it.
    /// </summary>
    public class PPIGiftCardController : IGiftCardController
    {
        /// <summary>
        /// These exact, case-sensitive texts are compared with the gateway's TransactionState to
        /// decide on a reversal. IsTransactionSuccessful also refuses success when the state text
        /// is exactly the Unknown constant.
        /// </summary>
        private const string TRANSACTION_STATE_UNKNOWN = "Unknown";
        private const string TRANSACTION_STATE_FAILED = "Failed";

        /// <summary>
        /// Both fields are set once in the constructor and never change. PPI_URL is the address
        /// Send pings, using CreditCardConfiguration.SendTimeout, before each gateway call and
        /// before the follow-up query.
        /// </summary>
        private readonly string PPI_ACCOUNT_TOKEN;
        private readonly string PPI_URL;

        public PPIGiftCardController(string token, string httpPingUrl)
        {
            PPI_ACCOUNT_TOKEN = token;
            PPI_URL = httpPingUrl;
        }

        /// <summary>
        /// Looks up a transaction's state by sending a QUERY for the id through Send. There is no
        /// card and the session is Guid.Empty, so TransferResult skips every card update. If the
        /// gateway returns no state text, TransactionStatus keeps the value the new response object
        /// started with.
        /// </summary>
        public GiftCardTransactionState GetTransactionState(Guid id)
        {
            
            var response = new GiftCardTransactionResponse
            {
                SessionId = Guid.Empty,
                TransactionId = id,
                GiftCardInfo = null
            };

            // The query request carries the Guid in its default text form as TransactionId and has
            // no card data. Send hands back the same response object it was given, updated.
            response = Send(CreateQueryRequest(id), response);

            return response != null ? response.TransactionStatus : GiftCardTransactionState.Unknown;
        }

        public GiftCardTransactionResponse Activate(Payment activationPaymentRequest, GiftCard giftCard)
        {
            if (giftCard == null)
                throw new ArgumentNullException("Activate Method: Expecting non null giftCard parameter");

            // An untyped card is treated as Stored. The type matters later in Cancel, which undoes
            // a Stored activation with a cashout and any other activation with a redeem.
            if (giftCard.Type == GiftCardType.Unknown)
                giftCard.Type = GiftCardType.Stored;

            var response = new GiftCardTransactionResponse
                {
                    SessionId = activationPaymentRequest.SessionId,
                    TransactionId = activationPaymentRequest.PaymentId,
                    TransactionNumber = activationPaymentRequest.PaymentNumber,
                    GiftCardInfo = giftCard
                };

            // Activation is sent as a RELOAD of the card's current Balance; a card object holding
            // 25 goes out with ChargeTotal "25.00". CreateRequest prefers PaymentNumber over the
            // Guid as the gateway transaction id. Unlike Redeem, there is no check here that the
            // number is non-zero.
            return Send(CreateReloadRequest(response.TransactionId, response.TransactionNumber,
                                            activationPaymentRequest.CheckNumber, response.SessionId,
                                            activationPaymentRequest.DeviceId, giftCard, giftCard.Balance), response);
        }

        public GiftCardTransactionResponse Redeem(Payment payment, GiftCard giftCard)
        {
            if (giftCard == null)
                throw new ArgumentNullException("Redeem Method: Expecting non null giftCard parameter");

            // CreateRequest uses PaymentNumber as the gateway TransactionId, so a payment with
            // number 0 is rejected before any request is built or sent.
            if (payment.PaymentNumber == 0)
                throw new Exception("Payment cannot be processed, TransactionId is 0. Add the payment to the Session before processing.");

            var response = new GiftCardTransactionResponse
                {
                    SessionId = payment.SessionId,
                    TransactionId = payment.PaymentId,
                    TransactionNumber = payment.PaymentNumber,
                    GiftCardInfo = giftCard
                };

            // The charge includes the tip: Amount 20.00 plus TipAmount 3.50 is sent as "23.50".
            // VoidActivate and VoidAddValue rely on this same total.
            return Send(CreateRedeemRequest(response.TransactionId, response.TransactionNumber,
                                            payment.CheckNumber, response.SessionId,
                                            payment.DeviceId, giftCard, payment.Amount+payment.TipAmount), response);
        }

        public GiftCardTransactionResponse Reload(Payment payment, GiftCard giftCard)
        {
            if (giftCard == null)
                throw new ArgumentNullException("Reload Method: Expecting non null giftCard parameter");

            if (payment.PaymentNumber == 0)
                throw new Exception("Payment cannot be processed, TransactionId is 0. Add the payment to the Session before processing.");

            var response = new GiftCardTransactionResponse
                {
                    SessionId = payment.SessionId,
                    TransactionId = payment.PaymentId,
                    TransactionNumber = payment.PaymentNumber,
                    GiftCardInfo = giftCard
                };

            // Only Amount is reloaded. TipAmount is not added here, unlike in Redeem.
            return Send(CreateReloadRequest(response.TransactionId, response.TransactionNumber,
                                            payment.CheckNumber, response.SessionId,
                                            payment.DeviceId, giftCard, payment.Amount), response);
        }

        /// <summary>
        /// VoidRedeem uses this overload. The Guid is kept only as the response's TransactionId.
        /// The gateway transaction id comes from request.TransactionNumber, because CreateRequest
        /// prefers the number.
        /// </summary>
        public GiftCardTransactionResponse Reload(Guid transactionId, GiftCardReloadRequest request)
        {
            if (request.GiftCard == null)
                throw new ArgumentNullException("Reload Method: Expecting non null giftCard parameter");

            // This is the same zero guard as in the Payment overloads, applied to
            // TransactionNumber because that number becomes the gateway transaction id.
            if (request.TransactionNumber == 0)
                throw new Exception("Payment cannot be processed, TransactionNumber is 0. Add the payment to the Session before processing.");

            var response = new GiftCardTransactionResponse
                {
                    SessionId = request.SessionId,
                    TransactionId = transactionId,
                    TransactionNumber = request.TransactionNumber,
                    GiftCardInfo = request.GiftCard
                };
            var giftCardRequest = CreateReloadRequest(response.TransactionId, response.TransactionNumber,
                                            request.CheckNumber, response.SessionId,
                                            request.DeviceId, request.GiftCard, request.Amount);
            return Send(giftCardRequest, response);
        }

        public GiftCardTransactionResponse Cashout(Payment payment, GiftCard giftCard)
        {
            if (giftCard == null)
                throw new ArgumentNullException("Cashout Method: Expecting non null giftCard parameter");

            // Cashout has no PaymentNumber guard, so a payment numbered 0 is still sent with
            // gateway TransactionId "0".
            var response = new GiftCardTransactionResponse
                {
                    SessionId = payment.SessionId,
                    TransactionId = payment.PaymentId,
                    TransactionNumber = payment.PaymentNumber,
                    GiftCardInfo = giftCard
                };

            // The CASH_OUT request carries no ChargeTotal; only the card and ids are sent.
            return Send(CreateCashoutRequest(response.TransactionId, response.TransactionNumber,
                                             payment.CheckNumber, response.SessionId,
                                             payment.DeviceId, giftCard), response);
        }

        public GiftCardTransactionResponse VoidActivate(Payment payment, GiftCard giftCard)
        {
            // An activation is undone by redeeming the payment's Amount plus TipAmount from the
            // card. Redeem's null and zero-number checks apply.
            return Redeem(payment, giftCard);
        }

        public GiftCardTransactionResponse VoidAddValue(Payment payment, GiftCard giftCard)
        {
            // Works like VoidActivate: value added earlier is taken back by redeeming Amount plus
            // TipAmount.
            return Redeem(payment, giftCard);
        }

        public GiftCardTransactionResponse VoidRedeem(GiftCardVoidRedeemRequest request)
        {
            // A redeem is voided by reloading the same Amount under NewTransactionNumber. The
            // reload runs through Reload(Guid, request), so the zero-number guard applies to
            // NewTransactionNumber.
            var reloadRequest = new GiftCardReloadRequest
                {
                    TransactionNumber = request.NewTransactionNumber,
                    DeviceId = request.DeviceId,
                    UserId = request.UserId,
                    CheckNumber = request.CheckNumber,
                    SessionId = request.SessionId,
                    GiftCard = request.GiftCard,
                    Amount = request.Amount
                };
            // OriginalPaymentId becomes only the response's TransactionId. The returned response
            // therefore carries the original payment's id while the gateway sees the new number.
            var response = Reload(request.OriginalPaymentId, reloadRequest);
            return response;
        }

        public GiftCardTransactionResponse ExchangeCard(Guid id, int number, Guid userId, Guid deviceId, string oldCardNumber, GiftCard newCard)
        {
            throw new NotSupportedException();
        }

        public GiftCardTransactionResponse BalanceInquiry(Guid sessionId, Guid userId, Guid deviceId, GiftCard giftCard)
        {
            if (giftCard == null)
                throw new ArgumentNullException("giftCard");

            // A balance inquiry has no payment, so a fresh Guid becomes the transaction id and the
            // number stays 0. userId is not placed on the request.
            var response = new GiftCardTransactionResponse
                {
                    TransactionId = Guid.NewGuid(),
                    TransactionNumber = 0,
                    SessionId = sessionId,
                    GiftCardInfo = giftCard
                };

            // CreateBalanceRequest passes a null number and check. The gateway TransactionId is
            // therefore the fresh Guid's text, and OrderId is empty.
            return Send(CreateBalanceRequest(response.TransactionId, response.SessionId, deviceId, giftCard), response);
        }
         
        public GiftCardTransactionResponse Cancel(GiftCardTransactionType type, int number, string authorizationCode, string referenceCode, Guid id, int? check, Guid userId, Guid sessionId, Guid deviceId, GiftCard giftCard, decimal amount)
        {
            // If id is empty, the response gets a new Guid. The request builders below receive id
            // unchanged, but number is always given, so CreateRequest sends number as the gateway
            // TransactionId and the Guid never reaches the request.
            var response = new GiftCardTransactionResponse
                {
                    TransactionId = id != Guid.Empty ? id : Guid.NewGuid(),
                    TransactionNumber = number,
                    SessionId = sessionId,
                    GiftCardInfo = giftCard
                };

            switch (type)
            {
                // A Stored card is drained with a CASH_OUT carrying no amount; a card of any other
                // type has amount redeemed. giftCard must be non-null here because its Type is
                // read before any check.
                case GiftCardTransactionType.Activate:
                    return Send(giftCard.Type == GiftCardType.Stored
                                    ? CreateCashoutRequest(id, number, check, sessionId, deviceId, giftCard)
                                    : CreateRedeemRequest(id, number, check, sessionId, deviceId, giftCard, amount),
                                response);
                // A reload is undone by redeeming the same amount; cancelling a 10.00 reload sends
                // a 10.00 REDEEM.
                case GiftCardTransactionType.Reload:
                    return Send(CreateRedeemRequest(id, number, check, sessionId, deviceId, giftCard, amount), response);
                // Only Redeem uses the gateway's CANCEL charge type. Its PreviousChargeType is
                // filled from this type through ToPayGatewayTransactionType.
                case GiftCardTransactionType.Redeem:
                    return Send(CreateCancelRequest(id, number, check, type, sessionId, deviceId, giftCard), response);
                // A cashout is undone by reloading amount, so the caller has to pass the value
                // that was cashed out.
                case GiftCardTransactionType.Cashout:
                    return Send(CreateReloadRequest(id, number, check, sessionId, deviceId, giftCard, amount), response);
                // Authorize, Capture and any other type reach this branch and throw before
                // anything is sent.
                default:
                    throw new NotSupportedException(string.Format("CANCEL ( {0} )", type));
            }
        }

        /// <summary>
        /// Returns the response object it was given, filled in on every path. A failed ping becomes
        /// a Failed response rather than an exception. Exceptions raised inside TransferResult
        /// still propagate to the caller, for example from parsing ApprovedAmount or from a missing
        /// payment option record.
        /// </summary>
        public GiftCardTransactionResponse Send(GiftCardRequest request, GiftCardTransactionResponse response)
        {
            // If the first ping does not answer within SendTimeout, nothing is sent at all.
            if (WebUtility.IsServiceAvailable(PPI_URL, CreditCardConfiguration.SendTimeout))
            {
                // This returns null when the gateway call threw or returned null, after a reversal
                // attempt. Otherwise it returns the gateway's response, even one that was
                // reversed.
                var ppiResponse = SendTransactionWithReverseOnFailure(request);
                if (ppiResponse != null)
                {
                    TransferResult(ppiResponse, ref response);

                    // Codes other than 1 and 100 are also logged by LogTransactionError. By this
                    // point TransferResult has already marked such a response Failed.
                    if (!ResponseIsSuccessOrDecline(ppiResponse))
                    {
                        LogTransactionError(ppiResponse.ResponseCode);
                    }
                }
                else if (WebUtility.IsServiceAvailable(PPI_URL, CreditCardConfiguration.SendTimeout))
                {
                    // Since the RESPONSE was NULL, query PPI for the transaction response
                    var queryResponse = SendTransactionWithReverseOnFailure(CreateQueryRequest(request.TransactionId));
                    // The query reuses request.TransactionId as text, which is the payment number
                    // or Guid string of the original request. It also goes through the reversal
                    // wrapper. A null query result still passes through TransferResult, which then
                    // marks the response Failed.
                    TransferResult(queryResponse, ref response);

                    if (queryResponse != null && !ResponseIsSuccessOrDecline(queryResponse))
                    {
                        LogTransactionError(queryResponse.ResponseCode);
                    }
                }
                else
                {
                    // The second ping failed, so the original send's outcome is not known and no
                    // query is made. The response is marked Failed with a network error text.
                    response.TransactionStatus = GiftCardTransactionState.Failed;
                    response.Succeeded = false;
                    response.ResponseText = "Network Error:  Payment service is not reachable or available";
                    response.Succeeded = false;
                    Log.InfoFormat("Network WebRequest failed.");
                }
            }
            else
            {
                // The first ping failed, so no request, reversal or query was sent.
                response.TransactionStatus = GiftCardTransactionState.Failed;
                response.Succeeded = false;
                response.ResponseText = "Network Error:  Payment service is not reachable or available";
                response.Succeeded = false;
                Log.InfoFormat("Network http ping failed.");
            }
            return response;
        }

        /// <summary>
        /// Writes the gateway result onto response and, through response.GiftCardInfo, onto the
        /// caller's GiftCard. There are three paths: codes 1 and 100, any other code, and a null
        /// result. Each path ends with a summary log of the response.
        /// </summary>
        private static void TransferResult(GiftCardResponse r, ref GiftCardTransactionResponse response)
        {
            if (r != null)
            {
                Log.InfoFormat("Primary Response Code:  {0} = {1}", r.ResponseCode, r.ResponseCodeText);
                Log.InfoFormat("Secondary Response Code: {0}", r.SecondaryResponseCode);

                // Check the Primary Response Code first.
                if (ResponseIsSuccessOrDecline(r))
                {
                    // For code 100, IsTransactionSuccessful returns false. Succeeded is then false
                    // even though the rest of the response is filled from r exactly as for a
                    // success.
                    response.Succeeded = IsTransactionSuccessful(r);
                    response.ResponseText = r.ResponseCodeText;
                    response.ResponseCode = r.ResponseCode;
                    response.ErrorCode = GetErrorCodeFromResponse(r);
                    response.Timestamp = r.TimeStamp;

                    if (!string.IsNullOrEmpty(r.ApprovedAmount))
                    {
                        // Decimal.Parse uses the current culture and throws FormatException on
                        // text it cannot read, and nothing here catches it. When an amount is
                        // present, AuthorizationCode is set to the response's TransactionNumber in
                        // invariant text, so 1045 becomes "1045".
                        response.ApprovedAmount = Decimal.Parse(r.ApprovedAmount);
                        response.AuthorizationCode = response.TransactionNumber.ToString(CultureInfo.InvariantCulture);
                    }

                    if (!string.IsNullOrEmpty(r.TransactionState))
                    {
                        // If there is no state text, TransactionStatus keeps whatever the response
                        // held before; for GetTransactionState that is the new object's starting
                        // value.
                        response.TransactionStatus = ToGiftCardTransactionState(r.TransactionState);
                    }

                    // NOTE: When handling a cancel response Remaining Balance is needed to recall the value from the gift card.
                    if (!string.IsNullOrEmpty(r.RemainingBalance))
                    {
                        // Save the card number returned from Paymover - may have detected card type.
                        response.CardNumber = r.Pan;

                        // balance starts at 0 and is parsed only when GiftCardInfo exists. With no
                        // card object, the account therefore shows 0 even when RemainingBalance
                        // had a value.
                        decimal balance;
                        balance = 0;
                        if (response.GiftCardInfo != null)
                        {

                            // Initialize the Gift Card Info
                            response.GiftCardInfo.Balance = Decimal.Zero;
                            // Swipe data is cleared on the caller's card object. CreateRequest
                            // reads CardSwipeInfo for Swiped and Scanned cards, so that object
                            // needs new swipe data before it is sent again.
                            response.GiftCardInfo.CardSwipeInfo = null;

                            // Save the REMAINING BALANCE
                            if (Decimal.TryParse(r.RemainingBalance, out balance))
                            {
                                // If the balance text cannot be parsed, the card is left at 0 and
                                // no error is raised.
                                response.GiftCardInfo.Balance = balance;
                            }

                            if (string.IsNullOrEmpty(response.CardNumber))
                            {
                                // The Pan returned by the gateway takes priority; the card's own
                                // number is used only when the gateway returned none.
                                response.CardNumber = response.GiftCardInfo.CardNumber;
                            }

                            // This is a database lookup, and it throws ObjectNotFoundException
                            // when no gift card payment option record exists.
                            response.GiftCardInfo.PaymentOptionId = GetGiftCardPaymentOptionId();
                            response.GiftCardInfo.Description = Renrotec.Common.Resources.PaymentSystem.GIFT_CARD_BALANCE;
                        }
                        // The account is built whenever RemainingBalance is present, with or
                        // without GiftCardInfo. BuildAccountInformation does its own payment
                        // option lookup through GetGiftCardProgram.
                        response.AccountInformation = BuildAccountInformation(response.CardNumber, string.Empty, balance);
                    }
                }
                else
                {
                    // Save the card number returned from Paymover - may have detected card type.
                    response.CardNumber = r.Pan;

                    // Any code other than 1 or 100 leads here. The card is reset to a 0 balance,
                    // the account shows 0, and the response is Failed whatever state text the
                    // gateway sent.
                    if (response.GiftCardInfo != null)
                    {
                        // Initialize the Gift Card Info
                        response.GiftCardInfo.CardSwipeInfo = null;
                        response.GiftCardInfo.Balance = Decimal.Zero;

                        if (string.IsNullOrEmpty(response.CardNumber))
                        {
                            response.CardNumber = response.GiftCardInfo.CardNumber;
                        }

                        response.GiftCardInfo.PaymentOptionId = GetGiftCardPaymentOptionId();
                        response.GiftCardInfo.Description = Renrotec.Common.Resources.PaymentSystem.GIFT_CARD_BALANCE;
                    }
                    response.AccountInformation = BuildAccountInformation(response.CardNumber, string.Empty, 0);

                    response.Succeeded = false;
                    response.ResponseText = r.ResponseCodeText;
                    response.ResponseCode = r.ResponseCode;
                    response.ErrorCode = GetErrorCodeFromResponse(r);
                    response.TransactionStatus = GiftCardTransactionState.Failed;
                    response.Timestamp = r.TimeStamp;
                }

                // This summary is logged for both branches above. It includes ids, codes and
                // amounts but not the card number.
                Log.Info("---------- ---------- ---------- ---------- ----------");
                Log.Info("Gift Card Transaction Response");
                Log.InfoFormat("Transaction Id:         {0}", response.TransactionId);
                Log.InfoFormat("Session Id:             {0}", response.SessionId);
                Log.InfoFormat("Transaction State:      {0}", response.TransactionStatus);
                Log.InfoFormat("Response Code:          {0}", response.ResponseCode);
                Log.InfoFormat("Response Text:          {0}", response.ResponseText);
                Log.InfoFormat("Approved Amount:        {0}", response.ApprovedAmount);
                Log.InfoFormat("Remaining Balance:      {0}",
                               response.GiftCardInfo != null ? response.GiftCardInfo.Balance : 0);
            }
            else
            {
                // PAY MOVER DID NOT RETURN A RESPONSE; WE ARE UNCERTAIN OF THE TRANSACTION STATUS.
                response.TransactionStatus = GiftCardTransactionState.Failed;
                // Only Send's query path passes null here, after the first send also produced
                // nothing. ResponseCode 0 matches neither 1 nor 100.
                response.ResponseText = "Gift card engine did not return data.";
                response.ResponseCode = 0;
                response.Succeeded = false;

                Log.Error("PPI response is NULL");
                Log.InfoFormat("Transaction Id:         {0}", response.TransactionId);
                Log.InfoFormat("Session Id:             {0}", response.SessionId);
                Log.InfoFormat("Transaction State:      {0}", response.TransactionStatus);
                Log.InfoFormat("Response Code:          {0}", response.ResponseCode);
                Log.InfoFormat("Response Text:          {0}", response.ResponseText);
                Log.InfoFormat("Approved Amount:        {0}", response.ApprovedAmount);
                Log.InfoFormat("Remaining Balance:      {0}",
                               response.GiftCardInfo != null ? response.GiftCardInfo.Balance : 0);
            }
        }

        private static GiftCardErrorType GetErrorCodeFromResponse(GiftCardResponse r)
        {
            // SecondaryResponseCode values 9 through 24 map to error types, with 11 and 13 both
            // giving InsufficientFunds. Any other value, including 0, gives None. TransferResult
            // calls this on every non-null response, so a decline carries a reason too.
            GiftCardErrorType errorType = GiftCardErrorType.None;

            switch (r.SecondaryResponseCode)
            {
                case 9:
                    errorType = GiftCardErrorType.AccountNotFound;
                    break;
                case 10:
                    errorType = GiftCardErrorType.AccountExpired;
                    break;
                case 11:
                    errorType = GiftCardErrorType.InsufficientFunds;
                    break;
                case 12:
                    errorType = GiftCardErrorType.DuplicateTransactionFound;
                    break;
                case 13:
                    errorType = GiftCardErrorType.InsufficientFunds;
                    break;
                case 14:
                    errorType = GiftCardErrorType.InvalidCardPIN;
                    break;
                case 15:
                    errorType = GiftCardErrorType.TransactionFailedExpiredCard;
                    break;
                case 16:
                    errorType = GiftCardErrorType.TransactionFailed;
                    break;
                case 17:
                    errorType = GiftCardErrorType.TransactionSecurityFailed;
                    break;
                case 18:
                    errorType = GiftCardErrorType.InvalidAmount;
                    break;
                case 19:
                    errorType = GiftCardErrorType.InvalidCardNumber;
                    break;
                case 20:
                    errorType = GiftCardErrorType.Timeout;
                    break;
                case 21:
                    errorType = GiftCardErrorType.HostError;
                    break;
                case 22:
                    errorType = GiftCardErrorType.MalformedTransaction;
                    break;
                case 23:
                    errorType = GiftCardErrorType.CommError;
                    break;
                case 24:
                    errorType = GiftCardErrorType.NetworkErr;
                    break;
            }
            return errorType;
        }

        #region Error Handling-Transactions

        private static void LogTransactionError(int code)
        {
            // Only writes a log line and never changes the response. Send calls it just for codes
            // other than 1 and 100; code 6 logs TRANSACTION NOT POSSIBLE, and a code such as 3
            // falls to the default message.
            switch (code)
            {
                case 5: // TRANSACTION SERVER ERROR
                    Log.Error("TRANSACTION SERVER ERROR");
                    break;
                case 6: // TRANSACTION NOT POSSIBLE
                    Log.Error("TRANSACTION NOT POSSIBLE");
                    break;
                case 7: // INVALID VERSION
                    Log.Error("INVALID VERSION");
                    break;
                case 100: // DECLINED
                    Log.Error("DECLINED");
                    break;
                case 101: // ACQUIRER GATEWAY ERROR
                    Log.Error("ACQUIRER GATEWAY ERROR");
                    break;
                case 102: // PAYMENT ENGINE ERROR
                    Log.Error("PAYMENT ENGINE ERROR");
                    break;
                default:
                    Log.Error("UNKNOWN ERROR FROM PAYMOVER");
                    break;
            }
        }
        #endregion

        private static Account BuildAccountInformation(string cardNumber, string fullName, decimal balance)
        {
            // A null or empty name or card number becomes Not Available. Every caller in this
            // class passes an empty name, so the holder always reads Not Available.
            Account account = Account.Create(
                                             !string.IsNullOrEmpty(fullName)
                                                 ? fullName
                                                 : "Not Available",
                                             !string.IsNullOrEmpty(cardNumber)
                                                 ? cardNumber
                                                 : "Not Available");

            // Add GiftCard Balance for display.
            account.Enrollments.Add(new ProgramEnrollment
                {
                    Program = GetGiftCardProgram(),
                    Points = balance,
                    PointName = Renrotec.Common.Resources.PaymentSystem.GIFT_CARD_BALANCE
                });

            return account;
        }

        private static Guid GetGiftCardPaymentOptionId()
        {
            // Each call queries the database and nothing is cached. One TransferResult can
            // therefore run this lookup twice, once here and once through GetGiftCardProgram.
            var paymentOption = new PaymentOptionDal().SelectRecordByPaymentType((int)PaymentType.GiftCard);
            if (paymentOption == null)
            {
                throw new ObjectNotFoundException("PaymentOption Record Not Found For Type: " +
                                                  PaymentType.GiftCard);
            }
            return paymentOption.PaymentOptionId;
        }

        private static Program GetGiftCardProgram()
        {
            // Repeats the lookup done in GetGiftCardPaymentOptionId and throws the same exception
            // when the record is missing.
            var paymentOption = new PaymentOptionDal().SelectRecordByPaymentType((int)PaymentType.GiftCard);
            if (paymentOption == null)
            {
                throw new ObjectNotFoundException("PaymentOption Record Not Found For Type: " +
                                                  PaymentType.GiftCard);
            }

            // Each call builds a new in-memory Program tied to the gift card payment option and
            // gives it empty qualifier lists. Nothing is saved.
            var giftCardProgram = new Program
                {
                    Name = "Gift Card",
                    Description = "Gift Card",
                    ActivationSupported = true,
                    CashoutSupported = true,
                    ReloadSupported = true,
                    ExternalCode = 0,
                    PointType = new Currency(),
                    Type = ProgramType.Restaurant2,
                    PaymentOptionId = paymentOption.PaymentOptionId,
                    Type2 = ProgramType2.GiftCard,
                    ValueType = ProgramValueType.Currency,
                    ProgramQualifiers = new System.Collections.Generic.List<ProgramQualifier>(),
                    Qualifiers = new System.Collections.Generic.List<Qualifier>()
                };
            return giftCardProgram;
        }

        /// <summary>
        /// Builds the authorize request.
        /// </summary>
        /// <param name="id">The id.</param>
        /// <param name="number">The number.</param>
        /// <param name="check">The check.</param>
        /// <param name="sessionId">
        /// The session id.
        /// </param>
        /// <param name="deviceId">
        /// The device id.
        /// </param>
        /// <param name="giftCard">
        /// The gift card.
        /// </param>
        /// <param name="chargeTotal">The charge total.</param>
        /// <returns>
        /// </returns>
        private static GiftCardRequest CreateAuthorizeRequest(Guid id, int? number, int? check, Guid sessionId, Guid deviceId, GiftCard giftCard, decimal chargeTotal)
        {
            var request = CreateRequest(id, number, check, sessionId, deviceId, giftCard);
            request.ChargeType = GiftCardRequest.AUTH;
            // The amount is formatted with F2 and no format provider, so the current culture's
            // decimal separator is used; 12.5 becomes "12.50" or "12,50".
            request.ChargeTotal = string.Format("{0:F2}", chargeTotal);
            WriteLogRequestData(request, giftCard.CardNumber);
            return request;
        }

        /// <summary>
        /// Builds the reload request.
        /// </summary>
        /// <param name="id">The id.</param>
        /// <param name="number">The number.</param>
        /// <param name="check">The check.</param>
        /// <param name="sessionId">
        /// The session id.
        /// </param>
        /// <param name="deviceId">
        /// The device id.
        /// </param>
        /// <param name="giftCard">
        /// The gift card.
        /// </param>
        /// <param name="chargeTotal">The charge total.</param>
        /// <returns>
        /// </returns>
        private static GiftCardRequest CreateReloadRequest(Guid id, int? number, int? check, Guid sessionId, Guid deviceId, GiftCard giftCard, decimal chargeTotal)
        {
            var request = CreateRequest(id, number, check, sessionId, deviceId, giftCard);
            request.ChargeType = GiftCardRequest.RELOAD;
            // Activate, both Reload overloads, VoidRedeem and the Cashout branch of Cancel all
            // build through this method. It writes the reload amount as two-decimal text.
            request.ChargeTotal = string.Format("{0:F2}", chargeTotal);
            WriteLogRequestData(request, giftCard.CardNumber);
            return request;
        }

        /// <summary>
        /// Builds the redeem request.
        /// </summary>
        /// <param name="id">The id.</param>
        /// <param name="number">The number.</param>
        /// <param name="check">The check.</param>
        /// <param name="sessionId">
        /// The session id.
        /// </param>
        /// <param name="deviceId">
        /// The device id.
        /// </param>
        /// <param name="giftCard">
        /// The gift card.
        /// </param>
        /// <param name="chargeTotal">The charge total.</param>
        /// <returns>
        /// </returns>
        private static GiftCardRequest CreateRedeemRequest(Guid id, int? number, int? check, Guid sessionId, Guid deviceId, GiftCard giftCard, decimal chargeTotal)
        {
            var request = CreateRequest(id, number, check, sessionId, deviceId, giftCard);
            request.ChargeType = GiftCardRequest.REDEEM;
            // The redeem amount is written as two-decimal text, so Redeem's 23.50 total becomes
            // "23.50"; Cancel also uses this for Activate and Reload.
            request.ChargeTotal = string.Format("{0:F2}", chargeTotal);
            WriteLogRequestData(request, giftCard.CardNumber);
            return request;
        }


        /// <summary>
        /// Builds the balance request.
        /// </summary>
        /// <param name="id">
        /// The id.
        /// </param>
        /// <param name="sessionId">
        /// The session id.
        /// </param>
        /// <param name="deviceId">
        /// The device id.
        /// </param>
        /// <param name="giftCard">
        /// The gift card.
        /// </param>
        /// <returns>
        /// </returns>
        private static GiftCardRequest CreateBalanceRequest(Guid id, Guid sessionId, Guid deviceId, GiftCard giftCard)
        {
            // There is no number and no check, so the gateway TransactionId is the Guid text,
            // OrderId is empty, and no ChargeTotal is set.
            var request = CreateRequest(id, null, null, sessionId, deviceId, giftCard);
            request.ChargeType = GiftCardRequest.BALANCE_INQUIRY;
            WriteLogRequestData(request, giftCard.CardNumber);
            return request;
        }


        /// <summary>
        /// Builds the cashout request.
        /// </summary>
        /// <param name="id">The id.</param>
        /// <param name="number">The number.</param>
        /// <param name="check">The check.</param>
        /// <param name="sessionId">
        /// The session id.
        /// </param>
        /// <param name="deviceId">
        /// The device id.
        /// </param>
        /// <param name="giftCard">
        /// The gift card.
        /// </param>
        /// <returns>
        /// </returns>
        private static GiftCardRequest CreateCashoutRequest(Guid id, int? number, int? check, Guid sessionId, Guid deviceId, GiftCard giftCard)
        {
            var request = CreateRequest(id, number, check, sessionId, deviceId, giftCard);
            // CASH_OUT carries no ChargeTotal; the request holds only ids and card data.
            request.ChargeType = GiftCardRequest.CASH_OUT;
            WriteLogRequestData(request, giftCard.CardNumber);
            return request;
        }

        /// <summary>
        /// Builds the capture request.
        /// </summary>
        /// <param name="id">The id.</param>
        /// <param name="number">The number.</param>
        /// <param name="check">The check.</param>
        /// <param name="sessionId">
        /// The session id.
        /// </param>
        /// <param name="deviceId">
        /// The device id.
        /// </param>
        /// <param name="giftCard">
        /// The gift card.
        /// </param>
        /// <param name="chargeTotal">The charge total.</param>
        /// <returns>
        /// </returns>
        private static GiftCardRequest CreateCaptureRequest(Guid id, int? number, int? check, Guid sessionId, Guid deviceId, GiftCard giftCard, decimal chargeTotal)
        {
            var request = CreateRequest(id, number, check, sessionId, deviceId, giftCard);
            // Follows the same steps as the other amount builders, with the CAPTURE charge type.
            request.ChargeType = GiftCardRequest.CAPTURE;
            request.ChargeTotal = string.Format("{0:F2}", chargeTotal);
            WriteLogRequestData(request, giftCard.CardNumber);
            return request;
        }

        /// <summary>
        /// Builds the activate request.
        /// </summary>
        /// <param name="id">The id.</param>
        /// <param name="number">The number.</param>
        /// <param name="check">The check.</param>
        /// <param name="sessionId">
        /// The session id.
        /// </param>
        /// <param name="deviceId">
        /// The device id.
        /// </param>
        /// <param name="giftCard">
        /// The gift card.
        /// </param>
        /// <param name="chargeTotal">The charge total.</param>
        /// <returns>
        /// </returns>
        private static GiftCardRequest CreateActivateRequest(Guid id, int? number, int? check, Guid sessionId, Guid deviceId, GiftCard giftCard, decimal chargeTotal)
        {
            var request = CreateRequest(id, number, check, sessionId, deviceId, giftCard);
            // Follows the same steps as the other amount builders, with the ACTIVATE charge type;
            // Activate itself sends a RELOAD instead.
            request.ChargeType = GiftCardRequest.ACTIVATE;
            request.ChargeTotal = string.Format("{0:F2}", chargeTotal);
            WriteLogRequestData(request, giftCard.CardNumber);
            return request;
        }

        /// <summary>
        /// Builds the issue request.
        /// </summary>
        /// <param name="id">The id.</param>
        /// <param name="number">The number.</param>
        /// <param name="check">The check.</param>
        /// <param name="sessionId">
        /// The session id.
        /// </param>
        /// <param name="deviceId">
        /// The device id.
        /// </param>
        /// <param name="giftCard">
        /// The gift card.
        /// </param>
        /// <param name="chargeTotal">The charge total.</param>
        /// <returns>
        /// </returns>
        private static GiftCardRequest CreateIssueRequest(Guid id, int? number, int? check, Guid sessionId, Guid deviceId, GiftCard giftCard, decimal chargeTotal)
        {
            var request = CreateRequest(id, number, check, sessionId, deviceId, giftCard);
            // Follows the same steps as the other amount builders, with the ISSUE charge type.
            request.ChargeType = GiftCardRequest.ISSUE;
            request.ChargeTotal = string.Format("{0:F2}", chargeTotal);
            WriteLogRequestData(request, giftCard.CardNumber);
            return request;
        }

        /// <summary>
        /// Builds the query request.
        /// </summary>
        /// <param name="id">
        /// The id.
        /// </param>
        /// <returns>
        /// </returns>
        private static GiftCardRequest CreateQueryRequest(Guid id)
        {
            // A query carries only the charge type and transaction id, with no card data. Logging
            // therefore gets an empty card number and prints no card line.
            var request = new GiftCardRequest
            {
                ChargeType = GiftCardRequest.QUERY,
                TransactionId = id.ToString()
            };
            WriteLogRequestData(request, string.Empty);
            return request;
        }
        private static GiftCardRequest CreateQueryRequest(String id)
        {
            // Send uses this overload to query with the original request's TransactionId text
            // exactly as it was sent.
            var request = new GiftCardRequest
            {
                ChargeType = GiftCardRequest.QUERY,
                TransactionId = id
            };
            WriteLogRequestData(request, string.Empty);
            return request;
        }
        /// <summary>
        /// Builds the cancel request.
        /// </summary>
        /// <param name="id">The id.</param>
        /// <param name="number">The number.</param>
        /// <param name="type">The type.</param>
        /// <param name="check">The check.</param>
        /// <param name="sessionId">
        /// The session id.
        /// </param>
        /// <param name="deviceId">
        /// The device id.
        /// </param>
        /// <param name="giftCard">
        /// The gift card.
        /// </param>
        /// <returns>
        /// </returns>
        private static GiftCardRequest CreateCancelRequest(Guid id, int number, int? check, GiftCardTransactionType type, Guid sessionId, Guid deviceId, GiftCard giftCard)
        {
            var request = CreateRequest(id, number, check, sessionId, deviceId, giftCard);
            request.ChargeType = GiftCardRequest.CANCEL;
            // PreviousChargeType names the operation being cancelled. ToPayGatewayTransactionType
            // throws for types it does not map, and this happens before anything is logged or
            // sent.
            request.PreviousChargeType = ToPayGatewayTransactionType(type);
            WriteLogRequestData(request, giftCard.CardNumber);
            return request;
        }

        /// <summary>
        /// Builds the reverse request.
        /// </summary>
        /// <param name="original">
        /// The original.
        /// </param>
        /// <returns>
        /// </returns>
        private static GiftCardRequest CreateReverseRequest(GiftCardRequest original)
        {
            // A reversal copies the original TransactionId and records the original ChargeType as
            // PreviousChargeType. OrderId and PurchaseOrderNumber both take the text of
            // original.ToString().
            var request = new GiftCardRequest
            {
                ChargeType = GiftCardRequest.REVERSE,
                PreviousChargeType = original.ChargeType,
                TransactionId = original.TransactionId,
                OrderId = original.ToString(),
                PurchaseOrderNumber = original.ToString()
            };

            // Swipe fields are copied only when both tracks are non-empty; otherwise Pan and PIN
            // are copied. For a QUERY original these are whatever the new request held, since
            // CreateQueryRequest sets neither.
            if (!string.IsNullOrEmpty(original.Track1) && !string.IsNullOrEmpty(original.Track2))
            {
                request.Track1 = original.Track1;
                request.Track2 = original.Track2;
                request.MSRKeySerialNumber = original.MSRKeySerialNumber;
                request.MagneticSignature = original.MagneticSignature;
                request.MagneticSignatureStatus = original.MagneticSignatureStatus;
                request.MSRDeviceSerialNumber = original.MSRDeviceSerialNumber;
                request.MSREncryptionType = "MAGENSA_V5";
            }
            else
            {
                request.Pan = original.Pan;
                request.PersonalIdentificationNumber = original.PersonalIdentificationNumber;
            }

            return request;
        }

        /// <summary>
        /// Creates the request.
        /// </summary>
        /// <param name="id">
        /// The id.
        /// </param>
        /// <param name="number">
        /// The number.
        /// </param>
        /// <param name="check">
        /// The check.
        /// </param>
        /// <param name="sessionId">
        /// The session id.
        /// </param>
        /// <param name="deviceId">
        /// The device id.
        /// </param>
        /// <param name="giftCard">
        /// The gift card.
        /// </param>
        /// <returns>
        /// </returns>
        private static GiftCardRequest CreateRequest(Guid id, int? number, int? check, Guid sessionId, Guid deviceId, GiftCard giftCard)
        {
            // A given number takes priority over the Guid as TransactionId: number 1045 gives
            // "1045", and null gives the Guid's default text. OrderId is the check number or
            // empty, and PurchaseOrderNumber is always the session Guid text.
            var request = new GiftCardRequest
                {
                    TransactionId = number.HasValue ? number.Value.ToString() : id.ToString(),
                    OrderId = check.HasValue ? check.Value.ToString() : string.Empty,
                    PurchaseOrderNumber = sessionId.ToString()
                };

            // Swiped and Scanned send the encrypted reader data and need CardSwipeInfo to be set.
            // Keyed sends the plain card number. Any other entry type throws NotSupportedException
            // before anything is logged or sent.
            switch (giftCard.EnteredHow)
            {
                case EntryType.Swiped:
                case EntryType.Scanned:
                    request.Track1 = giftCard.CardSwipeInfo.EncryptedTrack1;
                    request.Track2 = giftCard.CardSwipeInfo.EncryptedTrack2;
                    request.MSRKeySerialNumber = giftCard.CardSwipeInfo.KSN;
                    request.MagneticSignature = giftCard.CardSwipeInfo.EncryptedMP;
                    request.MagneticSignatureStatus = giftCard.CardSwipeInfo.MPStatus;
                    request.MSRDeviceSerialNumber = giftCard.CardSwipeInfo.DeviceSerialNumber;
                    request.MSREncryptionType = "MAGENSA_V5";
                    break;
                case EntryType.Keyed:
                    request.Pan = giftCard.CardNumber;
                    // The PIN is optional and is written with the invariant culture; a keyed card
                    // without one sends only its number.
                    if (giftCard.PinCode.HasValue)
                    {
                        request.PersonalIdentificationNumber =
                            giftCard.PinCode.Value.ToString(CultureInfo.InvariantCulture);
                    }
                    break;
                default:
                    throw new NotSupportedException("EnteredHow:  " + giftCard.EnteredHow);
            }
            return request;
        }

        private static void WriteLogRequestData(GiftCardRequest param, string cardNumber)
        {
            // Writes two separator lines, then the request fields. The card number goes through
            // MaskCardNumber and is skipped when empty; OrderId, PreviousChargeType and
            // ChargeTotal are also skipped when empty. Track data and PIN are never logged.
            Log.Info("------------------------------------------------------");
            Log.Info("------------------------------------------------------");
            if (!string.IsNullOrEmpty(cardNumber))
            {
                Log.InfoFormat("Gift Card Number: {0}", MaskCardNumber(cardNumber));
            }
            Log.InfoFormat("Gift Card Transaction Id: {0}", param.TransactionId);
            if (!string.IsNullOrEmpty(param.OrderId))
            {
                Log.InfoFormat("Order Id: {0}", param.OrderId);
            }
            Log.InfoFormat("Purchase Order Number: {0}", param.PurchaseOrderNumber);
            Log.InfoFormat("Charge Type: {0}", param.ChargeType);
            if (!string.IsNullOrEmpty(param.PreviousChargeType))
            {
                Log.InfoFormat("Previous Charge Type: {0}", param.PreviousChargeType);
            }
            if (!string.IsNullOrEmpty(param.ChargeTotal))
            {
                // ChargeTotal is already formatted text; ¤ is the generic currency sign, used so
                // that no currency is named.
                Log.InfoFormat("Amount: ¤{0}", param.ChargeTotal);
            }
        }

        private static string MaskCardNumber(string cardNumber)
        {
            // Keeps only the last four characters: a 16-character number becomes twelve asterisks
            // plus its last four, and a 3-character value becomes "***". Callers check for null
            // and empty first.
            if (cardNumber.Length <= 4)
                return new string('*', cardNumber.Length);

            return new string('*', cardNumber.Length - 4) + cardNumber.Substring(cardNumber.Length - 4);
        }

        private static GiftCardResponse SendTransactionWithReverseOnFailure(GiftCardRequest request)
        {
            // Each call creates a new GiftCardGateway with the account token read from
            // PaymoverConfiguration. After an exception, this returns whatever had been assigned,
            // which is null when SendTransaction threw or returned null.
            GiftCardResponse response = null;

            try
            {
                Log.InfoFormat("Sending PPI Gift Card Transaction: {0}, Id: {1}", request.ChargeType, request.TransactionId);
                response = new GiftCardGateway(PaymoverConfiguration.GetAccountTokenFromCurrentCALSAVO()).SendTransaction(request);

                // This is an exact, case-sensitive comparison with the two constants; any other
                // state text is not reversed. If SendTransaction returned null, reading
                // TransactionState throws, and the catch below sends the reversal instead.
                if (response.TransactionState == TRANSACTION_STATE_FAILED || response.TransactionState == TRANSACTION_STATE_UNKNOWN)
                {
                    Log.ErrorFormat("Transaction State = {0}, Sending reversal request ...", response.TransactionState);
                    // ReverseTransaction can block this thread for minutes. Whether it succeeds or
                    // not, the original response is still returned with its Failed or Unknown
                    // state.
                    if (ReverseTransaction(request, 10))
                    {
                        Log.InfoFormat("Completed reversal of Transaction Id: {0}", request.TransactionId);
                    }
                }
            }
            catch (Exception ex)
            {
                // Reached for gateway exceptions and for a null gateway response. The same request
                // is reversed, and null is returned unless a response had already been assigned.
                Log.ErrorFormat("Error = {0}, Sending reversal request ...", ex.Message);
                if (ReverseTransaction(request, 10))
                {
                    Log.InfoFormat("Completed reversal of Transaction Id: {0}", request.TransactionId);
                }
            }
            return response;
        }

        /// <summary>
        /// Reverses the transaction.
        /// </summary>
        /// <param name="request">The request.</param>
        /// <param name="maxRetryCount">The max retry count.</param>
        /// <returns>
        /// The reverse transaction.
        /// </returns>
        private static bool ReverseTransaction(GiftCardRequest request, int maxRetryCount)
        {
            Log.InfoFormat("Reversing Transaction:  Id = {0}", request.TransactionId);
            // The REVERSE request is built once and resent unchanged on every attempt.
            var reverseRequest = CreateReverseRequest(request);
            var reprocessed = false;

            // Stops at the first attempt that gets code 1 or 100. The sleep follows every failed
            // attempt, including the last. With 10 attempts and a gateway that never answers, the
            // thread is held for 10 × 30 s = 300 s plus the send times.
            for (var i = 0; i < maxRetryCount; i++)
            {
                GiftCardResponse response;
                reprocessed = TrySend(reverseRequest, out response);
                if (reprocessed) 
                    break;

                Thread.Sleep(30000);
            }
            return reprocessed;
        }

        /// <summary>
        /// Tries the send.
        /// </summary>
        /// <param name="request">The request.</param>
        /// <param name="response">The response.</param>
        /// <returns>
        /// </returns>
        private static bool TrySend(GiftCardRequest request, out GiftCardResponse response)
        {
            // Returns true only for codes 1 and 100, with response set. Any other code, a null
            // response, or a logged exception returns false with response null; ReverseTransaction
            // ignores the response value.
            try
            {
                Log.InfoFormat("Sending PPI Gift Card Transaction:  Charge = {0}", request.ChargeType);
                var ppiResponse = new GiftCardGateway(PaymoverConfiguration.GetAccountTokenFromCurrentCALSAVO()).SendTransaction(request);

                if (ResponseIsSuccessOrDecline(ppiResponse))
                {
                    response = ppiResponse;
                    return true;
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex);
            }
            response = null;
            return false;
        }

        private static GiftCardTransactionState ToGiftCardTransactionState(string text)
        {
            // The parse ignores case, so "failed" and "Failed" both give Failed, while text that
            // names no member gives Unknown. Enum.TryParse also accepts numeric text and returns
            // the matching underlying value.
            var state = GiftCardTransactionState.Unknown;
            if (!string.IsNullOrEmpty(text))
            {
               if (!Enum.TryParse(text, true, out state))
               {
                    state = GiftCardTransactionState.Unknown;
               }
            }
            return state;
        }

        private static bool ResponseIsSuccessOrDecline(GiftCardResponse response)
        {
            // Codes 1 and 100 count as answered transactions; LogTransactionError labels 100
            // DECLINED. Null and every other code count as failures. This choice sets the
            // TransferResult branch, whether Send logs an error, and when a reversal attempt
            // stops.
            if (response == null)
                return false;

            return response.ResponseCode == 1 ||
                   response.ResponseCode == 100;
        }

        /// <summary>
        /// Determines whether the transaction is successful.
        /// </summary>
        /// <param name="r">
        /// The r.
        /// </param>
        /// <returns>
        /// The is transaction successful.
        /// </returns>
        private static bool IsTransactionSuccessful(GiftCardResponse r)
        {
            if (!string.IsNullOrEmpty(r.TransactionState))
            {
                GiftCardTransactionState transactionState;
                if (Enum.TryParse(r.TransactionState, true, out transactionState))
                {
                    // Success needs response code 1 and a parsed state other than Failed, and the
                    // state must not be the Unknown text that triggers a reversal. A non-empty
                    // state that does not parse gives false even when the code is 1.
                    return r.ResponseCode == 1 &&
                           transactionState != GiftCardTransactionState.Failed &&
                           r.TransactionState != TRANSACTION_STATE_UNKNOWN;
                }
            }
            else
            {
                // With no state text, code 1 alone decides, so code 1 gives true and code 100
                // gives false.
                return r.ResponseCode == 1;
            }
            return false;
        }

        /// <summary>
        /// Converts to paygatewaytransactiontype.
        /// </summary>
        /// <param name="type">
        /// The type.
        /// </param>
        /// <returns>
        /// The to pay gateway transaction type.
        /// </returns>
        /// <exception cref="log4net.Util.TypeConverters.ConversionNotSupportedException">
        /// </exception>
        private static string ToPayGatewayTransactionType(GiftCardTransactionType type)
        {
            string result;
            // Six transaction types map to gateway charge-type constants, and anything else throws
            // log4net's ConversionNotSupportedException. Within this class, only
            // CreateCancelRequest calls this, and Cancel uses it just for Redeem.
            switch (type)
            {
                case GiftCardTransactionType.Activate:
                    result = GiftCardRequest.ACTIVATE;
                    break;
                case GiftCardTransactionType.Redeem:
                    result = GiftCardRequest.REDEEM;
                    break;
                case GiftCardTransactionType.Reload:
                    result = GiftCardRequest.RELOAD;
                    break;
                case GiftCardTransactionType.Cashout:
                    result = GiftCardRequest.CASH_OUT;
                    break;
                case GiftCardTransactionType.Authorize:
                    result = GiftCardRequest.AUTH;
                    break;
                case GiftCardTransactionType.Capture:
                    result = GiftCardRequest.CAPTURE;
                    break;
                default:
                    throw new log4net.Util.TypeConverters.ConversionNotSupportedException(type.ToString());
            }
            return result;
        }

        /// <summary>
        /// Every static helper shares this logger, named PayMover, for request, response, error and
        /// reversal logging.
        /// </summary>
        private static readonly ILog Log = LogManager.GetLogger("PayMover");
    }
}
