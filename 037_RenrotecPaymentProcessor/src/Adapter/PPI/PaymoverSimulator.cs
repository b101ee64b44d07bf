/*
 * Stands in for the live gateway by building canned responses locally, without sending anything,
 * and logs each call as a warning with the charge total. Credit card calls always report response
 * code 1 and copy the request's charge total into every amount field. Gift card calls answer the
 * four known charge types with approved responses and return null for any other.
 */
using System;
using System.Globalization;
using log4net;
using Paygateway;

namespace Renrotec.PaymentProcessor.Adapter.PPI
{
    public class PaymoverSimulator : IPaymoverService
    {
        private static readonly ILog Log = LogManager.GetLogger("PayMover");

        /// <summary>
        /// Sends Credit Card Transaction
        /// </summary>
        /// <param name="request">The CreditCardRequest</param>
        /// <param name="token">the account token</param>
        /// <returns>CreditCardResponse</returns>
        public CreditCardResponse SendCreditCardTransaction(Paygateway.CreditCardRequest request, string token)
        {
            // Every simulated call leaves this warning in the PayMover log before its response is
            // built.
            Log.WarnFormat("SIMULATOR MODE:  Credit Card Transaction = {0}", request.getChargeTotal());
            // ResponseCode 1 is the code CreditCardTransactionQuery.Send accepts as success. Each
            // amount is the charge total formatted with the invariant culture, so the decimal
            // separator is a period whatever the machine's culture. Only a QUERY_PAYMENT request
            // gets payment_approved, and every other charge type gets unknown. Of the query
            // mappings, only the authorization one has a case for payment_approved, so sale and
            // void queries turn it into Unknown. TimeStampCreated is empty, so those mappings skip
            // timestamp parsing.
            return new CreditCardResponse
                       {
                           ResponseCode = 1,
                           ResponseCodeText = "Success",
                           RetryRecommended = false,
                           SecondaryResponseCode = 1,
                           TimeStamp = DateTime.Now,
                           AuthorizedAmount = request.getChargeTotal().ToString(CultureInfo.InvariantCulture),
                           AvsCode = "FAKE CODE",
                           BankApprovalCode = "FAKE APPROVAL",
                           BankTransactionId = "-1",
                           BatchId = "-1",
                           CapturedAmount = request.getChargeTotal().ToString(CultureInfo.InvariantCulture),
                           CaptureReferenceId = "-1",
                           CreditCardVerificationResponse = "FAKE RESPONSE",
                           CreditedAmount = request.getChargeTotal().ToString(CultureInfo.InvariantCulture),
                           IsoCode = "FAKE CODE",
                           ManageUntil = DateTime.MaxValue,
                           MpdResponseCode = 1,
                           MpdResponseCodeText = "FAKE RESPONSE",
                           OrderId = request.getOrderId(),
                           OriginalAuthorizedAmount = request.getChargeTotal().ToString(CultureInfo.InvariantCulture),
                           PayerAuthenticationResponse = "FAKE RESPONSE",
                           PayerIdentifier = "-1",
                           ReferenceId = "-1",
                           RemainingBalance = string.Empty,
                           RequestedAmount = request.getChargeTotal().ToString(CultureInfo.InvariantCulture),
                           State = request.getChargeType() == Paygateway.CreditCardRequest.QUERY_PAYMENT ? "payment_approved" : "unknown",
                           TimeStampCreated = string.Empty
                       };
        }

        /// <summary>
        /// Sends Gift Card Transaction
        /// </summary>
        /// <param name="request">The GiftCardRequest</param>
        /// <param name="token">the account token</param>
        /// <returns>GiftCardResponse</returns>
        public GiftCardResponse SendGiftCardTransaction(GiftCardRequest request, string token)
        {
            Log.WarnFormat("SIMULATOR MODE:  Gift Card Transaction = {0}", request.ChargeTotal);
            // Stays null for a charge type outside the four handled below.
            GiftCardResponse response = null;
            // Balance inquiry reports a fixed 100.00 balance for any card number and ignores
            // ChargeTotal.
            if (request.ChargeType == GiftCardRequest.BALANCE_INQUIRY)
            {
                response = new GiftCardResponse
                               {
                                   ResponseCode = 1,
                                   ResponseCodeText = "Approved",
                                   RetryRecommended = false,
                                   SecondaryResponseCode = 1,
                                   TimeStamp = DateTime.Now,
                                   AccountCurrency = "100.00",
                                   ApprovedAmount = "100.00",
                                   Pan = request.Pan,
                                   PersonalIdentificationNumber = request.PersonalIdentificationNumber,
                                   RemainingBalance = "100.00",
                                   TransactionState = "Authorized"
                               };
            }
            else if (request.ChargeType == GiftCardRequest.ACTIVATE)
            {
                // Activation approves the full charge total and reports it as the new balance.
                response = new GiftCardResponse
                               {
                                   ResponseCode = 1,
                                   ResponseCodeText = "Approved",
                                   RetryRecommended = false,
                                   SecondaryResponseCode = 1,
                                   TimeStamp = DateTime.Now,
                                   AccountCurrency = "0.00",
                                   ApprovedAmount = request.ChargeTotal,
                                   Pan = request.Pan,
                                   PersonalIdentificationNumber = request.PersonalIdentificationNumber,
                                   RemainingBalance = request.ChargeTotal,
                                   TransactionState = "Authorized"
                               };
            }
            else if (request.ChargeType == GiftCardRequest.REDEEM)
            {
                // Redemption approves the full charge total and always leaves a 0.00 balance,
                // whatever the card held.
                response = new GiftCardResponse
                               {
                                   ResponseCode = 1,
                                   ResponseCodeText = "Approved",
                                   RetryRecommended = false,
                                   SecondaryResponseCode = 1,
                                   TimeStamp = DateTime.Now,
                                   AccountCurrency = "0.00",
                                   ApprovedAmount = request.ChargeTotal,
                                   Pan = request.Pan,
                                   PersonalIdentificationNumber = request.PersonalIdentificationNumber,
                                   RemainingBalance = "0.00",
                                   TransactionState = "Authorized"
                               };
            }
            else if (request.ChargeType == GiftCardRequest.RELOAD)
            {
                // Reload reports the charge total as the whole remaining balance instead of adding
                // it to an earlier one. For a 25.00 reload on a card the simulator showed at
                // 100.00, the response still says 25.00.
                response = new GiftCardResponse
                               {
                                   ResponseCode = 1,
                                   ResponseCodeText = "Approved",
                                   RetryRecommended = false,
                                   SecondaryResponseCode = 1,
                                   TimeStamp = DateTime.Now,
                                   AccountCurrency = request.ChargeTotal,
                                   ApprovedAmount = request.ChargeTotal,
                                   Pan = request.Pan,
                                   PersonalIdentificationNumber = request.PersonalIdentificationNumber,
                                   RemainingBalance = request.ChargeTotal,
                                   TransactionState = "Authorized"
                               };
            }

            // Null here means the charge type matched none of BALANCE_INQUIRY, ACTIVATE, REDEEM or
            // RELOAD.
            return response;
        }
    }
}
