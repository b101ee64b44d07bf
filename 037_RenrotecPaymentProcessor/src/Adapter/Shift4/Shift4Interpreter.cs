/*
 * Converts a Shift4Response into a CreditCardPaymentResponse for a Payment.
 * ParseCardRequestResponse is the entry point and starts from Shared.PreparePaymentResponse. When
 * the first result has no Error, it passes control to TransferPaymentResult, which copies card,
 * reference, approval, receipt and amount fields and sets the authorization status from the Shift4
 * response code. Otherwise it fills in a failure response with placeholder or error text. Only the
 * first element of Result is read, and each branch of ParseCardRequestResponse logs the outcome
 * through Logging.LogPaymentResult before returning.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Renrotec.DAL.DTO.Payments;
using Renrotec.PaymentManagement.Enum;
using Renrotec.PaymentManagement.Objects;
using log4net;

namespace Renrotec.PaymentProcessor.Adapter.Shift4
{
    /// <summary>
    /// Interpreter between Shift4 Responses to Renrotec Objects 
    /// </summary>
    public static class Shift4Interpreter
    {
        /// <summary>
        /// Uses the same logger name as Shift4Processor, so log4net gives both classes one shared
        /// "Shift4" logger.
        /// </summary>
        private static readonly ILog Log = LogManager.GetLogger("Shift4");
        /// <summary>
        /// Parses the card request response.
        /// </summary>
        /// <param name="pmt">The PMT.</param>
        /// <param name="type">The type.</param>
        /// <param name="transactionResponse">The transaction response.</param>
        public static CreditCardPaymentResponse ParseCardRequestResponse(Payment pmt,
            CreditCardTransactionType type, Shift4Response transactionResponse)
        {
            var response = Shared.PreparePaymentResponse(type, pmt);
            // Starts as false, so any path that does not set success explicitly reports failure.
            response.Succeeded = false;

            // A null here means the first result carries no Error object, which is treated as a
            // completed transaction whose outcome is decided by its response code.
            var result = transactionResponse.Result.FirstOrDefault()?.Error;

            if (result == null)
            {

                TransferPaymentResult(pmt, transactionResponse, response);
                Shared.UpdateTransactionStatus(type, pmt);

                // Log Payment transaction in DB (payment_recon table)
                Logging.LogPaymentResult(response);

                // Recomputed from the status that TransferPaymentResult set. Only response codes A
                // or C give Authorized, so a declined card reaches this line but still returns
                // Succeeded = false.
                response.Succeeded = response.PaymentInfo.PaymentStatus == AuthorizationStatus.Authorized;

                return response;
            }
            // Shift4Processor builds an Error with PrimaryCode "500" whenever the HTTP reply is
            // not 200. This branch therefore covers replies that hold no transaction data, which
            // is why every code is "N/A". A returned error that itself has code 500 lands here as
            // well.
            if ((transactionResponse.Result).FirstOrDefault().Error.PrimaryCode == "500")
            {
                Log.WarnFormat("ProcessTransaction failed");

                response.PaymentInfo.TransactionStatus = TransactionState.Unknown;
                response.PaymentInfo.PaymentStatus = AuthorizationStatus.Unknown;
                response.ReferenceCode = @"N/A";
                response.ApprovalCode = @"N/A";
                response.StatusCode = @"N/A";
                response.StatusMsg = @"Payment Gateway error, retry the transaction";
                response.Message = @"Payment Engine Error";
                response.Succeeded = false;

                // Log Payment transaction in DB (payment_recon table)
                Logging.LogPaymentResult(response);
            }
            else
            {
                // Handles an error returned inside a 200 reply. The invoice and response code come
                // from the Transaction part of the same first result, and the error's LongText is
                // appended to StatusMsg.
                Log.WarnFormat("ProcessTransaction failed");

                response.PaymentInfo.TransactionStatus = TransactionState.Unknown;
                response.PaymentInfo.PaymentStatus = AuthorizationStatus.Unknown;
                response.ReferenceCode = transactionResponse.Result.FirstOrDefault().Transaction.Invoice;
                response.ApprovalCode = @"N/A";
                response.StatusCode = transactionResponse.Result.FirstOrDefault().Transaction.ResponseCode;
                response.StatusMsg = @"Transaction error: " + transactionResponse.Result.FirstOrDefault().Error.LongText;
                response.Message = @"Transaction error";
                response.Succeeded = false;

                // Log Payment transaction in DB (payment_recon table)
                Logging.LogPaymentResult(response);

            }

            return response;
        }

        /// <summary>
        /// Transfers the payment result.
        /// </summary>
        /// <param name="payment">The payment.</param>
        /// <param name="transactionResponse">The transaction response.</param>
        /// <param name="response">The response.</param>
        /// <exception cref="System.NullReferenceException">TransferPaymentResult failed: TransactionResponse object is null</exception>
        /// <exception cref="System.NullReferenceException">TransferPaymentResult failed: CreditCardPaymentResponse object is null</exception>
        public static void TransferPaymentResult(Payment payment, Shift4Response transactionResponse,
            CreditCardPaymentResponse response)
        {
            // Nulls are reported by explicit NullReferenceExceptions carrying a message, not by a
            // later dereference.
            if (transactionResponse == null)
            {
                throw new NullReferenceException("TransferPaymentResult failed: TransactionResponse object is null");
            }

            if (response == null)
            {
                throw new NullReferenceException(
                    "TransferPaymentResult failed: CreditCardPaymentResponse object is null");
            }

            // Creating CardDetails up front lets every later assignment write into it without a
            // null check.
            if (response.PaymentInfo.CardDetails == null)
            {
                response.PaymentInfo.CardDetails = new PaymentCard();
            }

            // Iterate through the Response object to Fil CardBrand and CardNumber if they don't exists
            #region Iterate through the Response object to Fil CardBrand and CardNumber
            if (string.IsNullOrEmpty(response.PaymentInfo.CardDetails.CardBrand))
            {
                // A non-empty Shift4 card type is turned into a display name through GetCardType.
                // Otherwise the brand is copied from the parent payment's card, if one exists.
                if ((transactionResponse.Result.FirstOrDefault().Card.Type ?? "") != "")
                {
                    response.PaymentInfo.CardDetails.CardBrand =
                    GetCardType(transactionResponse.Result.FirstOrDefault().Card.Type);
                }
                else
                {
                    if (response.PaymentInfo?.ParentPayment?.CardDetails != null)
                    {
                        response.PaymentInfo.CardDetails.CardBrand = response.PaymentInfo?.ParentPayment?.CardDetails.CardBrand;
                    }
                }
            }

            // A card number is only filled in when the response has none yet. Masking happens only
            // in the else branch, so a number taken from Shift4 or from the parent payment is
            // stored as received.
            if (string.IsNullOrEmpty(response.PaymentInfo.CardDetails.CardNumber))
            {
                if ((transactionResponse.Result.FirstOrDefault().Card.Number ?? "") != "")
                {
                    response.PaymentInfo.CardDetails.CardNumber = transactionResponse.Result.FirstOrDefault().Card.Number;
                }
                else
                {
                    if (response.PaymentInfo?.ParentPayment?.CardDetails != null)
                    {
                        response.PaymentInfo.CardDetails.CardNumber = response.PaymentInfo?.ParentPayment?.CardDetails.CardNumber;
                    }
                }
            }
            else
            {
                // Mask Credit Card
                string firstFour = @"0000", lastFour = @"0000", stars = @"********";

                // For "1234567890123456" this keeps "1234" and "3456". Any number shorter than 8
                // characters keeps the "0000" defaults.
                if (!string.IsNullOrWhiteSpace(response.PaymentInfo.CardDetails.CardNumber) && response.PaymentInfo.CardDetails.CardNumber.Length >= 8)
                {
                    firstFour = response.PaymentInfo.CardDetails.CardNumber.Substring(0, 4);
                    lastFour = response.PaymentInfo.CardDetails.CardNumber.Substring(response.PaymentInfo.CardDetails.CardNumber.Length - 4, 4);
                }
                
                
                // The result is always 16 characters whatever the original length, for example
                // "1234********3456".
                response.PaymentInfo.CardDetails.CardNumber = firstFour + stars + lastFour;
            }
            #endregion
            

            response.PaymentInfo.TransactionTimestamp = transactionResponse.Result.FirstOrDefault().DateTime.DateTime;

            response.PaymentInfo.ReferenceCode = transactionResponse.Result.FirstOrDefault().Transaction.Invoice;
            response.PaymentInfo.ApprovalCode = transactionResponse.Result.FirstOrDefault().Transaction.AuthorizationCode;

            // Reference and approval codes are written both onto PaymentInfo and onto the
            // top-level response, and callers may read either.
            response.ReferenceCode = transactionResponse.Result.FirstOrDefault().Transaction.Invoice;
            response.ApprovalCode = transactionResponse.Result.FirstOrDefault().Transaction.AuthorizationCode;

            response.StatusCode = transactionResponse.Result.FirstOrDefault().Transaction.ResponseCode;
            response.StatusMsg = transactionResponse.Result.FirstOrDefault().Transaction.ResponseCode;

            // Matching is case-insensitive through ToUpper. A and C give Authorized, D gives
            // Failed, and any other code gives Unknown. Every branch replaces the raw code in
            // StatusMsg with readable text.
            switch (response.StatusCode.ToUpper())
            {
                case "A": // Approved (Captured)
                case "C": // Approved (Authorized Only)
                    response.PaymentInfo.PaymentStatus = AuthorizationStatus.Authorized;
                    response.StatusMsg = @"APPROVED";
                    break;

                case "D": // Declined
                    response.PaymentInfo.PaymentStatus = AuthorizationStatus.Failed;
                    response.StatusMsg = @"DECLINED";
                    break;

                default:
                    response.PaymentInfo.PaymentStatus = AuthorizationStatus.Unknown;
                    response.StatusMsg = "Transaction error, please contract support.";
                    break;
            }

            response.PaymentInfo.CardDetails.MerchantId = transactionResponse.Result.FirstOrDefault().Merchant.Mid;
            // RecordNo stores the card token value that Shift4 returned.
            response.PaymentInfo.RecordNo = transactionResponse.Result.FirstOrDefault().Card.Token.Value;

            // Starts a fresh list, then formats each receipt entry as "Key: PrintValue". For
            // example, Key "Total" with PrintValue "10.00" becomes "Total: 10.00".
            response.PaymentInfo.CardDetails.RequiredPrintData = new List<string>();
            transactionResponse.Result.FirstOrDefault().Receipt.ForEach(d =>
            {
                response.PaymentInfo.CardDetails.RequiredPrintData.Add( $"{d.Key}: {d.PrintValue}");
            });

            response.PaymentInfo.CardDetails.LastName = transactionResponse.Result.FirstOrDefault().Customer?.LastName;

            // A second fallback: if the card number is still empty after the steps above, it is
            // taken from the Shift4 card again.
            if ((response.PaymentInfo?.CardDetails?.CardNumber ?? "") == "")
            {
                response.PaymentInfo.CardDetails.CardNumber = transactionResponse.Result.FirstOrDefault().Card?.Number;
            }

            if (response.PaymentInfo.PaymentStatus == AuthorizationStatus.Authorized)
            {
                // The requested amount is the payment's remaining amount plus remaining tip after
                // refunds, for example 40.00 + 5.00 = 45.00. The approved figures come from
                // Shift4's Amount.Total and Amount.Tip.
                response.RequestedAmount = payment.AmountRemainingAfterRefunds +
                                           payment.TipAmountRemainingAfterRefunds;
                response.ApprovedAmount = transactionResponse.Result.FirstOrDefault().Amount.Total;
                response.ApprovedTipAmount = transactionResponse.Result.FirstOrDefault().Amount.Tip;
                response.Succeeded = true;
                return;
            }

            // Reached for Failed and Unknown statuses. The transaction state is marked Unknown,
            // and Succeeded is forced to false.
            response.PaymentInfo.TransactionStatus = TransactionState.Unknown;
            response.Succeeded = false;
        }

        /// <summary>
        /// Matching is exact and case-sensitive. Any unlisted code, or null, returns "Unknown".
        /// </summary>
        public static string GetCardType(string cardType)
        {
            switch (cardType)
            {
                case "AX":
                    return "American Express";
                case "AP":
                    return "Alipay";
                case "BC":
                    return "Backed Card";
                case "CI":
                    return "Citgo";
                case "DB":
                    return "Debit card";
                case "GC":
                    return "Gift Card";
                case "JC":
                    return "JCB";
                case "MC":
                    return "Mastercard";
                case "NS":
                    return "Discover/JCB/Novus";
                case "PL":
                    return "Private Label";
                case "SC":
                    return "Sears Canada";
                case "VS":
                    return "Visa";
                case "WP":
                    return "WeChat Pay";
                case "YC":
                    return "IT’S YOUR CARD";
                default:
                    return "Unknown";
            }
        }
    }
}
