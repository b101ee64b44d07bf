/*
 * Turns Magensa MPPGv3 web-service replies into CreditCardPaymentResponse objects. The four
 * Parse*RequestResponse methods follow one flow: build a base response with
 * Shared.PreparePaymentResponse, scan the reply array, and either return a failure at once or
 * scale the amount by processor and hand the approved output to TransferPaymentResult, then call
 * Shared.UpdateTransactionStatus and log. TransferPaymentResult reads the processor's tagged reply
 * text through getResponseData, using tag names taken from the enum descriptions for that
 * processor. It fills brand, card number, timestamp, reference, status and amounts. With EMV
 * output it decodes tag, two-hex-digit length and value fields through getEMVData and FromHex into
 * receipt print lines.
 */
namespace Renrotec.PaymentProcessor.Adapter.Magensa
{
    using global::Renrotec.DAL.DTO;
    using global::Renrotec.DAL.DTO.Payments;
    using global::Renrotec.PaymentManagement.Enum;
    using global::Renrotec.PaymentManagement.Objects;
    using log4net;
    using System;
    using System.Globalization;
    using System.Linq;
    using System.Text;
    using System.Linq.Expressions;

    /// <summary>
    /// Interpret Magensa Output to internal objects
    /// </summary>
    public static class MagensaInterpreter
    {
        /// <summary>
        /// log4net logger named "magensa"; it is the only static state in the class and is used for
        /// failure warnings and card-brand info lines.
        /// </summary>
        private static readonly ILog Log = LogManager.GetLogger("magensa");

