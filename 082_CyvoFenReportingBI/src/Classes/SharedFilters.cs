/*
 * Static filters that pick payments for reporting out of a raw payment list. ValidPayments is the
 * base set that the purchase and refund filters start from. ValidPurchasePayments is that set
 * minus whatever ValidRefundsAndRefundVoids selects, so the two divide the valid payments between
 * them. The offline filter works on the raw list separately.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CyvoFen.Reporting.BI.DTO.Sales.Payments;

namespace CyvoFen.Reporting.BI.Classes
{
    public static class SharedFilters
    {
        /// <summary>
        /// Keeps only completed captures, refunds and voids whose previous transaction status is
        /// not Initialized.
        /// </summary>
        public static List<Payment> ValidPayments(List<Payment> payments)
        {
            return payments
                .Where(o => o.PaymentStatus == AuthorizationStatus.COMPLETED)
                .Where(o => o.TransactionType == TransactionType.CAPTURE
                    || o.TransactionType == TransactionType.REFUND
                    || o.TransactionType == TransactionType.VOID)
                .Where(o => o.PreviousTransactionStatus != TransactionState.Initialized)
                .ToList();
        }

        /// <summary>
        /// Collects offline payments that are not completed or that have no recovered payment, then
        /// removes any collected payment that an offline capture names as its parent. For example,
        /// offline authorization A is dropped if a capture has ParentPaymentId A, while the capture
        /// itself stays if it also matched.
        /// </summary>
        public static List<Payment> OfflinePendingOrDeclinedPayments(List<Payment> payments)
        {
            var capturedCancelled = new List<Payment>();
            var offlinePurchasePayments = payments
                .Where(o => o.Offline && (o.PaymentStatus != AuthorizationStatus.COMPLETED || o.OfflineRecoveredPayment == null));
            capturedCancelled.AddRange(offlinePurchasePayments);

            var capturedAuthorizationIds = new List<Guid>();
            foreach (var payment in payments.Where(o=>o.Offline).ToList())
            {
                if (payment.TransactionType == TransactionType.CAPTURE && capturedCancelled.Any(o => o.PaymentId == payment.ParentPaymentId))
                {
                    capturedAuthorizationIds.Add(payment.ParentPaymentId.Value);
                }
            }

            foreach (var authid in capturedAuthorizationIds)
            {
                var capturedAuthorizationId = authid;
                capturedCancelled.Remove(capturedCancelled.First(o => o.PaymentId == capturedAuthorizationId));
            }

            return capturedCancelled;
        }

        public static List<Payment> ValidPurchasePayments(List<Payment> payments)
        {
            // Except compares elements using Payment's equality and also drops duplicates from the
            // result.
            return ValidPayments(payments)
                .Except(ValidRefundsAndRefundVoids(payments))
                .ToList();
        }

        public static List<Payment> ValidRefundsAndRefundVoids(List<Payment> payments)
        {
            var validPayments = ValidPayments(payments);

            var refunds = validPayments.Where(p => p.TransactionType == TransactionType.REFUND).ToList();
            refunds = refunds.Union(validPayments.Where(p => p.TransactionType == TransactionType.VOID
                && p.CheckTransactionType == DTO.Sales.Checks.CheckTransactionType.REFUND)).ToList();

            // Adds voids whose parent is among the refunds gathered so far, one level deep; Union
            // keeps each payment only once.
            refunds = refunds.Union(validPayments.Where(p => p.TransactionType == TransactionType.VOID
                                    && p.ParentPaymentId.HasValue
                                    && refunds.Any(r => r.PaymentId == p.ParentPaymentId.Value))).ToList();

            return refunds;
        }
    }
}
