/*
 * Extension helpers over a Check: they filter its order items by id and its applied payments by
 * id, status or type. They can also remove a payment by id and look up the check's day part name
 * through a data access call. The payment helpers work on the AppliedPayments list itself, so a
 * removal changes the check.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Renrotec.DAL.DTO.OrderItems;
using Renrotec.DAL.DTO.Payments;

namespace Renrotec.DAL.DTO.Payments
{
    public static class CheckExtensions
    {
        public static List<OrderItem> GetItems(this Check check, List<Guid> itemIds)
        {
            // A null or empty id list returns a new empty list without touching the check's items.
            if (itemIds == null || itemIds.Count <= 0) return new List<OrderItem>();

            // Items whose id is not in itemIds are dropped, and a repeated id in itemIds does not
            // repeat an item in the result.
            return check.GetOrderItemList().Where(oi => itemIds.Contains(oi.OrderItemId))
                .ToList();
        }

        public static Payment GetPaymentById(this Check check, Guid paymentId)
        {
            // List.Find returns the first payment with this id, or null when none matches.
            return check.AppliedPayments.Find(p => p.PaymentId == paymentId);
        }

        public static bool RemovePaymentById(this Check check, Guid paymentId)
        {
            var isRemoved = false;
            // Only that first match is removed, and the result tells the caller whether anything
            // was removed.
            var paymentToBeRemoved = check.GetPaymentById(paymentId);
            if (paymentToBeRemoved != null)
            {
                check.AppliedPayments.Remove(paymentToBeRemoved);
                isRemoved = true;
            }
            return isRemoved;
        }

        public static Payment GetPendingPaymentById(this Check check, Guid paymentId)
        {
            // Returns null unless one payment both has this id and is still Pending, so a payment
            // with this id in another status is not returned.
            return check.AppliedPayments
                .Where(p => p.PaymentStatus == AuthorizationStatus.Pending && p.PaymentId == paymentId)
                .FirstOrDefault();
        }

        public static List<Payment> GetPaymentsByType(this Check check, PaymentType type)
        {
            // Returns a new list, empty when no applied payment has the given type.
            return check.AppliedPayments.Where(p => p.PaymentType == type).ToList();
        }

        public static string GetDayPartName(this Check check)
        {
            var dayPartName = string.Empty;

            // An empty day part id skips the data access call, and a missing record also leaves
            // the name as an empty string.
            if (check.DayPartId != Guid.Empty)
            {
                var dayPart = new DayPartDal().SelectRecordById(check.DayPartId);
                if (dayPart != null)
                {
                    dayPartName = dayPart.Name;
                }
            }
            return dayPartName;
        }

    }
}
