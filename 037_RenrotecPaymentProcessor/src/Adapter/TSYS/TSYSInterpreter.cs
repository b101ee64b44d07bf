/*
 * Turns a TSYS gateway reply, already flattened into a string dictionary, into the application's
 * CreditCardPaymentResponse. ParseRequestResponse builds a base response from the payment. It maps
 * the dictionary onto a TSYSResponse and lets TransferPaymentResult copy the codes, card data,
 * timestamp, reference and amounts onto it. Approval is decided from the first letter of the
 * response code. A null dictionary, which TSYSWebServices passes when the transport call threw,
 * produces a fixed failed response instead. Both paths log the final response.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using Renrotec.DAL.DTO.Payments;
using Renrotec.PaymentManagement.Enum;
using Renrotec.PaymentManagement.Objects;
using log4net;

namespace Renrotec.PaymentProcessor.Adapter.TSYS
{
    public static class TSYSInterpreter
    {
        /// <summary>
        /// Fills the caller's response in place rather than returning a new one.
        /// response.PaymentInfo is dereferenced without a check, so it must already exist, as it
        /// does when ParseRequestResponse prepares it through Shared.PreparePaymentResponse.
        /// </summary>
        public static void TransferPaymentResult(string merchantId, TSYSResponse tResponse, CreditCardPaymentResponse response)
        {
            if (tResponse == null)
            {
                throw new NullReferenceException("TransferPaymentResult failed: MercuryResponse object is null");
            }

            if (response == null)
            {
                throw new NullReferenceException("TransferPaymentResult failed: CreditCardPaymentResponse object is null");
            }

            response.PaymentInfo.ApprovalCode = tResponse.authCode;
            response.PaymentInfo.RecordNo = tResponse.transactionID;

            // Card details are created on demand so that the brand, number and merchant
            // assignments below never dereference null.
            if (response.PaymentInfo.CardDetails == null)
            {
                response.PaymentInfo.CardDetails = new PaymentCard();
            }

            // Brand and card number already set on the payment are kept; the gateway values only
            // fill gaps.
            if (string.IsNullOrEmpty(response.PaymentInfo.CardDetails.CardBrand))
            {
                response.PaymentInfo.CardDetails.CardBrand = GetCardBrand(tResponse.cardType);
            }

            if (string.IsNullOrEmpty(response.PaymentInfo.CardDetails.CardNumber))
            {
                response.PaymentInfo.CardDetails.CardNumber = tResponse.maskedCardNumber;
            }

            response.PaymentInfo.CardDetails.MerchantId = merchantId;

            DateTime transactionTimestamp;
            // Only the exact pattern without fractional seconds or zone suffix is accepted, and it
            // is read as local time; any other text leaves TransactionTimestamp unchanged instead
            // of failing.
            if (DateTime.TryParseExact(tResponse.transactionTimestamp, "yyyy-MM-ddTHH:mm:ss", CultureInfo.InvariantCulture, DateTimeStyles.AssumeLocal, out transactionTimestamp))
            {
                response.PaymentInfo.TransactionTimestamp = transactionTimestamp;
            }

            // The host reference number is preferred; a null or empty one falls back to the
            // gateway transaction ID, so ReferenceCode is populated whenever either is present.
            if ((tResponse.hostReferenceNumber ?? "") != "")
            {
                response.PaymentInfo.ReferenceCode = tResponse.hostReferenceNumber;
                response.ReferenceCode = tResponse.hostReferenceNumber;
            }
            else
            {
                response.PaymentInfo.ReferenceCode = tResponse.transactionID; // no host reference number, use transaction ID
                response.ReferenceCode = tResponse.transactionID;
            }

            response.ApprovalCode = tResponse.authCode;
            response.StatusCode = tResponse.responseCode;
            response.StatusMsg = tResponse.responseMessage;
            response.Message = tResponse.responseMessage;

            // Approval rests solely on the first character being an upper-case "A": a code of
            // "A0000" approves, while "a0000", "D1234" or an empty or missing code all count as
            // declined.
            if (!string.IsNullOrEmpty(tResponse.responseCode) && tResponse.responseCode.Substring(0, 1) == "A")
                response.PaymentInfo.PaymentStatus = AuthorizationStatus.Approved;
            else
                response.PaymentInfo.PaymentStatus = AuthorizationStatus.Declined;

            if (response.PaymentInfo.PaymentStatus == AuthorizationStatus.Approved)
            {
                // Missing amounts are treated as "0". Parsing uses the invariant culture, so
                // "12.50" becomes 12.50 whatever the server locale, and non-numeric text throws
                // FormatException out of this method.
                response.RequestedAmount = Convert.ToDecimal((tResponse.transactionAmount ?? "") == "" ? "0" : tResponse.transactionAmount, CultureInfo.InvariantCulture);
                response.ApprovedAmount = Convert.ToDecimal((tResponse.processedAmount ?? "") == "" ? "0" : tResponse.processedAmount, CultureInfo.InvariantCulture);

                response.ApprovedTipAmount = 0;
                var paymentInfoAmountAbs = Math.Abs(response.PaymentInfo.Amount);

                // The tip is the part of the request above the payment's own amount, taken as an
                // absolute value. For example, PaymentInfo.Amount -20 with transactionAmount and
                // processedAmount both "25" gives abs 20, and 25 > 20 makes the tip 25 - 20 = 5.
                if (response.ApprovedAmount > paymentInfoAmountAbs)
                {
                    response.ApprovedTipAmount = response.RequestedAmount - paymentInfoAmountAbs;
                }

                response.Succeeded = true;
            }
            else
            {
                // Only the declined branch touches TransactionStatus; an approved reply leaves it
                // as PreparePaymentResponse set it.
                response.PaymentInfo.TransactionStatus = TransactionState.Failed;
                response.Succeeded = false;
            }
        }

        /// <summary>
        /// Entry point used by TSYSWebServices for every operation. merchantId is stored on the
        /// card details, and type and pmt go to the shared helpers that prepare the response and
        /// update the payment's transaction status.
        /// </summary>
        public static CreditCardPaymentResponse ParseRequestResponse(string merchantId, Payment pmt, CreditCardTransactionType type, Dictionary<string, string> responseDictionary)
        {
            var response = Shared.PreparePaymentResponse(type, pmt);

            if (responseDictionary != null)
            {
                var tResponse = TSYSResponse.ConvertDictionaryToTSYSResponse(responseDictionary);

                TransferPaymentResult(merchantId, tResponse, response);

                Logging.LogPaymentResult(response);

                Shared.UpdateTransactionStatus(type, pmt);

                return response;
            }

            // Reaching here means the transport layer produced no reply, so every code is set to
            // "N/A" and PaymentStatus is None rather than Declined.
            Log.WarnFormat("ProcessTransaction failed");

            response.PaymentInfo.TransactionStatus = TransactionState.Failed;
            response.PaymentInfo.PaymentStatus = AuthorizationStatus.None;
            response.ReferenceCode = "N/A";
            response.ApprovalCode = "N/A";
            response.StatusCode = "N/A";
            response.StatusMsg = "Payment Gateway error, retry the transaction";
            response.Message = "Payment Engine Error";
            response.Succeeded = false;

            Logging.LogPaymentResult(response);

            return response;
        }

        /// <summary>
        /// Maps the gateway's one-letter card type, case-insensitively, to a display name with "
        /// Card" appended, so "v" or "V" gives "Visa Card". An empty or unrecognised letter returns
        /// null, and a null cardType would throw on ToLower.
        /// </summary>
        private static string GetCardBrand(string cardType)
        {
            string cardBrand = "";

            switch (cardType.ToLower())
            {
                case "v":
                    cardBrand = "Visa";
                    break;
                case "m":
                    cardBrand = "Master";
                    break;
                case "r":
                    cardBrand = "Discover";
                    break;
                case "x":
                    cardBrand = "American Express";
                    break;
                case "j":
                    cardBrand = "JCB";
                    break;
                case "i":
                    cardBrand = "Diners Club";
                    break;
                case "d":
                    cardBrand = "Debit";
                    break;
                case "a":
                    cardBrand = "ATM";
                    break;
                case "g":
                    cardBrand = "Private Label";
                    break;
                case "e":
                    cardBrand = "EBT";
                    break;
                case "u":
                    cardBrand = "Unknown";
                    break;
            }

            return cardBrand != "" ? cardBrand + " Card" : null;
        }

        private static readonly ILog Log = LogManager.GetLogger("TSYS");
    }
}
