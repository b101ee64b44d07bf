/*
 * Carries the outcome of a credit card transaction query: success flag, approval status, lifecycle
 * state, amount, bank approval code, reference, message and timestamp.
 */
namespace Renrotec.PaymentProcessor.Adapter.PPI
{
    using System;

    /// <summary>
    /// A default instance has Succeeded false, Unknown status and state, amount 0 and null strings.
    /// </summary>
    internal struct CreditCardTransactionQueryResult
    {
        public enum PaymentStatus
        {
            Unknown = 0,
            Declined = 1,
            Approved = 2
        }

        public enum TransactionState
        {
            Unknown = 0,
            Declined = 1,
            PreAuthorized = 2,
            Captured = 3,
            Settled = 4,
            Cancelled = 5
        }

        public bool Succeeded;
        public TransactionState PaymentState;
        public PaymentStatus Status;
        public decimal Amount;
        public string BankApprovalCode;
        public string ReferenceId;
        public string Message;
        public DateTime TimeStamp;
    }
}
