/*
 * Extension methods that compute check totals, balances and payment state. UpdateSubtotal passes
 * the check to a CheckCalculationHandler unless the check is reference-only. GetExpectedCheckTotal
 * runs that recalculation first and then adds the refreshed subtotal, gratuities with their tax,
 * and TaxOwed. BalanceDue and the unpaid-balance methods subtract approved payment amounts from
 * that total; they call the obsolete overload, which resolves the handler from UnityConfiguration.
 * HasPayments and IsModifiable only inspect AppliedPayments.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Renrotec.Common.Utilities;
using Renrotec.DAL.DTO.OrderItems;
using Renrotec.DAL.DTO.Payments;
using CyvoFen.OrderEntry.CalculationEngine;

namespace CyvoFen.OrderEntry.CalculationEngine
{

    /// <summary>
    /// Extension methods to assist with check-related calculations
    /// </summary>
    public static class CheckExtensions
    {
        /// <summary>
        /// Updates the subtotal and related fields for a check.
        /// </summary>
        [Obsolete("Use UpdateSubtotal(Check, CheckCalculationHandler) instead.")]
        public static void UpdateSubtotal(this Check check)
        {
            // Resolves a handler from the container on every call, then delegates to the handler
            // overload.
            var handler = UnityConfiguration.Resolve<CheckCalculationHandler>();
            UpdateSubtotal(check, handler);
        }

        public static void UpdateSubtotal(this Check check, CheckCalculationHandler handler)
        {
            // Reference-only checks are not recalculated, so their stored subtotal and tax fields
            // stay as they are.
            if (check.ForReferenceOnly)
            {
                return;
            }

            handler.Recalculate(check);
        }

        /// <summary>
        /// Returns the signed adjustment total: item adjustments and forgiven tax are subtracted,
        /// gratuities added. A null item list or a null OrderItemAdjustments contributes zero.
        /// </summary>
        public static decimal GetExpectedCheckAdjustmentTotal(this Check check)
        {
            var total = decimal.Zero;
            var orderItems = check.GetOrderItemList();
            // Example: adjustments of 2.00, tax forgiven of 0.50 and gratuities of 3.00 give -2.00
            // - 0.50 + 3.00 = 0.50.
            total = total - (orderItems != null ? orderItems.SelectMany(oi => oi.OrderItemAdjustments ?? new List<Renrotec.DAL.DTO.OrderAdjustment>()).
                Sum(oi => oi.ExtendedAppliedAdjustmentAmount) : decimal.Zero)
                - (orderItems != null ? orderItems.Sum(oi => oi.TaxForgiven) : decimal.Zero);

            total += check.CheckGratuities == null ? decimal.Zero : check.CheckGratuities.Sum(cg => cg.GratuityAmount);
            return total;
        }

        public static decimal GetExpectedCheckTaxTotal(this Check check)
        {
            var totalTax = check.Taxes == null ? decimal.Zero : check.Taxes.Sum(ct => ct.Owed);
            // A gratuity with a null tax list yields null, and the nullable Sum skips nulls, so
            // that gratuity adds no tax.
            totalTax += check.CheckGratuities == null ? decimal.Zero : check.CheckGratuities.Sum(cg => (
                cg.CheckGratuityTaxes == null ? (decimal?)null : cg.CheckGratuityTaxes.Sum(gt => gt.Owed))) ?? decimal.Zero;
            return totalTax;
        }

        public static decimal GetExpectedCheckTotal(this Check check, CheckCalculationHandler handler)
        {
            // Recalculation must come before ExtendedSubTotal and TaxOwed are read, or the total
            // would use stale values.
            check.UpdateSubtotal(handler);
            var total = default(decimal);

            // With no order items the subtotal is left out, and the total is only gratuities plus
            // tax.
            if (check.GetOrderItemList().Count > 0)
            {
                total = check.ExtendedSubTotal;
            }

            if (!check.CheckGratuities.IsNullOrEmpty())
            {
                total += check.CheckGratuities.Sum(cg => cg.GratuityAmount + cg.GratuityTaxAmount);
            }

            // Example: subtotal 20.00, one gratuity of 3.00 with 0.24 tax, and TaxOwed 1.60 give
            // 24.84.
            total += check.TaxOwed;

            return total;
        }

        [Obsolete("Use GetExpectedCheckTotal(Check, CheckCalculationHandler) instead.")]
        public static decimal GetExpectedCheckTotal(this Check check)
        {
            var total = default(decimal);
            // Same sum as the handler overload, but the handler is resolved inside the obsolete
            // UpdateSubtotal.
            check.UpdateSubtotal();

            if (check.GetOrderItemList().Count > 0)
            {
                total = check.ExtendedSubTotal;
            }

            if (!check.CheckGratuities.IsNullOrEmpty())
            {
                total += check.CheckGratuities.Sum(cg => cg.GratuityAmount + cg.GratuityTaxAmount);
            }

            total += check.TaxOwed;

            return total;
        }

        /// <summary>
        /// Calculates the balance for a check. If the result is positive the check is under paid. If the result is negative the check is over paid.
        /// </summary>
        public static decimal BalanceDue(this Check check)
        {
            var captures = check.AppliedPayments.Where(p => p.PaymentStatus == AuthorizationStatus.Approved && p.TransactionType == TransactionType.Capture).Sum(p => p.Amount);
            var refunds = check.AppliedPayments.Where(p => p.PaymentStatus == AuthorizationStatus.Approved && p.TransactionType == TransactionType.Refund).Sum(p => p.Amount);
            var voidcaptures = check.AppliedPayments.Where(p => p.PaymentStatus == AuthorizationStatus.Approved && p.TransactionType == TransactionType.VoidCapture).Sum(p => p.Amount);

            // Amounts are added as stored, so the sign of each refund or void-capture amount
            // decides whether it lowers the paid total. Authorizations are not counted here.
            var totalPaid = captures + refunds + voidcaptures;

            // Example: an expected total of 50.00 with one approved capture of 30.00 leaves 20.00
            // due.
            var result = check.GetExpectedCheckTotal() - totalPaid;

            return result;
        }

        /// <summary>
        /// If the result is positive the check is under paid. If the result is negative the check is over paid. If the result is 0 there is no change or the check is paid in full.
        /// </summary>
        public static decimal UnpaidBalance(this Check check)
        {
            var balanceDue = check.BalanceDue();

            // An overpayment gives a negative balance, which is reported as zero, so the result is
            // never below zero.
            if (balanceDue > 0)
            {
                return balanceDue;
            }
            else
            {
                return 0;
            }
        }

        public static decimal UnpaidBalanceIncludeAuthorizations(this Check check)
        {
            var unpaidBalance = default(decimal);
            // Exclude captured authorizations
            var excludedAuthorizations = new List<Payment>();
            foreach (var appliedPayment in check.AppliedPayments)
            {
                // An approved authorization counts only while no capture in the list names its
                // PaymentId as ParentPaymentId. Once captured, its amount is already in the
                // capture sum and would otherwise be counted twice. The capture's own status is
                // not checked.
                if (appliedPayment.PaymentStatus == AuthorizationStatus.Approved && appliedPayment.TransactionType == TransactionType.Authorization && !check.AppliedPayments.Any(p => p.TransactionType == TransactionType.Capture && appliedPayment.PaymentId.Equals(p.ParentPaymentId)))
                {
                    excludedAuthorizations.Add(appliedPayment);
                }
            }

            var authorizations = excludedAuthorizations.Where(p => p.PaymentStatus == AuthorizationStatus.Approved && p.TransactionType == TransactionType.Authorization).Sum(p => p.Amount);
            var captures = check.AppliedPayments.Where(p => p.PaymentStatus == AuthorizationStatus.Approved && p.TransactionType == TransactionType.Capture).Sum(p => p.Amount);
            var refunds = check.AppliedPayments.Where(p => p.PaymentStatus == AuthorizationStatus.Approved && p.TransactionType == TransactionType.Refund).Sum(p => p.Amount);
            var voidcaptures = check.AppliedPayments.Where(p => p.PaymentStatus == AuthorizationStatus.Approved && p.TransactionType == TransactionType.VoidCapture).Sum(p => p.Amount);
            // Abs counts each kind by magnitude whatever its stored sign: captures and open
            // authorizations add, refunds and void captures subtract. Example: capture 30, open
            // authorization 10 and refund 5 give 35 paid, so a 50.00 total leaves 15.00.
            var totalPaid = Math.Abs(captures) + Math.Abs(authorizations) - (Math.Abs(refunds) + Math.Abs(voidcaptures));
            var result = check.GetExpectedCheckTotal() - totalPaid;

            // A negative result, meaning an overpayment, leaves unpaidBalance at its default of
            // zero.
            if (result > 0)
            {
                unpaidBalance = result;
            }

            return unpaidBalance;
        }

        public static bool HasPayments(this Check check)
        {
            // A null payment list means no payments. Approved authorizations alone do not count as
            // payments.
            return check.AppliedPayments == null ? false : check.AppliedPayments.Any(p => p.PaymentStatus == AuthorizationStatus.Approved && (p.TransactionType == TransactionType.Capture || p.TransactionType == TransactionType.Refund || p.TransactionType == TransactionType.VoidCapture));
        }

        /// <summary>
        /// A check is modifiable as long as there are no payments (only voidable pre-auth)
        /// </summary>
        public static bool IsModifiable(this Check check)
        {
            var authorizations = check.AppliedPayments;
            // A null payment list makes the check not modifiable. Otherwise it stays modifiable
            // until any payment whose type is not Pre_Authorization has TransactionStatus
            // Approved. These are different fields from the PaymentStatus and TransactionType used
            // above.
            return authorizations == null ? false : !authorizations.Where(payment => (!payment.PaymentType.Equals(PaymentType.Pre_Authorization)))
                                                                   .Where(payment => (payment.TransactionStatus.Equals(TransactionState.Approved))).Any(); // Check for any approved non-pre-auth payments
        }
    }
}
