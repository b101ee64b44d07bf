/*
 * Maps a parsed MercuryResponse onto a CreditCardPaymentResponse and its PaymentInfo in place.
 * ParseRequestResponse is the entry point. It prepares a response with
 * Shared.PreparePaymentResponse and converts the raw key/value dictionary into a MercuryResponse.
 * TransferPaymentResult then copies codes, card details, timestamp, print lines and amounts, and
 * the result is logged and the payment's transaction status updated. A null dictionary instead
 * yields a failed response with N/A codes.
 */
using Renrotec.Common.Utilities;
using Renrotec.DAL.DTO.Payments;
using Renrotec.PaymentManagement.Enum;
using Renrotec.PaymentManagement.Objects;
using log4net;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace Renrotec.PaymentProcessor.Adapter.Mercury
{
    public static class MercuryInterpreter
    {
        private static readonly ILog Log = LogManager.GetLogger("Mercury");

        /// <summary>
        /// Both arguments must be non-null, and response.PaymentInfo is used without a check, so it
        /// must already exist. The outcome depends only on the final PaymentStatus: Authorized
        /// computes the amounts and sets Succeeded true. Any other status marks the transaction
        /// Unknown and sets Succeeded false.
        /// </summary>
        public static void TransferPaymentResult(MercuryResponse mercuryResponse,
            CreditCardPaymentResponse response)
        {
            if (mercuryResponse == null)
                throw new NullReferenceException(
                    "TransferPaymentResult failed: MercuryResponse object is null");

            if (response == null)
                throw new NullReferenceException(
                    "TransferPaymentResult failed: CreditCardPaymentResponse object is null");

            response.PaymentInfo.ApprovalCode = mercuryResponse.AuthCode;
            response.PaymentInfo.Notes = mercuryResponse.AcqRefData;
            response.PaymentInfo.ProcessData = mercuryResponse.ProcessData;
            response.PaymentInfo.RecordNo = mercuryResponse.RecordNo;

            // CardDetails is created on demand so the later card assignments have a target. Brand
            // and number are filled in only when the caller left them empty, so existing values
            // are kept.
            if (response.PaymentInfo.CardDetails == null)
                response.PaymentInfo.CardDetails = new PaymentCard();
            if (string.IsNullOrEmpty(response.PaymentInfo.CardDetails.CardBrand))
                response.PaymentInfo.CardDetails.CardBrand = GetCardBrand(mercuryResponse.CardType ?? "");
            if (string.IsNullOrEmpty(response.PaymentInfo.CardDetails.CardNumber))
                response.PaymentInfo.CardDetails.CardNumber = mercuryResponse.AcctNo;

            DateTime autoCaptureTimestamp;
            // The pattern is month/day/year on a 24-hour clock. That is the form
            // DateTime.ToString(CultureInfo.InvariantCulture) gives the TimeStampCreated entry
            // added in MercuryProcessor. On a parse failure the existing TransactionTimestamp is
            // kept.
            if (DateTime.TryParseExact(mercuryResponse.TimeStampCreated,
                "MM'/'dd'/'yyyy HH':'mm':'ss",
                CultureInfo.InvariantCulture, DateTimeStyles.AssumeLocal, out autoCaptureTimestamp))
            {
                response.PaymentInfo.TransactionTimestamp = autoCaptureTimestamp;
            }

            // Only an exactly empty RefNo falls back to InvoiceNo. The chosen value goes to both
            // reference codes.
            if (mercuryResponse.RefNo != "")
            {
                response.PaymentInfo.ReferenceCode = mercuryResponse.RefNo;
                response.ReferenceCode = mercuryResponse.RefNo;
            }
            else
            {
                response.PaymentInfo.ReferenceCode = mercuryResponse.InvoiceNo;
                response.ReferenceCode = mercuryResponse.InvoiceNo;
            }

            response.ApprovalCode = mercuryResponse.AuthCode;
            response.StatusCode = mercuryResponse.CmdStatus;
            response.StatusMsg = mercuryResponse.TextResponse;
            response.Message = mercuryResponse.DSIXReturnCode;
            // Approved always authorizes. The second branch sets Declined for a Declined command
            // status, and also whenever a status that was already Authorized meets a non-Approved
            // CmdStatus. Any other existing status is left unchanged.
            if (mercuryResponse.CmdStatus == "Approved")
            {
                response.PaymentInfo.PaymentStatus = AuthorizationStatus.Authorized;
            }
            else if (mercuryResponse.CmdStatus == "Declined" || response.PaymentInfo.PaymentStatus == AuthorizationStatus.Authorized)
            {
                response.PaymentInfo.PaymentStatus = AuthorizationStatus.Declined;
            }

            response.PaymentInfo.CardDetails.LastName = mercuryResponse.CardholderName;
            response.PaymentInfo.CardDetails.MerchantId = mercuryResponse.MerchantID;
            // PinVerified is only ever set to true here, so a non-PIN CVM keeps the prior value.
            if (mercuryResponse.CVM == "PIN VERIFIED")
                response.PaymentInfo.CardDetails.PinVerified = true;
            response.PaymentInfo.CardDetails.EntryMethod = mercuryResponse.EntryMethod;

            // The list is replaced on each call, so print lines never pile up. Entries take the
            // form "PropertyName: value" via nameof, in this fixed order, and only for non-empty
            // fields. TextResponse is included only when it contains an asterisk.
            response.PaymentInfo.CardDetails.RequiredPrintData = new List<string>();
            if (mercuryResponse.TextResponse != null && mercuryResponse.TextResponse.Contains("*"))
            {
                response.PaymentInfo.CardDetails.RequiredPrintData.Add(
                    $"{nameof(mercuryResponse.TextResponse)}: {mercuryResponse.TextResponse}");
            }
            if (!mercuryResponse.ApplicationLabel.IsNullOrEmpty())
            {
                response.PaymentInfo.CardDetails.RequiredPrintData.Add(
                    $"{nameof(mercuryResponse.ApplicationLabel)}: {mercuryResponse.ApplicationLabel}");
            }
            if (!mercuryResponse.AID.IsNullOrEmpty())
            {
                response.PaymentInfo.CardDetails.RequiredPrintData.Add(
                    $"{nameof(mercuryResponse.AID)}: {mercuryResponse.AID}");
            }
            if (!mercuryResponse.TVR.IsNullOrEmpty())
            {
                response.PaymentInfo.CardDetails.RequiredPrintData.Add(
                    $"{nameof(mercuryResponse.TVR)}: {mercuryResponse.TVR}");
            }
            if (!mercuryResponse.IAD.IsNullOrEmpty())
            {
                response.PaymentInfo.CardDetails.RequiredPrintData.Add(
                    $"{nameof(mercuryResponse.IAD)}: {mercuryResponse.IAD}");
            }
            if (!mercuryResponse.TSI.IsNullOrEmpty())
            {
                response.PaymentInfo.CardDetails.RequiredPrintData.Add(
                    $"{nameof(mercuryResponse.TSI)}: {mercuryResponse.TSI}");
            }
            if (!mercuryResponse.ARC.IsNullOrEmpty())
            {
                response.PaymentInfo.CardDetails.RequiredPrintData.Add(
                    $"{nameof(mercuryResponse.ARC)}: {mercuryResponse.ARC}");
            }
            if (!mercuryResponse.CVM.IsNullOrEmpty())
            {
                response.PaymentInfo.CardDetails.RequiredPrintData.Add(
                    $"{nameof(mercuryResponse.CVM)}: {mercuryResponse.CVM}");
            }

            if (response.PaymentInfo.PaymentStatus == AuthorizationStatus.Authorized)
            {
                decimal authAmount, totalAmount;
                var type = response.Type;
                // Authentication replaces RequestedAmount with the parsed Authorize value, while
                // every other type adds it. An unparsable Authorize leaves RequestedAmount
                // unchanged.
                switch (type)
                {
                    case CreditCardTransactionType.Authentication:
                        {
                            if (decimal.TryParse(mercuryResponse.Authorize, out authAmount))
                            {
                                response.RequestedAmount = authAmount;
                            }
                            break;
                        }
                    default:
                        {
                            decimal tipAmount;
                            if (decimal.TryParse(mercuryResponse.Authorize, out tipAmount))
                            {
                                response.RequestedAmount += tipAmount;
                            }
                            break;
                        }
                }
                // ApprovedAmount always equals RequestedAmount, and any excess over the absolute
                // payment amount becomes tip. Example for a non-Authentication type:
                // RequestedAmount 20, Authorize "3", PaymentInfo.Amount -20. That gives
                // RequestedAmount 23, ApprovedAmount 23, totalAmount 20 and ApprovedTipAmount 3.
                response.ApprovedAmount = response.RequestedAmount;

                response.ApprovedTipAmount = decimal.Zero;
                totalAmount = Math.Abs(response.PaymentInfo.Amount);
                if (response.ApprovedAmount > totalAmount)
                {
                    response.ApprovedTipAmount = response.RequestedAmount - totalAmount;
                }

                response.Succeeded = true;
            }
            else
            {
                // Only TransactionStatus is reset; PaymentStatus keeps what the branch above left,
                // such as Declined.
                response.PaymentInfo.TransactionStatus = TransactionState.Unknown;
                response.Succeeded = false;
            }
        }

        public static CreditCardPaymentResponse ParseRequestResponse(
          Payment pmt,
          CreditCardTransactionType type,
          Dictionary<string, string> responseDictionary,
          bool isQuery = false)
        {
            var creditCardResponse = Shared.PreparePaymentResponse(type, pmt);

            if (responseDictionary != null)
            {
                var expectedMercuryResponse = MercuryResponse.ConvertDictionaryToMercuryResponse(responseDictionary, isQuery);
                TransferPaymentResult(expectedMercuryResponse, creditCardResponse);
                Logging.LogPaymentResult(creditCardResponse);
                Shared.UpdateTransactionStatus(type, pmt);
                return creditCardResponse;
            }

            // No response dictionary means no reply was obtained. UpdateTransactionStatus is not
            // called on this path.
            Log.WarnFormat("ProcessTransaction failed");

            creditCardResponse.PaymentInfo.TransactionStatus = TransactionState.Unknown;
            creditCardResponse.PaymentInfo.PaymentStatus = AuthorizationStatus.Unknown;
            creditCardResponse.ReferenceCode = "N/A";
            creditCardResponse.ApprovalCode = "N/A";
            creditCardResponse.StatusCode = "N/A";
            creditCardResponse.StatusMsg = "Payment Gateway error, retry the transaction";
            creditCardResponse.Message = "Payment Engine Error";
            creditCardResponse.Succeeded = false;
            Logging.LogPaymentResult(creditCardResponse);
            return creditCardResponse;
        }

        private static string GetCardBrand(string cardType)
        {
            // Matching ignores case through ToLower. Example: "M/C" gives MasterCard, while a code
            // outside the four listed, such as "JCB", is returned unchanged in its original
            // casing.
            switch (cardType.ToLower())
            {
                case "visa":
                    return "Visa";
                case "m/c":
                    return "MasterCard";
                case "dcvr":
                    return "Discover";
                case "amex":
                    return "Amex";
                default:
                    return cardType;
            }
        }
    }
}
