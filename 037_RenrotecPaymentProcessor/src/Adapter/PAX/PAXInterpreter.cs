/*
 * Turns a terminal credit response into the application's CreditCardPaymentResponse.
 * TransferPaymentResult drives the flow: it rejects a null response, builds the result through
 * Shared, and takes the failure path when HostInformation is missing. Otherwise ParsePaymentInfo
 * first copies response fields into a fresh ProcessorProperties dictionary keyed by the constants
 * below. It then reads codes, card details and EMV receipt lines back from that dictionary. The
 * caller finishes with card masking, token inheritance from a parent payment and the amount and
 * tip rules for response code 000000. The class keeps no state beyond a logger and these key
 * constants; all data lives in the objects passed in.
 */
using log4net;
using Renrotec.DAL.DTO.Payments;
using Renrotec.PaymentManagement.Enum;
using Renrotec.PaymentManagement.Objects;
using System;
using System.Collections.Generic;
using System.Linq;
using Renrotec.Common.Utils;
using Renrotec.Common.Utilities;

namespace Renrotec.PaymentProcessor.Adapter.PAX
{
    internal class PAXInterpreter
    {
        private static readonly ILog Log = LogManager.GetLogger("PAX");


        /// <summary>
        /// These keys name the entries AddProcessorPropertiesToBucket writes; ParsePaymentInfo,
        /// EMVPrintValues and GetPaymentToken read them back, so a renamed key must change in every
        /// one of those places.
        /// </summary>
        private const string AUTH_CODE = "HostInformation.AuthCode";
        private const string TRANSACTION_NUMBER = "TraceInformation.TransactionNumber";
        private const string REFERENCE_NUMBER = "TraceInformation.ReferenceNumber";
        private const string HOST_REFERENCE_NUMBER = "HostInformation.HostReferenceNumber";
        private const string HOST_TRACE_NUMBER = "HostInformation.TraceNumber";
        private const string HOST_TOKEN = "AdditionalInformation.Token";
        private const string ADDITIONAL_INFO_HREF = "AdditionalInformation.HRef";
        private const string EMV_TC = "AdditionalInformation.TC";
        private const string EMV_TVR = "AdditionalInformation.TVR";
        private const string EMV_AID = "AdditionalInformation.AID";
        private const string EMV_TSI = "AdditionalInformation.TSI";
        private const string EMV_ATC = "AdditionalInformation.ATC";
        private const string EMV_APPLAB = "AdditionalInformation.APPLAB";
        private const string EMV_APPPN = "AdditionalInformation.APPPN";
        private const string EMV_CVM = "AdditionalInformation.CVM";
        private const string NOT_APPLICABLE = "N/A";
        private const string REFUNDED = "REFUNDED";
        private const string VOIDED = "VOIDED";

        /// <summary>
        /// Returns an empty string when the payment has no token entry, for example when its
        /// response carried no AdditionalInformation.
        /// </summary>
        public static string GetPaymentToken(Payment payment)
        {
            return KeyValueOrEmptyString(payment.ProcessorProperties, HOST_TOKEN);
        }

