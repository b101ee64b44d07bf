using System;
using Paygateway;

namespace Renrotec.PaymentProcessor.Adapter.PPI
{
    /// <summary>
    /// Flat copy of the gateway's gift card reply, so callers do not depend on the Paygateway
    /// response type. The simulator fills these fields with fixed values, so they are not real data
    /// in simulator mode.
    /// </summary>
    public class GiftCardResponse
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
        /// Gets/Sets the ISO-code currency value for the card.
        /// </summary>
        public string AccountCurrency { get; set; }

        /// <summary>
        /// Gets/Sets the amount of the transaction.
        /// </summary>
        public string ApprovedAmount { get; set; }

        /// <summary>
        /// Gets/Sets the gift card number.
        /// </summary>
        public string Pan { get; set; }

        /// <summary>
        /// Gets/Sets the gift card's assigned PIN number.
        /// </summary>
        public string PersonalIdentificationNumber { get; set; }

        /// <summary>
        /// Gets/Sets the remaining balance associated with the gift card after the transaction has completed.
        /// </summary>
        public string RemainingBalance { get; set; }

        /// <summary>
        /// Gets/Sets the the status of the transaction:
        ///
        /// AUTHORIZED — Indicates the transaction was successful. This state is returned whether or not a reload was requested .
        ///
        /// CREDIT DECLINED — Indicates, for reloads only, that the transaction failed. 
        ///
        /// VOID — Indicates the transaction was not processed. 
        ///
        /// ERROR — Indicates that a condition was encountered that requires further evaluation. This value is used to indicate that the state is neither AUTHORIZED, CREDIT_DECLINED, nor VOID. 
        /// </summary>
        public string TransactionState { get; set; }
    }
}
