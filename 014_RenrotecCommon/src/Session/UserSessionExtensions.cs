/*
 * Helpers over a UserSession that look up payments and pre-authorizations by id, gather order
 * items across the checks and the unsubmitted order, and total the balance due. Single-item
 * lookups return null when nothing matches, and most list queries materialize with ToList.
 * PrepSuspenseOrderItemAdjustments is the only helper that mutates anything: it rewrites the
 * adjustment check ids on a single item.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Renrotec.DAL.DTO.Payments;
using CyvoFen.OrderEntry.CalculationEngine;
using Renrotec.DAL.DTO.OrderItems;

namespace Renrotec.Common.Session
{
    public static class UserSessionExtensions
    {
        public static Payment RetrievePayment(this UserSession session, Guid id)
            => session.GetReadOnlyCheckList().SelectMany(c => c.GetReadOnlyPaymentList()).FirstOrDefault(p => p.PaymentId == id);
        public static Payment RetrieveReferenceCheckPayment(this UserSession session, Guid id)
            => session.ReferenceChecks.SelectMany(c => c.GetReadOnlyPaymentList()).FirstOrDefault(p => p.PaymentId == id);
        /// <summary>
        /// Applied payments on checks win; only when none has the id are the pre-authorizations
        /// searched, and then only Authorize transactions.
        /// </summary>
        public static Payment GetPayment(this UserSession session, Guid paymentId) => session.RetrievePayment(paymentId) ?? session.GetAuthorization(paymentId);
        public static bool HasCardOnFile( this UserSession session) => session.CardOnFile != null;

        public static Payment GetAuthorization(this UserSession session, Guid id)
            => session.PreAuthorizations.Where(p => p.TransactionType == TransactionType.Authorize && p.PaymentId == id).FirstOrDefault();

        /// <summary>
        /// Counts every pre-authorization whatever its type or status, so it can exceed the number
        /// that GetAuthorization or GetApprovedPreAuthorization could find.
        /// </summary>
        public static int GetAuthorizationCount(this UserSession session)
            => session.PreAuthorizations.Count;

        public static Payment GetApprovedPreAuthorization(this UserSession session, Guid paymentId, bool returnRecoverdPayment = false)
        {
            Payment preAuth = session.PreAuthorizations
                .Where(p => p.TransactionType == TransactionType.Authorize && p.PaymentStatus == AuthorizationStatus.Approved && p.PaymentId == paymentId)
                .FirstOrDefault();
            if (preAuth == null) return null;

            // With the flag set, an approved pre-authorization that has an OfflineRecoveredPayment
            // is swapped for that payment; otherwise the pre-authorization itself is returned.
            if (returnRecoverdPayment && preAuth.OfflineRecoveredPayment != null) preAuth = preAuth.OfflineRecoveredPayment;
            return preAuth;
        }


        /// <summary>
        /// Returns approved credit card authorizations only, oldest TransactionTimestamp first.
        /// </summary>
        public static List<Payment> GetApprovedCreditCardAuthorizationList(this UserSession session)
            => session.PreAuthorizations
                .Where(p => p.TransactionType == TransactionType.Authorize && p.PaymentStatus == AuthorizationStatus.Approved && p.PaymentType == PaymentType.CreditCard)
                .OrderBy(p => p.TransactionTimestamp)
                .ToList();

        public static List<Payment> GetAuthorizationList(this UserSession session)
            => session.PreAuthorizations
                .OrderBy(p => p.TransactionTimestamp)
                .ToList();

        /// <summary>
        /// Searches only the items on the session's checks, not the unsubmitted order, and matches
        /// the card number by exact string comparison.
        /// </summary>
        public static bool HasGiftCardSold(this UserSession session, string cardNumber)
        {
            foreach (Check c in session.Checks)
            {
                foreach (OrderItem oi in c.OrderItems)
                {
                    if (oi.GiftCardTransaction != null && oi.GiftCardTransaction.GiftCardInfo != null
                                                       && oi.GiftCardTransaction.GiftCardInfo.CardNumber == cardNumber)
                        return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Union drops duplicates under OrderItem's default equality and is evaluated lazily, so
        /// the result reflects both lists at the time it is enumerated.
        /// </summary>
        public static IEnumerable<OrderItem> GetAllOrderItems(this UserSession session)
            => session.MasterCheck.OrderItems.Union(session.Order.OrderItems);

        public static decimal BalanceDue(this UserSession session)
        {
            decimal orderBalance = 0;
            // Unsubmitted order items are priced by copying them into a throwaway Check, so they
            // go through the same BalanceDue calculation as real checks; for example, checks owing
            // 10 and 5 plus order items owing 3 give 18.
            if (session.Order.GetOrderItemCount() > 0)
            {
                var workingChk = new Check();
                workingChk.OrderItems.AddRange(session.Order.OrderItems.ToArray());
                orderBalance = workingChk.BalanceDue();
            }
            return session.GetReadOnlyCheckList().Sum(c => c.BalanceDue()) + orderBalance;
        }

        public static bool CanBeDeleted(this UserSession session) =>
            !session.HasChecks && !session.HasDeposit && !session.HasRemainingBalance && !session.HasOrderItems();

        public static bool HasOrderItems(this UserSession session)
            => session.Order != null && session.Order.OrderItems != null && session.Order.OrderItems.Any();

        /// <summary>
        /// Returns a List of OrderItems from the SessionOrder that correspond to the OrderItemIds of the given List
        /// </summary>
        public static List<OrderItem> GetOrderItemsFromSessionOrder(this UserSession session, IEnumerable<OrderItem> orderItems) =>
            session.GetOrderItemsFromSessionOrderByIds(orderItems.Select(o => o.OrderItemId));

        /// <summary>
        /// Results follow the order of the session's items, not the order of the ids; ids with no
        /// matching item are skipped, and duplicate ids still yield each item once.
        /// </summary>
        public static List<OrderItem> GetOrderItemsFromSessionOrderByIds(this UserSession session, IEnumerable<Guid> orderItemIds) =>
            session.Order.GetOrderItemList().Where(oi => orderItemIds.Contains(oi.OrderItemId)).ToList();

        /// <summary>
        /// Returns a List of OrderItems that match the Session's Checks's OrderItems that correspond to the given ids
        /// </summary>
        public static List<OrderItem> GetOrderItemsFromSessionChecks(this UserSession session, IEnumerable<OrderItem> orderItems) =>
                    session.GetOrderItemsFromSessionChecksByIds(orderItems.Select(o => o.OrderItemId));

        public static List<OrderItem> GetOrderItemsFromSessionChecksByIds(this UserSession session, IEnumerable<Guid> orderItemIds)
        {
            // Flattens the items of every check and discards the intermediate pairing with the
            // check, so the result is just the matching items in check order.
            return session.Checks.SelectMany(checks => checks.GetOrderItemList(), (checks, oi) => new { checks, oi })
                .Where(c => orderItemIds.Contains(c.oi.OrderItemId))
                .Select(c => c.oi)
                .ToList();
        }

        /// <summary>
        /// Readies an item leaving the suspense list for the check it joins: its adjustments are
        /// moved to that check (its taxes stay: the check only recalculates the taxes its items carry).
        /// </summary>
        public static void PrepSuspenseOrderItemAdjustments(this OrderItem orderItem, Guid checkId)
        {
            // An item without adjustments needs nothing; otherwise each adjustment is changed in
            // place, so the caller sees the new CheckId on the same objects.
            if (orderItem.OrderItemAdjustments == null)
                return;
            foreach (var adjustment in orderItem.OrderItemAdjustments)
            {
                adjustment.CheckId = checkId;
            }
        }
    }
}