        /// <summary>
        /// The order matters: ParsePaymentInfo must fill PaymentInfo before the approval code,
        /// reference code and card fields are copied from it below. Amounts are only evaluated when
        /// ResponseCode is 000000.
        /// </summary>
        public static CreditCardPaymentResponse TransferPaymentResult(CreditCardTransactionType type, Payment payment, DoCreditResponse response)
        {
            Log.InfoFormat("Payment {0}: {1}", payment.PaymentNumber, type);
            if (response == null)
            {
                // A null response is rejected before anything is logged or built, so callers get
                // an exception instead of a half-filled result.
                throw new NullReferenceException("TransferPaymentResult failed: PAX response is null");
            }

            var ccresponse = Shared.PreparePaymentResponse(type, payment);

            // ParsePaymentInfo and AddProcessorPropertiesToBucket read HostInformation without
            // null checks, so a response without it goes straight to the failure fields and
            // parsing is skipped.
            if (response.HostInformation == null)
            {
                GenerateFailedResponse(ccresponse, response);
                return ccresponse;
            }

            ParsePaymentInfo(ccresponse, response, type, payment);

            ccresponse.ApprovalCode = ccresponse.PaymentInfo.ApprovalCode;
            // Runs after ParsePaymentInfo, so these assignments win over the values it set from
            // the same AccountInformation.
            if ((response.AccountInformation?.Account ?? "") != "")
            {
                ccresponse.PaymentInfo.CardNumberDisplay = "************" + response.AccountInformation.Account;
            }
            if ((response.AccountInformation?.Account ?? "") != "")
            {
                // This replaces the CardNumber that ParsePaymentInfo built from the first four
                // characters of Account. The whole Account text now follows the twelve asterisks.
                ccresponse.PaymentInfo.CardDetails.CardNumber = "************" + response.AccountInformation?.Account;
            }
            if ((response.AccountInformation?.Expiration ?? "") != "")
            {
                ccresponse.PaymentInfo.CardDetails.Expiration = response.AccountInformation?.Expiration ?? "";
            }
            if ((response.AccountInformation?.CardHolder ?? "") != "")
            {
                // This runs after ParsePaymentInfo may have copied the parent payment's name. A
                // non-empty cardholder from the response therefore takes precedence over the
                // parent's name.
                ccresponse.PaymentInfo.CardDetails.LastName = response.AccountInformation?.CardHolder ?? "";
            }
            ccresponse.StatusCode = response.HostInformation.HostResponseCode;
            ccresponse.ReferenceCode = ccresponse.PaymentInfo.ReferenceCode;

            // A follow-up payment inherits the parent's token when its own response gave none. The
            // key is added first so the indexer read below cannot fail. The parent's entry is
            // known to exist because GetPaymentToken returned non-empty text.
            if (payment.ParentPayment != null && !string.IsNullOrEmpty(GetPaymentToken(payment.ParentPayment)))
            {
                if (!ccresponse.PaymentInfo.ProcessorProperties.ContainsKey(HOST_TOKEN))
                {
                    ccresponse.PaymentInfo.ProcessorProperties.Add(HOST_TOKEN, "");
                }

                if ((ccresponse.PaymentInfo.ProcessorProperties[HOST_TOKEN] ?? "") == "")
                {
                    ccresponse.PaymentInfo.ProcessorProperties[HOST_TOKEN] = payment.ParentPayment.ProcessorProperties[HOST_TOKEN];
                }
            }

            // Only this code sets Succeeded to true. A 000100 response, which ParsePaymentInfo
            // marks Authorized, still ends here with Succeeded false.
            if (response.ResponseCode == "000000")
            {
                // 000000 is a successful transaction from PAX
                var approvalAmount = response.AmountInformation.ApproveAmount;
                // These amounts are nullable. Arithmetic and comparisons on them yield null or
                // false when a value is missing, which the ?? decimal.Zero fallbacks turn into
                // zero.
                var tipAmount = response.AmountInformation.TipAmount;
                var amountDue = response.AmountInformation.AmountDue;

                if (type == CreditCardTransactionType.Completion)
                {
                    // For a completion, the tip is the approved amount minus the payment amount
                    // plus the parent's amount and tip. Example: approved 60, payment 0, parent
                    // amount 50, parent tip 0 gives 10. A null ApproveAmount makes the result
                    // null, which becomes zero.
                    var actualTipAmount = approvalAmount - (payment.Amount + (payment.ParentPayment?.TipAmount ?? decimal.Zero) + (payment.ParentPayment?.Amount ?? decimal.Zero));
                    ccresponse.ApprovedTipAmount = actualTipAmount ?? decimal.Zero;
                }
                else
                    if (ccresponse.PaymentInfo.TipAmount == decimal.Zero)
                {
                    // A tip already set on the payment is kept; the terminal's tip only fills in
                    // when the payment had none.
                    ccresponse.PaymentInfo.TipAmount = tipAmount ?? decimal.Zero;
                }

                ccresponse.ApprovedAmount = response.AmountInformation.ApproveAmount ?? decimal.Zero;

                // A non-zero AmountDue on a non-completion caps the approved tip. Example:
                // approved 3 with tip 5 gives an approved tip of 3; approved 20 with tip 5 keeps
                // the payment's tip. With no amount due, the terminal's tip is used as is.
                if (type != CreditCardTransactionType.Completion && amountDue.HasValue && amountDue.Value != default(decimal))
                {
                    if (approvalAmount < tipAmount)
                    {
                        ccresponse.ApprovedTipAmount = approvalAmount ?? decimal.Zero;
                    }
                    else
                    {
                        ccresponse.ApprovedTipAmount = ccresponse.PaymentInfo.TipAmount;
                    }
                }
                else if (type != CreditCardTransactionType.Completion)
                {
                    ccresponse.ApprovedTipAmount = tipAmount ?? decimal.Zero;
                }

                ccresponse.Succeeded = true;
            }
            else
            {
                // Non-successful
                ccresponse.Succeeded = false;
            }

            return ccresponse;
        }