        /// <summary>
        /// Writes a Magensa transaction output into response and response.PaymentInfo in place;
        /// payment is only read, for the fallback amount. Order matters: Notes is filled before the
        /// processor parsing because responseData is read from it, the card brand is set before the
        /// EMV block because ApplicationLabel prints CardDetails.CardBrand, and status is decided
        /// before the amount step, which only runs for Approved.
        /// </summary>
        public static void TransferPaymentResult(Payment payment, MagensaProcessors processor, MPPGv3WebServices.TransactionOutput magensaResponse, CreditCardPaymentResponse response, MPPGv3WebServices.EMVSREDOutput magensaEMVDtl = null)
        {
            // Both checks throw NullReferenceException explicitly rather than
            // ArgumentNullException, so callers catching by exception type see that type; payment
            // and magensaEMVDtl are not checked.
            if (magensaResponse == null)
            {
                throw new NullReferenceException("TransferPaymentResult failed: MagensaResponse object is null");
            }

            if (response == null)
            {
                throw new NullReferenceException("TransferPaymentResult failed: CreditCardPaymentResponse object is null");
            }

            #region Transaction response parsing

            // Each entry keyed "ProcessorResponse" overwrites Notes, so with repeated keys the
            // last one wins; with no such key Notes keeps whatever it held before the call, and
            // that text is what gets parsed below.
            if (magensaResponse.TransactionOutputDetails != null)
            {
                foreach (var kvp in magensaResponse.TransactionOutputDetails)
                {
                    if (kvp.Key.Equals("ProcessorResponse"))
                    {
                        response.PaymentInfo.Notes = kvp.Value;
                    }
                }
            }

            // parse processor response if transaction's approved
            string cardBrand = "";
            // Every field starts as "" so a branch that never reads one (Heartland reads no card
            // number) leaves it empty, which the later steps treat as missing and fill from the
            // parent payment or the payment number.
            string cardNo = "";
            string timestamp = "";
            string referenceCode = "";
            string statusCode = "";
            string statusMessage = "";
            string merchantId = "";

            string responseData = response.PaymentInfo.Notes;

            // The processor only chooses which enum's descriptions serve as tag names; each branch
            // reads the same logical fields. getResponseData returns "" rather than null for a
            // missing tag, so the later ToLower and ToUpper calls on these values cannot hit null.
            switch (processor)
            {
                // Parsing for CreditCardSale sent to Vantiv
                case MagensaProcessors.VantivExpress:
                    cardBrand = getResponseData(responseData, MagensaTransactionDataVW.CardBrand.GetDescription());
                    cardNo = getResponseData(responseData, MagensaTransactionDataVW.CardNumber.GetDescription());
                    // The date and time come from two tags and are joined so the single
                    // reformatting step below handles every processor, e.g. a yyyyMMdd part plus
                    // an HHmmss part gives the 14 digits that step expects. The Vantiv brand is
                    // not passed through GetCardBrand.
                    timestamp = getResponseData(responseData, MagensaTransactionDataVW.TransactionDate.GetDescription())
                        + getResponseData(responseData, MagensaTransactionDataVW.TransactionTime.GetDescription());
                    referenceCode = getResponseData(responseData, MagensaTransactionDataVW.ReferenceCode.GetDescription());
                    statusCode = getResponseData(responseData, MagensaTransactionDataVW.StatusCode.GetDescription());
                    statusMessage = getResponseData(responseData, MagensaTransactionDataVW.StatusMsg.GetDescription());
                    merchantId = getResponseData(responseData, MagensaTransactionDataVW.MerchantId.GetDescription());
                    Log.InfoFormat("CardBrand: {0}",getResponseData(responseData, MagensaTransactionDataVW.CardBrand.GetDescription()));
                    break;

                // Parsing for CreditCardSale sent to Heartland
                case MagensaProcessors.Heartland:
                    cardBrand = GetCardBrand(getResponseData(responseData, MagensaTransactionDataHL.CardBrand.GetDescription()));
                    timestamp = getResponseData(responseData, MagensaTransactionDataHL.TransactionTimestamp.GetDescription());
                    referenceCode = getResponseData(responseData, MagensaTransactionDataHL.ReferenceCode.GetDescription());
                    // Only the last 10 characters are kept, e.g. "123456789012" becomes
                    // "3456789012"; codes of 10 characters or fewer are left unchanged.
                    if (referenceCode.Length>10)
                        referenceCode = referenceCode.Substring(referenceCode.Length-10,10);
                    statusCode = getResponseData(responseData, MagensaTransactionDataHL.StatusCode.GetDescription());
                    statusMessage = getResponseData(responseData, MagensaTransactionDataHL.StatusMsg.GetDescription());
                    // Merchant id is the three values joined with no separator; any missing part
                    // adds "".
                    merchantId = getResponseData(responseData, MagensaTransactionDataHL.LicenseId.GetDescription()) + 
                                 getResponseData(responseData, MagensaTransactionDataHL.SiteId.GetDescription()) +
                                 getResponseData(responseData, MagensaTransactionDataHL.DeviceId.GetDescription());
                    break;

                // Parsing for CreditCardSale sent to TSYS
                case MagensaProcessors.TSYS:
                    cardBrand = GetCardBrand(getResponseData(responseData, MagensaTransactionDataTS.CardBrand.GetDescription()));
                    // The reply supplies only the trailing digits, so twelve asterisks are
                    // prefixed. Because the prefix is always added, cardNo is never empty on this
                    // path and the parent-payment fallback for the card number cannot apply.
                    cardNo = "************" + getResponseData(responseData, MagensaTransactionDataTS.CardNumber.GetDescription());
                    timestamp = getResponseData(responseData, MagensaTransactionDataTS.TransactionTimestamp.GetDescription());
                    referenceCode = getResponseData(responseData, MagensaTransactionDataTS.ReferenceCode.GetDescription());
                    statusCode = getResponseData(responseData, MagensaTransactionDataTS.StatusCode.GetDescription());
                    statusMessage = getResponseData(responseData, MagensaTransactionDataTS.StatusMsg.GetDescription());
                    merchantId = getResponseData(responseData, MagensaTransactionDataTS.MerchantId.GetDescription());
                    Log.InfoFormat("CardBrand: {0}", getResponseData(responseData, MagensaTransactionDataTS.CardBrand.GetDescription()));
                    break;

                // Parsing for CreditCardSale sent to FirstData
                default:
                    // Covers every processor value other than the three above. "Other" survives
                    // only if the try block throws before the assignment; a missing tag yields ""
                    // instead, not "Other".
                    string cardBrandType = "Other";
                    try
                    {
                        cardBrandType = getResponseData(responseData, MagensaTransactionDataFD.CardBrand.GetDescription());
                        Log.InfoFormat("CardBrandID: {0}, CardBrand: {1}", getResponseData(responseData, MagensaTransactionDataFD.CardBrandID.GetDescription()),
                            getResponseData(responseData, MagensaTransactionDataFD.CardBrand.GetDescription()));
                    }
                    catch (Exception ex)
                    {
                        Log.ErrorFormat("Invalid card type: {0}, Error: {1}", getResponseData(responseData, MagensaTransactionDataFD.CardBrandID.GetDescription()), ex.Message);
                    }
                    cardBrand = cardBrandType;
                    cardNo = getResponseData(responseData, MagensaTransactionDataFD.CardNumber.GetDescription());
                    timestamp = getResponseData(responseData, MagensaTransactionDataFD.TransactionTimestamp.GetDescription());
                    referenceCode = getResponseData(responseData, MagensaTransactionDataFD.ReferenceCode.GetDescription());
                    statusCode = getResponseData(responseData, MagensaTransactionDataFD.StatusCode.GetDescription());
                    statusMessage = getResponseData(responseData, MagensaTransactionDataFD.StatusMsg.GetDescription());
                    merchantId = getResponseData(responseData, MagensaTransactionDataFD.MerchantId.GetDescription());
                    break;
            }

            // update payment info with processor response details
            response.PaymentInfo.ApprovalCode = magensaResponse.AuthCode;
            if (response.PaymentInfo.CardDetails == null)
            {
                response.PaymentInfo.CardDetails = new PaymentCard();
            }

            if (string.IsNullOrEmpty(response.PaymentInfo.CardDetails.CardBrand))
            {
                // Brand normalisation runs only when CardDetails had no brand on entry, so an
                // existing brand is never overwritten.
                if ((cardBrand??"")!="")
                {
                    // Match is case-insensitive and ignores surrounding spaces, e.g. " VISA "
                    // becomes "Visa"; an unmatched value is stored exactly as received, untrimmed.
                    switch (cardBrand.ToLower().Trim())
                    {
                        case "mastercard":
                        case "master card":
                            cardBrand = "MasterCard";
                            break;
                        case "visa":
                            cardBrand = "Visa";
                            break;
                        case "amex":
                            cardBrand = "Amex";
                            break;
                        case "discover":
                            cardBrand = "Discover";
                            break;
                    }
                    response.PaymentInfo.CardDetails.CardBrand = cardBrand;
                }
                else if (response.PaymentInfo.ParentPayment?.CardDetails != null)
                {
                    response.PaymentInfo.CardDetails.CardBrand =
                        response.PaymentInfo.ParentPayment?.CardDetails.CardBrand;
                }
            }

            // A number empty on entry is filled from cardNo or the parent payment and stored as
            // received; the masking in the else branch applies only to a number already present
            // when this method was called.
            if (String.IsNullOrEmpty(response.PaymentInfo.CardDetails.CardNumber))
            {
                if ((cardNo ?? "") != "")
                {
                    response.PaymentInfo.CardDetails.CardNumber = cardNo;
                }
                else if (response.PaymentInfo.ParentPayment?.CardDetails != null)
                {
                    response.PaymentInfo.CardDetails.CardNumber =
                        response.PaymentInfo.ParentPayment?.CardDetails.CardNumber;
                }
            }
            else
            {
                var bin = "0000";
                var last4 = "0000";
                var mid = "********";
                // Keeps the first four and last four characters around eight asterisks whatever
                // the length, e.g. "4111111111111111" becomes "4111********1111"; a number under 8
                // characters or all whitespace becomes "0000********0000".
                if (!string.IsNullOrWhiteSpace(response.PaymentInfo.CardDetails.CardNumber) && response.PaymentInfo.CardDetails.CardNumber.Length >= 8)
                {
                    bin = response.PaymentInfo.CardDetails.CardNumber.Substring(0, 4);
                    last4 = response.PaymentInfo.CardDetails.CardNumber.Substring(response.PaymentInfo.CardDetails.CardNumber.Length - 4, 4);
                }
                response.PaymentInfo.CardDetails.CardNumber = bin + mid + last4;
            }

            try
            {
                // Turns "yyyyMMddHHmmss" into "yyyy/MM/dd HH:mm:ss"; each insert position already
                // counts the separators added before it. Any input shorter than 12 characters,
                // including "", makes Insert throw.
                timestamp = timestamp.Insert(4, "/").Insert(7, "/").Insert(10, " ").Insert(13, ":").Insert(16, ":");
            }
            catch (Exception)
            {
                // Fallback is the local server clock, not the processor's time, written in the
                // same format so the exact parse below succeeds.
                timestamp = DateTime.Now.ToString("yyyy/MM/dd HH:mm:ss");
            }
            DateTime txntimestamp;
            // A reformatted string that does not match the pattern exactly, such as one with
            // non-digit characters or extra length, leaves TransactionTimestamp at its previous
            // value.
            if (DateTime.TryParseExact(timestamp, "yyyy/MM/dd HH:mm:ss", CultureInfo.InvariantCulture,
                DateTimeStyles.None, out txntimestamp))
            {
                response.PaymentInfo.TransactionTimestamp = txntimestamp;
            }

            // An empty reference code falls back to the payment number as text; both reference
            // fields always receive the same value.
            if ((referenceCode??"")!="")
            {
                response.PaymentInfo.ReferenceCode = referenceCode;
                response.ReferenceCode = referenceCode;
            }
            else
            {
                response.PaymentInfo.ReferenceCode = "" + response.PaymentInfo.PaymentNumber;
                response.ReferenceCode = "" + response.PaymentInfo.PaymentNumber;
            }
            response.ApprovalCode = magensaResponse.AuthCode;
            response.StatusCode = statusCode;
            response.StatusMsg = statusMessage;
            // StatusMsg is never null here because getResponseData returns "" on failure; the
            // comparison is case-insensitive against three approval words.
            if (response.StatusMsg.ToUpper() == "APPROVAL" || response.StatusMsg.ToUpper() == "APPROVED" || response.StatusMsg.ToUpper() == "SUCCESS")
            {
                response.PaymentInfo.PaymentStatus = AuthorizationStatus.Approved;
            }
            else if (response.StatusMsg.ToUpper() == "DECLINED" ||  response.PaymentInfo.PaymentStatus == AuthorizationStatus.Approved)
            {
                response.PaymentInfo.PaymentStatus = AuthorizationStatus.Declined;
            }

            // Merchant id is overwritten on every call, even with "".
            response.PaymentInfo.CardDetails.MerchantId = merchantId;

            // This block runs only when EMV output is passed, which among the methods here only
            // ParseEMVRequestResponse does.
            if( magensaEMVDtl != null)
            {
                #region Parsing for EMV Metrics
                // The reads below use ProcessData with no null or tag check, so exceptions from
                // getEMVData or FromHex are not caught here and leave response partly updated.
                if (magensaEMVDtl.AdditionalOutputData != null)
                {
                    foreach (var kvp in magensaEMVDtl.AdditionalOutputData)
                    {
                        if (kvp.Key.Equals("EMVSREDDataMasked"))
                        {
                            response.PaymentInfo.ProcessData = kvp.Value;
                        }
                    }
                }

                // A fresh list replaces any earlier print data on each call, and the order of the
                // adds is the print order. The AuthorizationMode and ARC lines are fixed text, not
                // read from the EMV data.
                response.PaymentInfo.CardDetails.RequiredPrintData = new System.Collections.Generic.List<string>();
                response.PaymentInfo.CardDetails.RequiredPrintData.Add($"{nameof(MagensaEMVData.AuthorizationMode)}: Issuer");
                if ((response.PaymentInfo.CardDetails.CardBrand??"")!="")
                    response.PaymentInfo.CardDetails.RequiredPrintData.Add($"ApplicationLabel: {response.PaymentInfo.CardDetails.CardBrand}");
                // Each optional line is added only when its value is non-empty; getEMVData is
                // called twice per tag, once to test and once to print.
                if ((getEMVData(response.PaymentInfo.ProcessData, MagensaEMVData.AID.GetDescription())??"")!="")
                    response.PaymentInfo.CardDetails.RequiredPrintData.Add($"{nameof(MagensaEMVData.AID)}: {getEMVData(response.PaymentInfo.ProcessData, MagensaEMVData.AID.GetDescription())}");
                if ((getEMVData(response.PaymentInfo.ProcessData, MagensaEMVData.TVR.GetDescription())??"")!="")
                    response.PaymentInfo.CardDetails.RequiredPrintData.Add($"{nameof(MagensaEMVData.TVR)}: {getEMVData(response.PaymentInfo.ProcessData, MagensaEMVData.TVR.GetDescription())}");
                if ((getEMVData(response.PaymentInfo.ProcessData, MagensaEMVData.IAD.GetDescription())??"")!="")
                    response.PaymentInfo.CardDetails.RequiredPrintData.Add($"{nameof(MagensaEMVData.IAD)}: {getEMVData(response.PaymentInfo.ProcessData, MagensaEMVData.IAD.GetDescription())}");
                if ((getEMVData(response.PaymentInfo.ProcessData, MagensaEMVData.TSI.GetDescription())??"")!="")
                    response.PaymentInfo.CardDetails.RequiredPrintData.Add($"{nameof(MagensaEMVData.TSI)}: {getEMVData(response.PaymentInfo.ProcessData, MagensaEMVData.TSI.GetDescription())}");
                response.PaymentInfo.CardDetails.RequiredPrintData.Add($"{nameof(MagensaEMVData.ARC)}: 00");
                // The cardholder value is decoded from hex to ASCII and stored whole in LastName,
                // with no splitting into name parts.
                response.PaymentInfo.CardDetails.LastName = Encoding.ASCII.GetString(FromHex(getEMVData(response.PaymentInfo.ProcessData, MagensaEMVData.CARDHOLDER.GetDescription())));
                if ((response.PaymentInfo?.CardDetails?.CardNumber??"")=="")
                {
                    // Only when no card number was found earlier: the decoded value is cut at the
                    // first '=' and its last 16 characters become the number; a shorter part
                    // leaves the number empty.
                    var trackdata = Encoding.ASCII.GetString(FromHex(getEMVData(response.PaymentInfo.ProcessData, MagensaEMVData.CARDNUMBER.GetDescription()))).Split('=').FirstOrDefault();
                    if (trackdata.Length>=16)
                    {
                        response.PaymentInfo.CardDetails.CardNumber =trackdata.Substring(trackdata.Length-16,16);
                    }
                }

                // The first two hex characters, the first byte of the CVM value, choose the
                // printed text, e.g. "5E..." prints SIGNATURE. Any byte not listed counts as PIN
                // VERIFIED OFFLINE and sets PinVerified; a value shorter than two characters adds
                // no CVM line.
                if (getEMVData(response.PaymentInfo.ProcessData, MagensaEMVData.CVM.GetDescription()).Length >= 2)
                {
                    string strCVM = "";
                    switch (getEMVData(response.PaymentInfo.ProcessData, MagensaEMVData.CVM.GetDescription()).Substring(0, 2))
                    {
                        case "1E":
                        case "5E":
                            strCVM = "SIGNATURE";
                            break;
                        case "1F":
                        case "5F":
                            strCVM = "NOT REQ'D";
                            break;
                        case "02":
                        case "42":
                            strCVM = "PIN VERIFIED ONLINE";
                            response.PaymentInfo.CardDetails.PinVerified = true;
                            break;
                        case "00":
                        case "40":
                            strCVM = "FAILED";
                            break;
                        default:
                            strCVM = "PIN VERIFIED OFFLINE";
                            response.PaymentInfo.CardDetails.PinVerified = true;
                            break;
                    }
                    response.PaymentInfo.CardDetails.RequiredPrintData.Add($"{nameof(MagensaEMVData.CVM)}: {strCVM}");
                }
                #endregion
            }

            // Amounts are set only for an Approved status; for any other status the amounts stay
            // as the response was prepared.
            if (response.PaymentInfo.PaymentStatus == AuthorizationStatus.Approved)
            {
                response.ApprovedTipAmount = 0;
                // Without an authorized amount, requested and approved both become the payment's
                // remaining amount plus remaining tip after refunds.
                if (magensaResponse.AuthorizedAmount == null)
                {
                    response.RequestedAmount = payment.AmountRemainingAfterRefunds + payment.TipAmountRemainingAfterRefunds;
                    response.ApprovedAmount = payment.AmountRemainingAfterRefunds + payment.TipAmountRemainingAfterRefunds;
                }
                else
                {
                    response.RequestedAmount = magensaResponse.AuthorizedAmount.HasValue ? (decimal)magensaResponse.AuthorizedAmount.Value : 0;
                    response.ApprovedAmount = magensaResponse.AuthorizedAmount.HasValue ? (decimal)magensaResponse.AuthorizedAmount.Value : 0;
                }

                // The tip is the excess of the authorized amount over the absolute base amount, so
                // a negative Amount compares by size. Example: Amount 20.00 and authorized 23.50
                // give a tip of 3.50; an authorized amount of 20.00 or less leaves the tip at 0.
                // RequestedAmount equals ApprovedAmount at this point.
                var rawAmount = Math.Abs(response.PaymentInfo.Amount);
                if (response.ApprovedAmount > rawAmount)
                {
                    response.ApprovedTipAmount = response.RequestedAmount - rawAmount;
                }
                response.Succeeded = true; 

            }
            else
            {
                // PaymentStatus is left as decided above (Declined or unchanged); only the
                // transaction state and the success flag are set here.
                response.PaymentInfo.TransactionStatus = TransactionState.Unknown; 
                response.Succeeded = false;
            }




            #endregion
        }

