using System;
using Paygateway;

namespace Renrotec.PaymentProcessor.Adapter.PPI
{
    /// <summary>
    /// Flat copy of the gateway's credit card reply. The amounts and TimeStampCreated are kept as
    /// strings; CreditCardTransactionQuery parses them with decimal.Parse and Int64.Parse, so a
    /// value that is not numeric throws there.
    /// </summary>
    public class CreditCardResponse
    {
        /// <summary>
        /// Gets/Sets a code that indicates the success or failure of the transaction.
        /// </summary>
        public int ResponseCode { get; set; }

        /// <summary>
        /// Gets/Sets the text alongside the Response Code. This text is either an approval text or an error message containing the reason for a transaction’s failure.
        /// </summary>
        public string ResponseCodeText { get; set; }

        /// <summary>
        /// Gets/Sets a boolean response for Transaction Client functions that submit transactions to the Gateway server. The flag indicates whether or not the application receiving the response should attempt the connection again, if it wasn’t successful the first time.
        /// </summary>
        public bool RetryRecommended { get; set; }

        /// <summary>
        /// Gets/Sets a secondary code that indicates the success or failure of the transaction.
        /// </summary>
        public int SecondaryResponseCode { get; set; }

        /// <summary>
        /// Gets/Sets the time the transaction was processed, as a date-time stamp.
        /// </summary>
        public DateTime TimeStamp { get; set; }

        /// <summary>
        /// Gets/Sets the authorized amount requested for the transaction.
        /// </summary>
        public string AuthorizedAmount { get; set; }

        /// <summary>
        /// Gets/Sets the code that represents the AVS response.
        /// </summary>
        public string AvsCode { get; set; }

        /// <summary>
        /// Gets/Sets the bank approval code. 
        /// </summary>
        public string BankApprovalCode { get; set; }

        /// <summary>
        /// Gets/Sets a bank transaction id.
        /// </summary>
        public string BankTransactionId { get; set; }

        /// <summary>
        /// Gets/Sets a batch settlement id. 
        /// </summary>
        public string BatchId { get; set; }

        /// <summary>
        /// Gets/Sets the captured amount associated with the transaction.
        /// </summary>
        public string CapturedAmount { get; set; }

        /// <summary>
        /// Gets/Sets the capture reference id.
        /// </summary>
        public string CaptureReferenceId { get; set; }

        /// <summary>
        /// Gets/Sets code that represents the CVV2 response.
        /// </summary>
        public string CreditCardVerificationResponse { get; set; }

        /// <summary>
        /// Gets/Sets the credited amount.
        /// </summary>
        public string CreditedAmount { get; set; }

        /// <summary>
        /// Gets/Sets the two-letter currency indicator associated with the card used. (Example: USD for US Dollars, GBP for British Pounds). For a list of available currencies, see the MiCurrency table.
        /// </summary>
        public string IsoCode { get; set; }

        /// <summary>
        /// Gets/Sets the date and time when the payment must be settled before it expires.
        /// </summary>
        public DateTime ManageUntil { get; set; }

        /// <summary>
        /// Gets/Sets the response code from the Merchant Processing Description (MPD) module. If only one transaction was successful, then the response code will reflect that transaction. If both transactions were successful, then 1 is returned. A value of less than 0 indicates that a transaction did not successfully pass through the MPD module and the total charge will be reversed if the module is running in "all or nothing" mode. Depending on the configuration of the MPD rules, a 0 value is sometimes returned.
        /// </summary>
        public int MpdResponseCode { get; set; }

        /// <summary>
        /// Gets/Sets the text alongside the Response Code. This text is either an approval text or an error message containing the reason for a transaction’s failure. 
        /// </summary>
        public string MpdResponseCodeText { get; set; }

        /// <summary>
        /// Gets/Sets an order id to be associated with the transaction.
        /// </summary>
        public string OrderId { get; set; }

        /// <summary>
        /// Gets/Sets the original authorized amount before any transformations occurred (e.g. foreign currency conversions).
        /// </summary>
        public string OriginalAuthorizedAmount { get; set; }

        /// <summary>
        /// Gets/Sets payer authentication response.
        /// </summary>
        public object PayerAuthenticationResponse { get; set; }

        /// <summary>
        /// Gets/Sets the secured customer/card information that allows future transactions to avoid re-passing sensitive data, as the Gateway application stores this data for the merchant using a secure proprietary methodology.
        /// </summary>
        public string PayerIdentifier { get; set; }

        /// <summary>
        /// Gets/Sets payment reference id.
        /// </summary>
        public string ReferenceId { get; set; }

        /// <summary>
        /// Gets/Sets the remaining balance associated with the card.
        /// </summary>
        public string RemainingBalance { get; set; }

        /// <summary>
        /// Gets/Sets the requested amount.
        /// </summary>
        public string RequestedAmount { get; set; }

        /// <summary>
        /// Gets/Sets the status of the transaction:
        ///
        /// ‘failed’ - merchantpayment_payment_declined, 
        /// payment_declined
        ///
        /// ‘voided’ - payment_void
        ///
        /// ‘pending’ - payment_approved, payment_pending
        ///
        /// ‘settled’ - payment_closed
        ///
        /// ‘captured’ - payment_deposited
        ///
        /// ‘unknown’ - anything else.
        /// </summary>
        public string State { get; set; }

        /// <summary>
        /// Gets/Sets the time stamp when the payment was created.
        /// </summary>
        public string TimeStampCreated { get; set; }
    }
}
