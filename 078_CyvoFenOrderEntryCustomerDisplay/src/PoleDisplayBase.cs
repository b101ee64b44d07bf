/*
 * Base for pole displays that turn order events into text. Each Show method builds one line item,
 * usually followed by the balance from the session. It then hands the text to the subclass's
 * DisplayText on a thread-pool task and returns without waiting for it to finish. Subclasses only
 * supply ClearScreen and DisplayText. The ICustomerDisplay members in the region at the end throw
 * NotSupportedException, so callers must not invoke them on these displays.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using Renrotec.Common.Session;
using Renrotec.DAL.DTO;
using Renrotec.DAL.DTO.OrderItems;
using Renrotec.DAL.DTO.Payments;

namespace CyvoFen.OrderEntry.CustomerDisplay
{
    internal abstract class PoleDisplayBase : ICustomerDisplay
    {
        public abstract void ClearScreen();
        public abstract Task DisplayText(string text);

        public void ShowAddedItem(UserSession session, OrderItem item)
        {
            var sb = new StringBuilder();

            // A zero-priced nested-menu parent shows the total of its children instead; for
            // example, a 0.00 parent with children at 3.50 and 2.00 shows 5.50.
            if (item.MenuItemType == MenuItemType.NestedMenu && item.ExtendedPrice == Decimal.Zero)
            {
                var nestedItems = session.GetAllOrderItems().Where(o => o.ParentOrderItemId == item.OrderItemId);

                sb.AppendLineItem(item.DisplayName, nestedItems.Sum(o => o.ExtendedPrice), item.Quantity);
            }
            else
            {
                sb.AppendLineItem(item.DisplayName, item.ExtendedPrice, item.Quantity);
            }

            sb.AppendBalanceLineItem(session);

            Task.Run(async () => await DisplayText(sb.ToString()));
        }

        public void ShowAdjustmentsApplied(UserSession session, IEnumerable<OrderItem> orderItems, IEnumerable<OrderAdjustment> adjustments)
        {
            // First throws on an empty sequence, so callers must pass at least one adjustment; its
            // reason text labels the line.
            var first = adjustments.First();
            var sb = new StringBuilder();

            IEnumerable<OrderAdjustment> appliedAdjustments;
            // Without a parent id the passed adjustments are summed as given. Otherwise every item
            // adjustment across orderItems sharing the first one's parent is gathered, so they
            // display as one total.
            if (first.ParentAdjustmentId == Guid.Empty)
            {
                appliedAdjustments = adjustments;
            }
            else
            {
                appliedAdjustments = orderItems.SelectMany(o => o.OrderItemAdjustments)
                    .Where(o => o.ParentAdjustmentId == first.ParentAdjustmentId);
            }

            // Each amount is rounded to two places before summing, then negated; for example,
            // 1.234 and 2.006 become 1.23 + 2.01 = 3.24, shown as -3.24.
            sb.AppendLineItem(first.AdjustmentReasonDescription,
                appliedAdjustments.Sum(a => Math.Round(a.AppliedAdjustmentAmount, 2))*-1, 1);

            sb.AppendBalanceLineItem(session);

            Task.Run(async () => await DisplayText(sb.ToString()));
        }

        public void ShowAdjustmentsRemoved(UserSession session, IEnumerable<OrderItem> orderItems, IEnumerable<OrderAdjustment> adjustments)
        {
            var first = adjustments.First();
            var sb = new StringBuilder();

            IEnumerable<OrderAdjustment> appliedAdjustments;
            if (first.ParentAdjustmentId == Guid.Empty)
            {
                appliedAdjustments = adjustments;
            }
            else
            {
                appliedAdjustments = orderItems.SelectMany(o => o.OrderItemAdjustments)
                    .Where(o => o.ParentAdjustmentId == first.ParentAdjustmentId);
            }

            // Shown as a positive amount and summed without per-amount rounding.
            sb.AppendLineItem(first.AdjustmentReasonDescription,
                appliedAdjustments.Sum(a => a.AppliedAdjustmentAmount), 1);

            sb.AppendBalanceLineItem(session);

            Task.Run(async () => await DisplayText(sb.ToString()));
        }

        public void ShowGratuityAdded(UserSession session, CheckGratuity gratuity)
        {
            var sb = new StringBuilder();

            sb.AppendLineItem(gratuity.Name, gratuity.GratuityAmount, 1);

            sb.AppendBalanceLineItem(session);

            Task.Run(async () => await DisplayText(sb.ToString()));
        }

        public void ShowGratuityRemoved(UserSession session, CheckGratuity gratuity)
        {
            var sb = new StringBuilder();

            // Negated so removing a gratuity shows as a deduction.
            sb.AppendLineItem(gratuity.Name, gratuity.GratuityAmount * -1, 1);

            sb.AppendBalanceLineItem(session);

            Task.Run(async () => await DisplayText(sb.ToString()));
        }

        public void ShowPayment(UserSession session, Check check, Payment payment)
        {
            var sb = new StringBuilder();

            // The line carries amount plus tip and is followed by the payment's total due rather
            // than the running balance.
            sb.AppendLineItem(payment.PaymentType.ToString(), payment.Amount + payment.TipAmount, 1);
            sb.AppendPaymentTotalDue(session, payment);

            Task.Run(async () => await DisplayText(sb.ToString()));
        }

        public void ShowRemovedItems(UserSession session, IEnumerable<OrderItem> items)
        {
            // An empty sequence shows nothing; Count enumerates the sequence on each call.
            if (items.Count() > 0)
            {
                var sb = new StringBuilder();

                // Several items collapse to one "removed" line; for example, 4.00 × 1 and 6.00 × 2
                // show as "removed", -10.00, quantity 3.
                var name = items.Count() > 1 ? "removed" : items.First().DisplayName;

                sb.AppendLineItem(name, items.Sum(i => i.ExtendedPrice)*-1, items.Sum(i => i.Quantity));

                sb.AppendBalanceLineItem(session);

                Task.Run(async () => await DisplayText(sb.ToString()));
            }
        }

        public void ShowUpdatedItems(UserSession session, IEnumerable<OrderItem> items)
        {
            if (items.Count() > 0)
            {
                var sb = new StringBuilder();

                // Several items show as a count, such as "3 updated", with summed price and
                // quantity.
                var name = items.Count() > 1
                    ? string.Format("{0} updated", items.Count())
                    : items.First().DisplayName;

                sb.AppendLineItem(name, items.Sum(i => i.ExtendedPrice), items.Sum(i => i.Quantity));

                sb.AppendBalanceLineItem(session);

                Task.Run(async () => await DisplayText(sb.ToString()));
            }
        }

        #region unused ICustomerDisplay methods

        /// <summary>
        /// Each member in this region throws NotSupportedException when called.
        /// </summary>
        public void EndOrder()
        {
            throw new NotSupportedException();
        }

        public void StartNewOrder()
        {
            throw new NotSupportedException();
        }

        public void ShowAddedItems(UserSession session)
        {
            throw new NotSupportedException();
        }

        public int GetDeviceType()
        {
            throw new NotSupportedException();
        }

        #endregion
    }
}