        #region Private Methods
        /// <summary>
        /// Fills the failure fields without touching ProcessorProperties. The reference, approval
        /// and status codes all become N/A and the user-facing text comes from GetUnderlyingError.
        /// </summary>
        private static void GenerateFailedResponse(CreditCardPaymentResponse input, DoCreditResponse response)
        {
            Log.InfoFormat("Card  transaction failed: {0}: {1}", response.ResponseCode, response.ResponseMessage);
            input.PaymentInfo.TransactionStatus = TransactionState.Unknown;
            input.PaymentInfo.PaymentStatus = AuthorizationStatus.Failed;
            input.ReferenceCode = NOT_APPLICABLE;
            input.ApprovalCode = NOT_APPLICABLE;
            input.StatusCode = NOT_APPLICABLE;
            input.StatusMsg = GetUnderlyingError(response.ResponseCode, response.ResponseMessage);
            input.Message = "Payment Engine Error";
            input.Succeeded = false;

        }

        /// <summary>
        /// The whole body runs inside one try block. An exception at any step is only logged, and
        /// the later assignments are skipped, so the caller receives a partly filled PaymentInfo.
        /// </summary>
        private static void ParsePaymentInfo(CreditCardPaymentResponse ccresponse, DoCreditResponse response, CreditCardTransactionType type, Payment payment)
        {
            try
            {
                var paymentInfo = ccresponse.PaymentInfo;
                // Must run first: it replaces ProcessorProperties, and the fallbacks for approval
                // and reference codes read from the new dictionary.
                AddProcessorPropertiesToBucket(paymentInfo, response);

                ccresponse.StatusMsg = response.HostInformation.HostResponseMessage;

                // A non-blank AuthCode is used as is; otherwise the bucket entry is used, which
                // holds the same AuthCode or an empty string when it was null. The reference code
                // falls back to HostReferenceNumber the same way.
                var approvalCode = (response.HostInformation?.AuthCode ?? "").Trim() != "" ? response.HostInformation.AuthCode : paymentInfo.ProcessorProperties[AUTH_CODE];
                var referenceCode = (response.TraceInformation?.ReferenceNumber ?? "").Trim() != "" ? response.TraceInformation.ReferenceNumber : paymentInfo.ProcessorProperties[HOST_REFERENCE_NUMBER];

                // The status chosen here can still be overridden: a void, return or refund below
                // replaces the approval code, including the NA set for 000100.
                switch (response.ResponseCode)
                {
                    case "000000":
                        // 000000: success, card detected with no error
                        // Should be processed further for true success with the HostResponse
                        paymentInfo.PaymentStatus = AuthorizationStatus.Success;
                        // The transaction status for a clean terminal result is left to Shared,
                        // based on the transaction type.
                        Shared.UpdateTransactionStatus(type, paymentInfo);
                        break;
                    case "000100":
                        // 000100: success, card not detected
                        paymentInfo.TransactionStatus = TransactionState.Submitted;
                        paymentInfo.PaymentStatus = AuthorizationStatus.Authorized;
                        approvalCode = "NA";
                        referenceCode = "NA";
                        break;
                    case "100002":
                        // 100002: User pressed "Cancel" button
                        ccresponse.StatusMsg = "User cancelled at operation the device. Please retry.";
                        paymentInfo.TransactionStatus = TransactionState.Unknown;
                        paymentInfo.PaymentStatus = AuthorizationStatus.Failed;
                        break;
                    default:
                        paymentInfo.TransactionStatus = TransactionState.Unknown;
                        paymentInfo.PaymentStatus = AuthorizationStatus.Failed;
                        ccresponse.StatusMsg = "ERROR: " + response.ResponseMessage;
                        ccresponse.Succeeded = false;
                        break;
                }


                // These defaults come from the response; a parent payment replaces both, since
                // follow-up transactions copy the original card's entry method and name.
                var entryMethod = response.AccountInformation?.EntryMode.ToString() ?? "";
                var cardHolderName = response.AccountInformation?.CardHolder ?? "";

                if (paymentInfo.ParentPayment != null)
                {
                    entryMethod = paymentInfo.ParentPayment.CardDetails.EntryMethod;
                    cardHolderName = paymentInfo.ParentPayment.CardDetails.LastName;
                }

                // For voids and refunds, the approval code becomes a VOIDED or REFUNDED label.
                // With a parent payment, the reference is the first non-empty value of the current
                // reference, the parent's ReferenceCode, the HRef entry and the host trace number.
                // For example, "", "", "A1" gives "A1". Without a parent, the trace reference
                // number is used.
                if (type == CreditCardTransactionType.Void || type == CreditCardTransactionType.PreAuthorizationCompletionOnly
                    || type == CreditCardTransactionType.Return || type == CreditCardTransactionType.Refund)
                {
                    // Stuff reference and approval codes into payment to show better feedback on Accept Payment screen.
                    if (type == CreditCardTransactionType.Void || type == CreditCardTransactionType.PreAuthorizationCompletionOnly)
                    {
                        approvalCode = VOIDED;
                    }
                    else
                    {
                        approvalCode = REFUNDED;
                    }

                    if (paymentInfo.ParentPayment != null)
                    {
                        referenceCode = CoalesceToEmptyString(referenceCode, paymentInfo.ParentPayment.ReferenceCode, KeyValueOrEmptyString(paymentInfo.ProcessorProperties, ADDITIONAL_INFO_HREF), KeyValueOrEmptyString(paymentInfo.ProcessorProperties, HOST_TRACE_NUMBER));
                    }
                    else
                    {
                        referenceCode = response.TraceInformation.ReferenceNumber;
                    }
                }

                paymentInfo.ApprovalCode = approvalCode;
                paymentInfo.Notes = response.HostInformation.HostResponseMessage;
                paymentInfo.ProcessData = "";
                paymentInfo.ReferenceCode = referenceCode;
                // The key exists only when the response had TraceInformation; a missing
                // TransactionNumber was stored as "0".
                if (paymentInfo.ProcessorProperties.ContainsKey(TRANSACTION_NUMBER))
                {
                    paymentInfo.RecordNo = paymentInfo.ProcessorProperties[TRANSACTION_NUMBER];
                }

                // A payment without card details gets an Unknown card so the card fields below
                // have an object to write to.
                if (paymentInfo.CardDetails == null)
                {
                    paymentInfo.CardDetails = new PaymentCard
                    {
                        PayCardType = Renrotec.DAL.DTO.Payments.CardType.Unknown
                    };
                }

                // get card type string
                string cardTypeStr = "Other";
                // An error while reading the card type is logged and parsing continues.
                // cardTypeStr keeps its default of Other unless it was already changed.
                try
                {
                    if (response.AccountInformation?.CardType != null)
                    {
                        cardTypeStr = response.AccountInformation.CardType.GetDescription();
                        Log.InfoFormat("CardType: {0}, ApplicationLabel: {1}, ApplicationPreferredName: {2}",
                            response.AccountInformation?.CardType?.ToString().Trim(),
                            response.AdditionalInformation?.ApplicationLabel?.Trim(),
                            response.AdditionalInformation?.ApplicationPreferredName?.Trim());

                        // Known brands are matched case-insensitively after trimming; for example,
                        // " VISA " becomes Visa. Any other description passes through unchanged.
                        switch (cardTypeStr.ToLower().Trim())
                        {
                            case "mastercard":
                            case "master card":
                                cardTypeStr = "MasterCard"; // for Credit Card Image
                                break;
                            case "visa":
                                cardTypeStr = "Visa"; // for Credit Card Image
                                break;
                            case "amex":
                                cardTypeStr = "Amex"; // for Credit Card Image
                                break;
                            case "discover":
                                cardTypeStr = "Discover"; // for Credit Card Image
                                break;
                            default:
                                break;
                        }
                    }
                    else if (payment.ParentPayment?.CardDetails?.CardBrand != null)
                    {
                        // This is a refund request and PAX A35 does not return cardType information.
                        // Use the ParentPayment cardBrand instead.
                        cardTypeStr = payment.ParentPayment?.CardDetails?.CardBrand;
                    }
                }
                catch (Exception ex)
                {
                    Log.ErrorFormat("Invalid card type: {0}, Error: {1}", response.AccountInformation?.CardType, ex.Message);
                }

                // When the response has no card type and the parent has no brand, the brand stays
                // Other.
                paymentInfo.CardDetails.CardBrand = cardTypeStr;

                if (!string.IsNullOrEmpty(response.AccountInformation?.Account))
                {
                    // Keeps the first four characters of Account behind twelve asterisks, so
                    // Account needs at least four characters. TransferPaymentResult later
                    // overwrites this value.
                    paymentInfo.CardDetails.CardNumber = string.Format("{0}{1}", new string('*', 12), response.AccountInformation.Account.Substring(0, 4));
                }
                if (!string.IsNullOrEmpty(response.AccountInformation?.Expiration))
                {
                    // Expiration is read as MMYY: "1225" gives month "12" and year "25". It needs
                    // at least four characters.
                    paymentInfo.CardDetails.ExpirationMonth = response.AccountInformation.Expiration.Substring(0, 2);
                    paymentInfo.CardDetails.ExpirationYear = response.AccountInformation.Expiration.Substring(2, 2);
                }

                paymentInfo.CardDetails.EntryMethod = entryMethod;
                paymentInfo.CardDetails.LastName = cardHolderName;


                if (paymentInfo.CardDetails.RequiredPrintData == null)
                {
                    paymentInfo.CardDetails.RequiredPrintData = new List<string>();
                }

                // New EMV lines are added to any that were already there, so existing print data
                // is kept.
                paymentInfo.CardDetails.RequiredPrintData.AddRange(
                    EMVPrintValues(paymentInfo.ProcessorProperties));

                var cvm = response.AdditionalInformation?.CardholderVerificationMethod;
                // A null CVM compares false and leaves PinVerified false. Codes 1 to 5 are the
                // ones EMVPrintValues labels as PIN methods.
                paymentInfo.CardDetails.PinVerified = cvm >= 1 && cvm <= 5;

                paymentInfo.CardDetails.MerchantId = "-"; // this will be displayed for Credit Card Receipt
            }
            catch (Exception ex)
            {
                Log.InfoFormat("ParsePaymentInfo failed: {0}", ex.Message);
            }

        }