        /// <summary>
        /// Folds the swipe reply array into one response and returns it on every path, each logged
        /// through Logging.LogPaymentResult. A non-approved reply returns at once with processor
        /// codes; otherwise the final success flag picks between TransferPaymentResult and a
        /// generic gateway-error response.
        /// </summary>
        public static CreditCardPaymentResponse ParseCardSwipeRequestResponse(Payment pmt, CreditCardTransactionType type, MPPGv3WebServices.ProcessCardSwipeResponse[] transactionResponse, string processorName)
        {
            // Divisor for turning minor currency units into whole units for processors other than
            // the three listed below.
            int tenPowerN = 100;
            CreditCardPaymentResponse response = Shared.PreparePaymentResponse(type, pmt);
            response.Succeeded = false;
            string referenceCode = "";
            // Placeholder replaced by an approved output; it is only passed on when the loop ends
            // with Succeeded true.
            MPPGv3WebServices.TransactionOutput transactionResult = new MPPGv3WebServices.TransactionOutput();
            // Every fault or approval overwrites Succeeded, so the last such element decides:
            // [approved, fault] ends false and [fault, approved] ends true. An element that is
            // neither stops the loop at once. An empty array leaves false and reaches the
            // gateway-error branch.
            for (int i = 0; i < transactionResponse.Length; i++)
            {
                if (transactionResponse[i].MPPGv3WSFault != null)
                {
                    var faultCode = transactionResponse[i].MPPGv3WSFault.FaultCode;
                    var faultMsg = transactionResponse[i].MPPGv3WSFault.FaultReason;
                    // The fault's MagTranID is kept only to be reported if a later element is a
                    // plain non-approval; the fault itself does not end the loop.
                    referenceCode = transactionResponse[i].MPPGv3WSFault.MagTranID;
                    response.Succeeded = false;
                } else if (transactionResponse[i].TransactionOutput.IsTransactionApproved)
                {
                    if (transactionResponse[i].TransactionOutput.Token != null)
                    {
                        // The token is written only when present, so one from an earlier approved
                        // element can remain.
                        response.PaymentInfo.RecordNo = transactionResponse[i].TransactionOutput.Token;
                    }
                    transactionResult = transactionResponse[i].TransactionOutput;
                    response.Succeeded = true;

                }
                else
                {
                    // Returns with Pending status and Unknown state, using the processor's status
                    // code and message; the reference code is the MagTranID of an earlier fault,
                    // or "" if none came first.
                    Log.WarnFormat("ProcessTransaction failed");
                    response.PaymentInfo.TransactionStatus = TransactionState.Unknown;
                    response.PaymentInfo.PaymentStatus = AuthorizationStatus.Pending;
                    response.ReferenceCode = referenceCode;
                    response.ApprovalCode = "N/A";
                    response.StatusCode = transactionResponse[i].TransactionOutput.TransactionStatus;
                    response.StatusMsg = "Transaction error: " + transactionResponse[i].TransactionOutput.TransactionMessage;
                    response.Message = response.StatusMsg;
                    response.Succeeded = false;
                    Logging.LogPaymentResult(response);
                    return response;
                }
            }

            if (response.Succeeded)
            {
                // Only the first space-separated word of processorName is used and must match a
                // member name exactly, since this Enum.Parse overload is case-sensitive; no match
                // throws ArgumentException out of this method.
                var processorKey = (MagensaProcessors)Enum.Parse(typeof(MagensaProcessors),
                    processorName.Split(' ').FirstOrDefault());
                switch (processorKey)
                {
                    // No need to convert from USD's minunits to dollars
                    case MagensaProcessors.VantivExpress:
                    case MagensaProcessors.TSYS:
                    case MagensaProcessors.Heartland:
                        break;
                    default:
                        // Dividing a null authorized amount leaves it null, which
                        // TransferPaymentResult then replaces with the payment's remaining
                        // amounts.
                        transactionResult.AuthorizedAmount = transactionResult.AuthorizedAmount/tenPowerN;
                        break;
                }

                // processorName is parsed a second time here and yields the same member as
                // processorKey.
                TransferPaymentResult(pmt, (MagensaProcessors)Enum.Parse(typeof(MagensaProcessors),
                    processorName.Split(' ').FirstOrDefault()), transactionResult, response);
                // Transaction status is updated on the original payment only after
                // TransferPaymentResult has filled the response.
                Shared.UpdateTransactionStatus(type, pmt);
                Logging.LogPaymentResult(response);
                return response;
            }
            else
            {
                // Generic failure: every code becomes "N/A", so any MagTranID collected from
                // faults is not reported on this path.
                Log.WarnFormat("ProcessTransaction failed");
                response.PaymentInfo.TransactionStatus = TransactionState.Unknown;
                response.PaymentInfo.PaymentStatus = AuthorizationStatus.Pending;
                response.ReferenceCode = "N/A";
                response.ApprovalCode = "N/A";
                response.StatusCode = "N/A";
                response.StatusMsg = "Payment Gateway error, retry the transaction";
                response.Message = "Payment Engine Error";
                response.Succeeded = false;
                Logging.LogPaymentResult(response);
                return response;
            }
        }

