/*
 * Selects subsets of sales checks, payments and order items. UserSessionFilters is a set of
 * internal static pass-throughs: check filters read a UserSession's Checks, payment filters
 * forward to CheckQuery, and item filters forward to OrderItemQuery and copy the result into a
 * list. CheckQuery starts from a Check's AppliedPayments, keeps only Approved payments of the
 * chosen transaction types, then narrows by PaymentType. Its results are lazy Where queries, so
 * each enumeration rereads AppliedPayments, while the check filters, item filters and tip-media
 * list are snapshots taken at call time.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using CyvoFen.Reporting.BI.DTO.Sales.UserSessions;
using CyvoFen.Reporting.BI.DTO.Sales.Checks;
using CyvoFen.Reporting.BI.DTO.Sales.OrderItems;
using CyvoFen.Reporting.BI.DTO.Sales.Payments;
using log4net;
using CyvoFen.Reporting.BI.DTO.Sales;
using System.Reflection;



namespace Renrotec.Reports
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using CyvoFen.Reporting.BI.DTO.Sales.Checks;
    using CyvoFen.Reporting.BI.DTO.Sales.OrderItems;
    using CyvoFen.Reporting.BI.DTO.Sales.UserSessions;

    public static class UserSessionFilters
    {
        /// <summary>
        /// Logger named after the declaring type, UserSessionFilters.
        /// </summary>
        private static readonly ILog Log = LogManager.GetLogger(
            System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

        private static Dictionary<DateTime, List<UserSession>> usersessions = new Dictionary<DateTime, List<UserSession>>();

        /// <summary>
        /// Keeps checks whose TransactionType is Sale, Paidout or Refund and drops every other
        /// type; the list is a copy, so later changes to us.Checks are not seen, and a null us
        /// throws NullReferenceException.
        /// </summary>
        internal static IEnumerable<Check> GetSalesRefundAndPaidoutChecks(UserSession us)
        {
            return us.Checks.Where(o => (o.TransactionType == CheckTransactionType.Sale || o.TransactionType == CheckTransactionType.Paidout) || o.TransactionType == CheckTransactionType.Refund).ToList<Check>();
        }

        /// <summary>
        /// No filter: a new list holding every check, which callers may change without touching the
        /// session.
        /// </summary>
        internal static IEnumerable<Check> GetUnfilteredSalesChecks(UserSession us)
        {
            return us.Checks.ToList<Check>();
        }

        /// <summary>
        /// Returns CheckQuery's lazy query, not a copy; enumerating it after the check's payments
        /// change reflects the change.
        /// </summary>
        internal static IEnumerable<Payment> GetPayments_ApprovedCreditPurchasePayments(Check check)
        {
            return CheckQuery.GetApprovedCreditPurchasePayments(check);
        }

        internal static IEnumerable<Payment> GetPayments_ApprovedCreditPurchaseAndRefundPayments(Check check)
        {
            return CheckQuery.GetApprovedCreditPurchaseAndRefundPayments(check);
        }

        internal static IEnumerable<Payment> GetPayments_ApprovedGiftCardPurchasePayments(Check check)
        {
            return CheckQuery.GetApprovedGiftCardPurchasePayments(check);
        }

        internal static IEnumerable<Payment> GetPayments_ApprovedGiftCardPurchaseAndRefundPayments(Check check)
        {
            return CheckQuery.GetApprovedGiftCardPurchaseAndRefundPayments(check);
        }

        internal static IEnumerable<Payment> GetPayments_GetApprovedDepositAppliedPurchasePayments(Check check)
        {
            return CheckQuery.GetApprovedDepositAppliedPurchasePayments(check);
        }

        internal static IEnumerable<Payment> GetPayments_GetApprovedDepositAppliedPurchaseAndRefundPayments(Check check)
        {
            return CheckQuery.GetApprovedDepositAppliedPurchaseAndRefundPayments(check);
        }

        internal static IEnumerable<Payment> GetPayments_ApprovedCashPurchasePayments(Check check)
        {
            return CheckQuery.GetApprovedCashPurchasePayments(check);
        }

        internal static IEnumerable<Payment> GetPayments_ApprovedCashPurchaseAndRefundPayments(Check check)
        {
            return CheckQuery.GetApprovedCashPurchaseAndRefundPayments(check);
        }

        internal static IEnumerable<Payment> GetPayments_ApprovedAlternatePaymentPurchaseAndRefundPayments(Check check)
        {
            return CheckQuery.GetApprovedAlternatePaymentPurchaseAndRefundPayments(check);
        }

        internal static IEnumerable<Payment> GetPayments_ApprovedPurchasePayments(Check check)
        {
            return CheckQuery.GetApprovedPurchasePayments(check);
        }

        /// <summary>
        /// ToList runs the OrderItemQuery selection once and returns a new list that later changes
        /// to the input list do not alter.
        /// </summary>
        internal static IEnumerable<OrderItem> GetSalesItems(List<OrderItem> list)
        {
            return OrderItemQuery.GetSalesItems(list).ToList();
        }

        internal static IEnumerable<OrderItem> GetGiftCardsIssuedItems(List<OrderItem> list)
        {
            return OrderItemQuery.GetGiftCardSalesItems(list).ToList();
        }

        internal static IEnumerable<OrderItem> GetPaidoutItems(List<OrderItem> list)
        {
            return OrderItemQuery.GetPaidoutItems(list).ToList();
        }

        internal static IEnumerable<OrderItem> GetNonRevenueSalesItems(List<OrderItem> list)
        {
            return OrderItemQuery.GetNonRevenueSaleItems(list).ToList();
        }

        internal static IEnumerable<OrderItem> GetDepositItems(List<OrderItem> list)
        {
            return OrderItemQuery.GetDepositItems(list).ToList();
        }

        /// <summary>
        /// Only approved credit and gift card purchases, credit first; cash, applied deposit and
        /// alternate payments are left out.
        /// </summary>
        internal static IEnumerable<Payment> GetPayments_ApprovedPurchasesForTipMedia(Check check)
        {
            return CheckQuery.GetApprovedTipMediaPurchasePayment(check); // i.e., normal purchase or gift card issue
        }
    }
    /// <summary>
    /// The type-specific methods each add a single PaymentType equality filter on top of one of the
    /// two base queries at the end of the class.
    /// </summary>
    public static class CheckQuery
    {
        public static IEnumerable<Payment> GetApprovedCreditPurchasePayments(Check check)
        {
            // Built on GetApprovedPurchasePayments, so an approved GiftCardIssue transaction paid
            // by credit counts as a credit purchase too.
            var purchases = GetApprovedPurchasePayments(check).Where(o => o.PaymentType == PaymentType.Credit);
            return purchases;
        }
        public static IEnumerable<Payment> GetApprovedGiftCardPurchasePayments(Check check)
        {
            var purchases = GetApprovedPurchasePayments(check).Where(o => o.PaymentType == PaymentType.GiftCard);
            return purchases;
        }
        public static IEnumerable<Payment> GetApprovedDepositAppliedPurchasePayments(Check check)
        {
            var purchases = GetApprovedPurchasePayments(check).Where(o => o.PaymentType == PaymentType.AppliedDeposit);
            return purchases;
        }
        public static IEnumerable<Payment> GetApprovedCashPurchasePayments(Check check)
        {
            var purchases = GetApprovedPurchasePayments(check).Where(o => o.PaymentType == PaymentType.Cash);
            return purchases;
        }

        /// <summary>
        /// Example: a check with an approved credit Purchase, an approved credit Refund and a
        /// credit Purchase whose status is not Approved yields the first two here, and only the
        /// first from GetApprovedCreditPurchasePayments.
        /// </summary>
        public static IEnumerable<Payment> GetApprovedCreditPurchaseAndRefundPayments(Check check)
        {
            var purchases = GetApprovedPurchaseAndRefundPayments(check).Where(o => o.PaymentType == PaymentType.Credit);
            return purchases;
        }
        public static IEnumerable<Payment> GetApprovedCashPurchaseAndRefundPayments(Check check)
        {
            var purchases = GetApprovedPurchaseAndRefundPayments(check).Where(o => o.PaymentType == PaymentType.Cash);
            return purchases;
        }
        public static IEnumerable<Payment> GetApprovedAlternatePaymentPurchaseAndRefundPayments(Check check)
        {
            var purchases = GetApprovedPurchaseAndRefundPayments(check).Where(o => o.PaymentType == PaymentType.AlternatePayment);
            return purchases;
        }
        public static IEnumerable<Payment> GetApprovedDepositAppliedPurchaseAndRefundPayments(Check check)
        {
            var purchases = GetApprovedPurchaseAndRefundPayments(check).Where(o => o.PaymentType == PaymentType.AppliedDeposit);
            return purchases;
        }
        public static IEnumerable<Payment> GetApprovedGiftCardPurchaseAndRefundPayments(Check check)
        {
            var purchases = GetApprovedPurchaseAndRefundPayments(check).Where(o => o.PaymentType == PaymentType.GiftCard);
            return purchases;
        }
        /// <summary>
        /// Copies credit purchases and then gift card purchases into one list; since each payment
        /// has a single PaymentType, none can be added twice, and an empty list comes back when
        /// neither kind exists.
        /// </summary>
        public static IEnumerable<Payment> GetApprovedTipMediaPurchasePayment(Check check)
        {
            List<Payment> list = new List<Payment>();

            foreach (var creditPurchase in GetApprovedCreditPurchasePayments(check))
            { list.Add(creditPurchase); }
            foreach (var giftCardPurchase in GetApprovedGiftCardPurchasePayments(check))
            { list.Add(giftCardPurchase); }

            return list;
        }
        /// <summary>
        /// Approved status is required and the type must be Purchase or GiftCardIssue, so refunds
        /// are excluded; Where is deferred, so the filter runs each time the result is enumerated,
        /// and a null AppliedPayments throws ArgumentNullException at the call.
        /// </summary>
        public static IEnumerable<Payment> GetApprovedPurchasePayments(Check check)
        {
            var purchases = check.AppliedPayments.Where(ap => ap.PaymentStatus == AuthorizationStatus.Approved &&
                    (ap.TransactionType == TransactionType.Purchase || ap.TransactionType == TransactionType.GiftCardIssue));
            return purchases;
        }
        /// <summary>
        /// Same as GetApprovedPurchasePayments but also admits Refund transactions, so results
        /// built on it combine purchases and refunds in one sequence.
        /// </summary>
        public static IEnumerable<Payment> GetApprovedPurchaseAndRefundPayments(Check check)
        {
            var purchases = check.AppliedPayments.Where(ap => ap.PaymentStatus == AuthorizationStatus.Approved &&
                    (ap.TransactionType == TransactionType.Purchase || ap.TransactionType == TransactionType.Refund || ap.TransactionType == TransactionType.GiftCardIssue));
            return purchases;
        }
    }
}