        /// <summary>
        /// HostInformation is read directly, so the caller must ensure it is not null. The host,
        /// application label and preferred name entries are always written, the latter two as empty
        /// strings when AdditionalInformation is missing. The other additional-information entries
        /// appear only when that group exists, and the trace entries only when TraceInformation
        /// exists.
        /// </summary>
        private static void AddProcessorPropertiesToBucket(Payment paymentInfo, DoCreditResponse response)
        {
            var properties = new Dictionary<string, string>();

            #region HostInformation and AdditionalInformation
            properties.Add(AUTH_CODE, response.HostInformation.AuthCode ?? "");
            properties.Add(HOST_REFERENCE_NUMBER, response.HostInformation.HostReferenceNumber ?? "");
            properties.Add(HOST_TRACE_NUMBER, response.HostInformation.TraceNumber?.ToString() ?? "");
            properties.Add("HostInformation.BatchNumber", response.HostInformation.BatchNumber ?? "");
            properties.Add("HostInformation.HostResponseCode", response.HostInformation.HostResponseCode ?? "");

            properties.Add(EMV_APPLAB, response.AdditionalInformation?.ApplicationLabel ?? "");
            properties.Add(EMV_APPPN, response.AdditionalInformation?.ApplicationPreferredName ?? "");
            if (response.AdditionalInformation != null)
            {
                properties.Add(HOST_TOKEN, response.AdditionalInformation.Token ?? "");
                // The host reference number is preferred; HRef is only used when it is null.
                properties.Add(ADDITIONAL_INFO_HREF, response.AdditionalInformation.HostReferenceNumber ??
                    response.AdditionalInformation.HRef ?? "" /* client gateway gets the HRef data */);
                properties.Add(EMV_TC, response.AdditionalInformation.TransactionCertificate ?? "");
                properties.Add(EMV_TVR, response.AdditionalInformation.TerminalVerificationResult ?? "");
                properties.Add(EMV_AID, response.AdditionalInformation.ApplicationDedicatedFileName ?? "");
                properties.Add(EMV_TSI, response.AdditionalInformation.TransactionStatusInformation ?? "");
                properties.Add(EMV_ATC, response.AdditionalInformation.ApplicationTransactionCounter ?? "");
                properties.Add(EMV_CVM, response.AdditionalInformation.CardholderVerificationMethod?.ToString() ?? "");
            }
            #endregion

            #region TraceInformation 
            if (response.TraceInformation != null)
            {
                // A missing transaction number is stored as "0", not as an empty string, so
                // RecordNo is never blank when trace data exists.
                properties.Add(TRANSACTION_NUMBER, response.TraceInformation.TransactionNumber?.ToString() ?? "0");
                properties.Add(REFERENCE_NUMBER, response.TraceInformation.ReferenceNumber ?? "");
                properties.Add("TraceInformation.TimeStamp", response.TraceInformation.TimeStamp ?? "");
            }
            #endregion

            // Any earlier ProcessorProperties on the payment are replaced, not merged.
            paymentInfo.ProcessorProperties = properties;

        }