        /// <summary>
        /// Same flow as ParseCardSwipeRequestResponse, but it also keeps the EMV output of the
        /// approved element and passes it on so TransferPaymentResult builds the EMV print data.
        /// </summary>
        public static CreditCardPaymentResponse ParseEMVRequestResponse(Payment pmt, CreditCardTransactionType type, MPPGv3WebServices.ProcessEMVSREDResponse[] transactionResponse, string processorName)
        {
            // Same divisor as the other parse methods, here declared const.
            const int tenPowerN = 100;
            CreditCardPaymentResponse response = Shared.PreparePaymentResponse(type, pmt);
            response.Succeeded = false;
            string referenceCode = "";
            MPPGv3WebServices.TransactionOutput transactionResult = new MPPGv3WebServices.TransactionOutput();
            MPPGv3WebServices.EMVSREDOutput transactionDetails = new MPPGv3WebServices.EMVSREDOutput();


            for (int i = 0; i < transactionResponse.Length; i++)
            {
                if (transactionResponse[i].MPPGv3WSFault != null)
                {
                    var faultCode = transactionResponse[i].MPPGv3WSFault.FaultCode;
                    var faultMsg = transactionResponse[i].MPPGv3WSFault.FaultReason;
                    referenceCode = transactionResponse[i].MPPGv3WSFault.MagTranID;
                    response.Succeeded = false;
                }
                else if (transactionResponse[i].TransactionOutput.IsTransactionApproved)
                {
                    if (transactionResponse[i].TransactionOutput.Token != null)
                    {
                        response.PaymentInfo.RecordNo = transactionResponse[i].TransactionOutput.Token;
                    }
                    transactionResult = transactionResponse[i].TransactionOutput;
                    // EMV output is taken from the same element as the transaction output; if that
                    // element carries none, null is passed and the EMV block is skipped.
                    transactionDetails = transactionResponse[i].EMVSREDOutput;

                    response.Succeeded = true;
                }
                else
                {
                    Log.WarnFormat("ProcessTransaction failed");
                    response.PaymentInfo.TransactionStatus = TransactionState.Unknown;
                    response.PaymentInfo.PaymentStatus = AuthorizationStatus.Pending;
                    response.ReferenceCode = referenceCode;
                    response.ApprovalCode = "N/A";
                    // Status code and message come from this non-approved element, prefixed with
                    // "Transaction error: ".
                    response.StatusCode = transactionResponse[i].TransactionOutput.TransactionStatus;
                    response.StatusMsg = "Transaction error: " + transactionResponse[i].TransactionOutput.TransactionMessage;
                    response.Message = response.StatusMsg;
                    response.Succeeded = false;
                    Logging.LogPaymentResult(response);
                    return response;
                }
            }

            if (response.Succeeded)
            {
                var processorKey = (MagensaProcessors)Enum.Parse(typeof(MagensaProcessors),
                    processorName.Split(' ').FirstOrDefault());
                switch (processorKey)
                {
                    // No need to convert from USD's minunits to dollars
                    case MagensaProcessors.VantivExpress:
                    case MagensaProcessors.TSYS:
                    case MagensaProcessors.Heartland:
                        break;
                    default:
                        transactionResult.AuthorizedAmount = transactionResult.AuthorizedAmount / tenPowerN;
                        break;
                }

                // Passing transactionDetails is the only difference from the other three calls to
                // TransferPaymentResult.
                TransferPaymentResult(pmt, (MagensaProcessors)Enum.Parse(typeof(MagensaProcessors), processorName.Split(' ').FirstOrDefault()), transactionResult, response, transactionDetails);
                Shared.UpdateTransactionStatus(type, pmt);
                Logging.LogPaymentResult(response);
                return response;
            }
            else
            {
                Log.WarnFormat("ProcessTransaction failed");
                response.PaymentInfo.TransactionStatus = TransactionState.Unknown;
                response.PaymentInfo.PaymentStatus = AuthorizationStatus.Pending;
                response.ReferenceCode = "N/A";
                response.ApprovalCode = "N/A";
                response.StatusCode = "N/A";
                response.StatusMsg = "Payment Gateway error, retry the transaction";
                response.Message = "Payment Engine Error";
                response.Succeeded = false;
                Logging.LogPaymentResult(response);
                return response;
            }
        }

