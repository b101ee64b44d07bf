/*
 * Splits one order item on a check into several items whose quantities follow a list of split
 * values, and splits its combo children the same way. The first piece reuses the original item;
 * the others are copies with new ids that get added to the check, and MoneySplitter divides the
 * price among all pieces. Each combo child is split recursively, with quantities scaled to the
 * child's own quantity. The child pieces are then transposed so that every child piece for split i
 * is reparented under parent piece i. Each piece then gets its quantity, extended price and flat
 * adjustments rescaled, and its subtotal recomputed.
 */
namespace CyvoFen.OrderEntry.CalculationEngine
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    using Renrotec.DAL.DTO;
    using Renrotec.DAL.DTO.OrderItems;
    using Renrotec.DAL.DTO.Payments;

    using log4net;

    public class OrderItemSplitter
    {
        private static readonly log4net.ILog Log = log4net.LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// Splits an Order Item based on the given array of split values. Will replace the Order Item on the Check with one or more new Order Items, which represent
        /// the split values from the original Order Item. NOTE: an array of values, Ex. (decimal[])[1, 4, 8] represents a request to split the Order Item into 3 Order Items,
        /// with values of 1, 4 and 8, where total quantity = 13.
        /// </summary>
        /// <param name="originalOrderItem">The Original Item</param>
        /// <param name="splitValues">Array of [1, 4, 8] where Quantity will be 1, 4 and 8, after items are split</param>
        /// <param name="isChildItem">Signifies whether or not the order item is child of combo, used to determine whether the split quantities are scaled to the original quantity</param>
        /// <returns>OrderItemSplitResults containing 1 or more OrderItems</returns>
        public OrderItemSplitResults SplitOrderItemAndReplaceOnCheck(
            OrderItem originalOrderItem,
            Check check,
            decimal[] splitValues,
            bool isChildItem = false)
        {
            // Used only to scale child quantities; a zero total throws DivideByZeroException when
            // a child is split.
            var splitValueQuantityTotal = splitValues.Sum();

            // Index 0 reuses the original, so it is updated in place and stays on the check; every
            // later index is a copy flagged as new. For a child, quantity 2 split as [1, 3] gives
            // 2/4*1 = 0.5 and 2/4*3 = 1.5.
            var splitRequests = splitValues.Select((q, ix) => new
                                            {
                                                OrderItem = (ix == 0 ? originalOrderItem : originalOrderItem.Copy()),
                                                IsNewItem = ix != 0,
                                                Quantity = isChildItem ? Math.Round((originalOrderItem.Quantity / splitValueQuantityTotal) * q, 2) : q
                                            })
                .Select(obj => SplitRequest.Create(new
                                                       {
                                                           obj.OrderItem,
                                                           obj.IsNewItem
                                                       }, obj.Quantity)).ToList();

            // Captured before the loop, because the first request shares the original item and the
            // loop overwrites its BasePrice.
            var originalBasePrice = originalOrderItem.BasePrice;

            foreach (var splitRequest in splitRequests)
            {
                if (splitRequest.Item.OrderItem.MenuItemType == MenuItemType.Value)
                {
                    // Prorates the base price by requested quantity, e.g. base 10.00, quantity 4,
                    // requested 1 gives 2.50. The divisor is still the pre-split quantity, since
                    // Quantity only changes in the final loop.
                    var p = splitRequest.Item.OrderItem.BasePrice;
                    splitRequest.Item.OrderItem.BasePrice =
                        Math.Round((p / originalOrderItem.Quantity) * splitRequest.RequestedQuantity, 2);
                }
                if (splitRequest.Item.IsNewItem)
                {
                    // Copies get their own id so they don't collide with the original on the
                    // check.
                    splitRequest.Item.OrderItem.OrderItemId = Guid.NewGuid();
                }
            }

            // Value items pass the per-unit base price, taken from the saved value; other items
            // pass Price. The loop below pairs prices[i] with child row i, so it relies on the
            // order of these results.
            var prices = MoneySplitter.Split(
                originalOrderItem.MenuItemType == MenuItemType.Value
                    ? Math.Round((originalBasePrice / originalOrderItem.Quantity), 2)
                    : originalOrderItem.Price,
                splitRequests);

            // Children are split before the parent pieces are updated, and each recursive call
            // adds the child copies to the check.
            var childItemSplitResults = check.GetOrderItemList().GetChildrenOfComboItem(originalOrderItem).Select(
                childItem => this.SplitOrderItemAndReplaceOnCheck(childItem, check, splitValues, true)).ToList();

            // Each child list holds its updated original and then its copies, one fragment per
            // split. Transposing turns [child][split] into [split][child].
            var childFragmentsBySplit = this.Transpose(childItemSplitResults.Select(childSplit => childSplit.UpdatedItems.Concat(childSplit.AddedItems).ToList()).ToList());

            // The result starts with all child pieces; the parent pieces are appended below.
            var splitResult = new OrderItemSplitResults(
                childItemSplitResults.SelectMany(x => x.AddedItems),
                childItemSplitResults.SelectMany(x => x.UpdatedItems));

            // Held because the first iteration overwrites the original's Quantity, yet every
            // piece's flat adjustments must scale against the pre-split quantity.
            var totalQuantity = originalOrderItem.Quantity;

            for (var i = 0; i < prices.Count; i++)
            {
                var p = prices[i];
                var orderItem = p.Item.OrderItem;
                var isNewItem = p.Item.IsNewItem;
                // Only copies get fresh component and serving option ids; the original keeps its
                // own.
                var updateChildIds = isNewItem;
                UpdateOrderItemQuantityValuesAndAdjustmentAmounts(orderItem, p.ResultQuantity, p.SplitAmount, updateChildIds, totalQuantity);
                // Empty when there are no combo children; otherwise row i must exist for every
                // price entry.
                if (childFragmentsBySplit.Any())
                {
                    foreach (var childFragment in childFragmentsBySplit[i])
                    {
                        childFragment.ParentOrderItemId = new Guid?(orderItem.OrderItemId);
                    }
                }

                if (isNewItem)
                {
                    // Only copies are added, because the original is already on the check.
                    check.Add(orderItem);
                    splitResult.AddedItems.Add(orderItem);
                }
                else
                {
                    splitResult.UpdatedItems.Add(orderItem);
                }

                UpdateSubtotal(orderItem);
            }

            return splitResult;
        }

        /// <summary>
        /// Turns equal-length rows into columns, e.g. [[a1, a2], [b1, b2]] gives [[a1, b1], [a2,
        /// b2]]. ToList runs the lazy iterator, so the length check happens here.
        /// </summary>
        public List<List<T>> Transpose<T>(List<List<T>> items)
        {
            return this.TransposeImpl(items).ToList();
        }

        private IEnumerable<List<T>> TransposeImpl<T>(List<List<T>> items)
        {
            // Every child split must return the same number of items, or Single throws. With no
            // combo children, DefaultIfEmpty(0) yields zero rows, so childFragmentsBySplit is empty.
            var fragmentsOfEachItem = items.Select(x => x.Count).DefaultIfEmpty(0).Distinct().Single();
            for (var i = 0; i < fragmentsOfEachItem; i++)
            {
                yield return items.Select(fragmentSet => fragmentSet[i]).ToList();
            }
        }

        private static void UpdateOrderItemQuantityValuesAndAdjustmentAmounts(
            OrderItem orderItem,
            decimal newQuantity,
            decimal newPrice,
            bool updateChildObjectIds,
            decimal originalQuantity)
        {
            orderItem.ExtendedPrice = newPrice;
            orderItem.Quantity = newQuantity;

            foreach (var orderItemOrderAdjustment in orderItem.OrderItemAdjustments)
            {
                // Copies carry adjustments that still point at the original item, so they are
                // relinked to this piece.
                orderItemOrderAdjustment.OrderItemId = new Guid?(orderItem.OrderItemId);

                // Percentage adjustments are left unchanged. Flat ones are prorated, e.g. 3.00 on
                // quantity 3 becomes 1.00 at quantity 1. AdjustmentAmount must have a value here,
                // and a zero originalQuantity throws.
                if (!orderItemOrderAdjustment.IsPercentage)
                {
                    orderItemOrderAdjustment.AdjustmentAmount = Math.Round(
                        ((orderItemOrderAdjustment.AdjustmentAmount / originalQuantity) * newQuantity).Value,
                        2);
                    orderItemOrderAdjustment.AppliedAdjustmentAmount = Math.Round(
                        (orderItemOrderAdjustment.AppliedAdjustmentAmount / originalQuantity) * newQuantity,
                        2);
                    // The extended applied amount is set equal to the rounded applied amount.
                    orderItemOrderAdjustment.ExtendedAppliedAdjustmentAmount = Math.Round(
                        orderItemOrderAdjustment.AppliedAdjustmentAmount,
                        2);
                }
            }

            // Copies get new component and serving option ids so they don't share ids with the
            // original.
            if (updateChildObjectIds)
            {
                foreach (var orderItemComponent in orderItem.Components)
                {
                    orderItemComponent.OrderItemComponentId = Guid.NewGuid();
                    foreach (var orderItemServingOption in orderItemComponent.MenuItemComponentServingOptions)
                    {
                        orderItemServingOption.OrderItemServingOptionId = Guid.NewGuid();
                    }
                }

                foreach (var orderItemServingOption in orderItem.ServingOptions)
                {
                    orderItemServingOption.OrderItemServingOptionId = Guid.NewGuid();
                }
            }
        }

        private static void UpdateSubtotal(OrderItem orderItem)
        {
            // Runs UpdateSubtotal on a temporary Check holding only this item, not on the check
            // the item belongs to.
            new Check {OrderItems = {orderItem}}.UpdateSubtotal();
        }
    }
}
