/*
 * Plain field-only holder for the reported state, amount, bank codes and outcome of one credit
 * card payment.
 */
using System;

namespace Renrotec.PaymentProcessor
{
    /// <summary>
    /// Class to return credit card transaction status
    /// </summary>
    public class CreditCardStatusResponse
    {
        public enum TransactionState
        {
            Unknown,
            Declined,
            PreAuthorized,
            /// <summary>
            /// Authorized takes the same value as PreAuthorized, so the two names cannot be told
            /// apart once stored or compared.
            /// </summary>
            Authorized = PreAuthorized,
            Captured,
            Settled,
            Cancelled
        }
        
        public int PaymentNumber;
        public TransactionState PaymentState;
        public decimal Amount;
        public string BankApprovalCode;
        public string ReferenceId;
        public string Message;
        public DateTime TimeStamp;
        public bool Succeeded;
    }
}