        /// <summary>
        /// Same flow as ParseCardSwipeRequestResponse for token-based replies; no EMV output is
        /// passed on.
        /// </summary>
        public static CreditCardPaymentResponse ParseTokenRequestResponse(Payment pmt, CreditCardTransactionType type, MPPGv3WebServices.ProcessTokenResponse[] transactionResponse, string processorName)
        {
            int tenPowerN = 100;
            CreditCardPaymentResponse response = Shared.PreparePaymentResponse(type, pmt);
            response.Succeeded = false;
            string referenceCode = "";
            MPPGv3WebServices.TransactionOutput transactionResult = new MPPGv3WebServices.TransactionOutput();
            // The last fault or approval element decides Succeeded, as in the swipe parser.
            for (int i = 0; i < transactionResponse.Length; i++)
            {
                if (transactionResponse[i].MPPGv3WSFault != null)
                {
                    var faultCode = transactionResponse[i].MPPGv3WSFault.FaultCode;
                    var faultMsg = transactionResponse[i].MPPGv3WSFault.FaultReason;
                    referenceCode = transactionResponse[i].MPPGv3WSFault.MagTranID;
                    response.Succeeded = false;
                }
                else if (transactionResponse[i].TransactionOutput.IsTransactionApproved)
                {
                    if (transactionResponse[i].TransactionOutput.Token != null)
                    {
                        response.PaymentInfo.RecordNo = transactionResponse[i].TransactionOutput.Token;
                    }
                    transactionResult = transactionResponse[i].TransactionOutput;
                    response.Succeeded = true;

                }
                else
                {
                    Log.WarnFormat("ProcessTransaction failed");
                    response.PaymentInfo.TransactionStatus = TransactionState.Unknown;
                    response.PaymentInfo.PaymentStatus = AuthorizationStatus.Pending;
                    response.ReferenceCode = referenceCode;
                    response.ApprovalCode = "N/A";
                    response.StatusCode = transactionResponse[i].TransactionOutput.TransactionStatus;
                    response.StatusMsg = "Transaction error: " + transactionResponse[i].TransactionOutput.TransactionMessage;
                    response.Message = response.StatusMsg;
                    response.Succeeded = false;
                    Logging.LogPaymentResult(response);
                    return response;
                }
            }

            if (response.Succeeded)
            {
                var processorKey = (MagensaProcessors)Enum.Parse(typeof(MagensaProcessors),
                    processorName.Split(' ').FirstOrDefault());
                switch (processorKey)
                {
                    // No need to convert from USD's minunits to dollars
                    case MagensaProcessors.VantivExpress:
                    case MagensaProcessors.TSYS:
                    case MagensaProcessors.Heartland:
                        break;
                    default:
                        // Only processors outside the three listed have their amount divided by
                        // 100.
                        transactionResult.AuthorizedAmount = transactionResult.AuthorizedAmount / tenPowerN;
                        break;
                }

                TransferPaymentResult(pmt, (MagensaProcessors)Enum.Parse(typeof(MagensaProcessors),
                    processorName.Split(' ').FirstOrDefault()), transactionResult, response);
                Shared.UpdateTransactionStatus(type, pmt);
                Logging.LogPaymentResult(response);
                return response;
            }
            else
            {
                Log.WarnFormat("ProcessTransaction failed");
                response.PaymentInfo.TransactionStatus = TransactionState.Unknown;
                response.PaymentInfo.PaymentStatus = AuthorizationStatus.Pending;
                response.ReferenceCode = "N/A";
                response.ApprovalCode = "N/A";
                response.StatusCode = "N/A";
                response.StatusMsg = "Payment Gateway error, retry the transaction";
                response.Message = "Payment Engine Error";
                response.Succeeded = false;
                Logging.LogPaymentResult(response);
                return response;
            }
        }