        /// <summary>
        /// Returns the first value that is neither null nor empty, and an empty string when there
        /// is none or no values are given.
        /// </summary>
        private static string CoalesceToEmptyString(params string[] values)
        {
            return values.FirstOrDefault(s => !string.IsNullOrEmpty(s)) ?? "";
        }

        private static List<string> EMVPrintValues(Dictionary<string, string> properties)
        {

            var values = new List<string>();

            // The two application keys are always written by AddProcessorPropertiesToBucket, so
            // the direct indexer is used. The preferred name wins over the label.
            AddFormatIfNotEmpty(values, "APP: {0}", CoalesceToEmptyString(properties[EMV_APPPN], properties[EMV_APPLAB]));
            AddFormatIfNotEmpty(values, "AID: {0}", KeyValueOrEmptyString(properties, EMV_AID));
            AddFormatIfNotEmpty(values, "TC: {0}", KeyValueOrEmptyString(properties, EMV_TC));
            AddFormatIfNotEmpty(values, "TVR: {0}", KeyValueOrEmptyString(properties, EMV_TVR));
            AddFormatIfNotEmpty(values, "TSI: {0}", KeyValueOrEmptyString(properties, EMV_TSI));
            AddFormatIfNotEmpty(values, "ATC: {0}", KeyValueOrEmptyString(properties, EMV_ATC));

            int cvm = 0;
            // The CVM line is printed only when the stored value parses as a positive integer. A
            // value that is missing, empty, zero, negative or not a number leaves it out.
            if (
                properties.ContainsKey(EMV_CVM) &&
                !string.IsNullOrEmpty(properties[EMV_CVM]) &&
                int.TryParse(properties[EMV_CVM], out cvm) && cvm > 0
                )
            {
                string cardHolderVerification = string.Empty;
                // Any code above 7 falls to FAILED; for example, 9 prints "CVM: FAILED".
                switch (cvm)
                {
                    case 1:
                    case 4:
                        cardHolderVerification = "PIN VERIFIED OFFLINE";
                        break;
                    case 2:
                        cardHolderVerification = "PIN VERIFIED ONLINE";
                        break;
                    case 3:
                    case 5:
                        cardHolderVerification = "OFFLINE PIN + SIGN";
                        break;
                    case 6:
                        cardHolderVerification = "SIGNATURE";
                        break;
                    case 7:
                        cardHolderVerification = "NOT REQ'D";
                        break;
                    default:
                        cardHolderVerification = "FAILED";
                        break;
                }
                AddFormatIfNotEmpty(values, "CVM: {0}", cardHolderVerification);
            }

            return values;
        }

