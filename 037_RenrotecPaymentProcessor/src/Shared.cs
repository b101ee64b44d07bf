/*
 * Helpers for credit card processing: one builds a response from a payment, and the other sets the
 * payment's transaction state after approval. PreparePaymentResponse records PaymentStatus into
 * OriginalPaymentStatus when it runs, so calling it before any later status change keeps the prior
 * value. UpdateTransactionStatus changes the passed Payment in place and returns nothing.
 */
using System;
using Renrotec.DAL.DTO.Payments;
using Renrotec.PaymentManagement.Enum;
using Renrotec.PaymentManagement.Objects;

namespace Renrotec.PaymentProcessor
{
    /// <summary>
    /// This class is to hold static helper methods for credit card processing services
    /// </summary>
    internal static class Shared
    {
        /// <summary>
        /// Prepares payment response object from payment DTO
        /// </summary>
        public static CreditCardPaymentResponse PreparePaymentResponse(CreditCardTransactionType type, Payment pmt)
        {
            // Timestamp is local time from DateTime.Now, and OriginalPaymentStatus is read from
            // pmt at this moment. A null pmt throws NullReferenceException.
            return new CreditCardPaymentResponse
            {
                Timestamp = DateTime.Now,
                PaymentInfo = pmt,
                Type = type,
                OriginalPaymentStatus = pmt.PaymentStatus,
            };
        }

        /// <summary>
        /// Updates the payment transaction status of an approved payment
        /// according to the transaction type
        /// </summary>
        public static void UpdateTransactionStatus(CreditCardTransactionType type, Payment pmt)
        {
            // Only approved payments change; any other PaymentStatus leaves TransactionStatus
            // untouched. Sale gives Pending. Void, Authorization, Capture and PreAuth give Void.
            // Refund, Tip, Credit, Inquiry, Completion and Adjustment give Suspect, so an approved
            // Refund, for example, ends as Suspect.
            if (pmt.PaymentStatus == AuthorizationStatus.Approved)
                switch (type)
                {
                    case CreditCardTransactionType.Sale:
                        pmt.TransactionStatus = TransactionState.Pending;
                        break;
                    case CreditCardTransactionType.Refund:
                        pmt.TransactionStatus = TransactionState.Suspect;
                        break;
                    // PostAuth leaves TransactionStatus as it was, and so does any type without
                    // its own case.
                    case CreditCardTransactionType.Void:
                        pmt.TransactionStatus = TransactionState.Void;
                        break;
                    case CreditCardTransactionType.Tip:
                        pmt.TransactionStatus = TransactionState.Suspect;
                        break;
                    case CreditCardTransactionType.Credit:
                        pmt.TransactionStatus = TransactionState.Suspect;
                        break;
                    case CreditCardTransactionType.Inquiry:
                        pmt.TransactionStatus = TransactionState.Suspect;
                        break;
                    case CreditCardTransactionType.Authorization:
                        pmt.TransactionStatus = TransactionState.Void;
                        break;
                    case CreditCardTransactionType.Capture:
                        pmt.TransactionStatus = TransactionState.Void;
                        break;
                    case CreditCardTransactionType.Completion:
                        pmt.TransactionStatus = TransactionState.Suspect;
                        break;
                    case CreditCardTransactionType.PostAuth:
                        break;
                    case CreditCardTransactionType.Adjustment:
                        pmt.TransactionStatus = TransactionState.Suspect;
                        break;
                    case CreditCardTransactionType.PreAuth:
                        pmt.TransactionStatus = TransactionState.Void;
                        break;
                    default:
                        break;
                }
        }
    }
}