        /// <summary>
        /// Same flow as ParseCardSwipeRequestResponse for reference-id replies; no EMV output is
        /// passed on.
        /// </summary>
        public static CreditCardPaymentResponse ParseReferenceIdRequestResponse(Payment pmt, CreditCardTransactionType type, MPPGv3WebServices.ProcessReferenceIDResponse[] transactionResponse, string processorName)
        {
            int tenPowerN = 100;
            CreditCardPaymentResponse response = Shared.PreparePaymentResponse(type, pmt);
            response.Succeeded = false;
            string referenceCode = "";
            MPPGv3WebServices.TransactionOutput transactionResult = new MPPGv3WebServices.TransactionOutput();
            for (int i = 0; i < transactionResponse.Length; i++)
            {
                if (transactionResponse[i].MPPGv3WSFault != null)
                {
                    var faultCode = transactionResponse[i].MPPGv3WSFault.FaultCode;
                    var faultMsg = transactionResponse[i].MPPGv3WSFault.FaultReason;
                    referenceCode = transactionResponse[i].MPPGv3WSFault.MagTranID;
                    response.Succeeded = false;
                }
                else if (transactionResponse[i].TransactionOutput.IsTransactionApproved)
                {
                    if (transactionResponse[i].TransactionOutput.Token != null)
                    {
                        response.PaymentInfo.RecordNo = transactionResponse[i].TransactionOutput.Token;
                    }
                    transactionResult = transactionResponse[i].TransactionOutput;
                    response.Succeeded = true;
                }
                else
                {
                    Log.WarnFormat("ProcessTransaction failed");
                    response.PaymentInfo.TransactionStatus = TransactionState.Unknown;
                    response.PaymentInfo.PaymentStatus = AuthorizationStatus.Pending;
                    // Reference code here is the MagTranID of any earlier fault element, or "".
                    response.ReferenceCode = referenceCode;
                    response.ApprovalCode = "N/A";
                    response.StatusCode = transactionResponse[i].TransactionOutput.TransactionStatus;
                    response.StatusMsg = "Transaction error: " + transactionResponse[i].TransactionOutput.TransactionMessage;
                    response.Message = response.StatusMsg;
                    response.Succeeded = false;
                    Logging.LogPaymentResult(response);
                    return response;
                }
            }
            if (response.Succeeded)
            {
                var processorKey = (MagensaProcessors)Enum.Parse(typeof(MagensaProcessors),
                    processorName.Split(' ').FirstOrDefault());
                switch (processorKey)
                {
                    // No need to convert from USD's minunits to dollars
                    case MagensaProcessors.VantivExpress:
                    case MagensaProcessors.TSYS:
                    case MagensaProcessors.Heartland:
                        break;
                    default:
                        // Amount is scaled before TransferPaymentResult so its tip calculation
                        // compares against the whole-unit base amount.
                        transactionResult.AuthorizedAmount = transactionResult.AuthorizedAmount / tenPowerN;
                        break;
                }

                TransferPaymentResult(pmt, (MagensaProcessors)Enum.Parse(typeof(MagensaProcessors),
                    processorName.Split(' ').FirstOrDefault()), transactionResult, response);
                Shared.UpdateTransactionStatus(type, pmt);
                Logging.LogPaymentResult(response);
                return response;
            }
            else
            {
                Log.WarnFormat("ProcessTransaction failed");
                response.PaymentInfo.TransactionStatus = TransactionState.Unknown;
                response.PaymentInfo.PaymentStatus = AuthorizationStatus.Pending;
                response.ReferenceCode = "N/A";
                response.ApprovalCode = "N/A";
                response.StatusCode = "N/A";
                response.StatusMsg = "Payment Gateway error, retry the transaction";
                response.Message = "Payment Engine Error";
                response.Succeeded = false;
                Logging.LogPaymentResult(response);
                return response;
            }
        }
        /// <summary>
        /// Returns the trimmed text between the first "&lt;tag&gt;" and the first "&lt;/tag&gt;",
        /// e.g. "&lt;A&gt; x &lt;/A&gt;" with tag "A" gives "x". A missing tag, a null response or
        /// a closing tag before the opening one makes Substring throw, which is caught and turned
        /// into "".
        /// </summary>
        public static string getResponseData(string response, string tag)
        {
            try
            {
                return response.Substring(response.IndexOf("<" + tag + ">") + tag.Length + 2, response.IndexOf("</" + tag + ">") - response.IndexOf("<" + tag + ">") - tag.Length - 2).Trim();
            }
            catch (Exception)
            {
                return "";
            }

        }