        /// <summary>
        /// A missing key gives an empty string, but a key stored with a null value returns null.
        /// </summary>
        private static string KeyValueOrEmptyString(Dictionary<string, string> dict, string keyName)
        {
            if (dict.ContainsKey(keyName))
            {
                return dict[keyName];
            }
            else
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// Only null or empty input is skipped; whitespace-only input is still formatted and added.
        /// </summary>
        private static void AddFormatIfNotEmpty(List<string> list, string format, string input)
        {
            if (!string.IsNullOrEmpty(input))
            {
                list.Add(string.Format(format, input));
            }
        }

        /// <summary>
        /// Codes 100002 and 100001 get fixed texts. Any other code uses the terminal's message, or
        /// a generic text when that message is blank.
        /// </summary>
        private static string GetUnderlyingError(string responseCode, string responseMessage)
        {
            var error = string.Empty;
            switch (responseCode)
            {
                case "100002":
                    error = "Payment request has been canceled. Try again or use another form of payment.";
                    break;
                case "100001":
                    error = "Payment request has timed out. Try again or use another form of payment.";
                    break;
                default:
                    error = (String.IsNullOrWhiteSpace(responseMessage))
                        ? "Payment request has encountered and error. Try again or use another form of payment."
                        : String.Format(String.Format("Error from payment terminal: {0}.", responseMessage));
                    break;
            }

            return error;
        }
        #endregion

    }
}