        /// <summary>
        /// Finds the first occurrence of the tag anywhere in the hex string, reads the next two hex
        /// digits as a byte count and returns twice that many hex characters, e.g. "XX03A1B2C3"
        /// with tag "XX" gives "A1B2C3". A null response, bad length digits or too little data
        /// throw, and nothing is caught here.
        /// </summary>
        public static string getEMVData(string _response, string _tag)
        { //returns the data in hex format

            var length = Convert.ToInt16(_response.Substring(_response.IndexOf(_tag) + _tag.Length, 2), 16);

            var hexData = _response.Substring(_response.IndexOf(_tag) + _tag.Length + 2, length * 2);

            return hexData.Trim();
        }

        /// <summary>
        /// Strips dashes and turns each pair of hex digits into one byte, e.g. "AB-CD" gives {0xAB,
        /// 0xCD}; an odd trailing digit is ignored, a non-hex pair throws FormatException and null
        /// input throws.
        /// </summary>
        public static byte[] FromHex(string _hex)
        {
            _hex = _hex.Replace("-", String.Empty);
            byte[] raw = new byte[_hex.Length / 2];
            for (int i = 0; i < raw.Length; i++)
            {
                raw[i] = Convert.ToByte(_hex.Substring(i * 2, 2), 16);
            }

            return raw;
        }

        /// <summary>
        /// Maps full names and short codes case-insensitively to display names, e.g. "m" gives
        /// "MasterCard"; any other value is returned unchanged in its original casing. Only the
        /// Heartland and TSYS branches call it, with values from getResponseData that are never
        /// null.
        /// </summary>
        private static string GetCardBrand(string cardType)
        {
            switch (cardType.ToLower())
            {
                case "visa":
                case "v":
                    return "Visa";
                case "mc":
                case "m":
                    return "MasterCard";
                case "disc":
                case "r":
                    return "Discover";
                case "amex":
                case "a":
                    return "Amex";
                default:
                    return cardType;
            }
        }
    }
}
