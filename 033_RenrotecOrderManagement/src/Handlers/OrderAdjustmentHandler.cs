/*
 * Adds, spreads and removes adjustments such as discounts, item voids, comps and tax exemptions on
 * a check's order items, using the adjustment reasons and combo definitions held in the
 * configuration. Adding validates the reason and prepares the adjustment. It caps a dollar
 * discount at the item's remaining price and pushes a linked child copy down to the children of a
 * discounted-items combo. It then applies the type's effect and recalculates the subtotal.
 * Spreading copies a percentage to each eligible item, or splits a dollar amount in proportion to
 * each item's remaining amount. Removal follows ParentAdjustmentId links between check, combo and
 * child adjustments, and loyalty, coupon and offer redemptions are voided through ILoyalty and
 * IOfferManager.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Renrotec.Common.Exceptions;
using Renrotec.Common.Exceptions.Resources;
using Renrotec.Common.WCF;
using Renrotec.DAL.Configuration;
using Renrotec.DAL.DTO;
using Renrotec.DAL.DTO.Configuration;
using Renrotec.DAL.DTO.DataCards.Loyalty;
using Renrotec.DAL.DTO.Offers;
using Renrotec.DAL.DTO.OrderItems;
using Renrotec.DAL.DTO.Payments;
using Renrotec.MemberManagement;
using Renrotec.OfferManagement.Contracts;
using log4net;
using Math = System.Math;

namespace Renrotec.OrderManagement.Handlers
{
	/// <summary>
	/// Keeps no state of its own beyond the three injected services. It changes the OrderItem,
	/// OrderAdjustment and Check objects it is given in place, and its methods return the order
	/// items they touched so callers can persist or redisplay them.
	/// </summary>
	internal sealed class OrderAdjustmentHandler
    {
        /// <summary>
        /// Supplies Menu.Combos and Definitions.AdjustmentReasons; every reason lookup and combo
        /// test below reads from it.
        /// </summary>
        readonly OrderEntryConfiguration _configuration;
        readonly ILoyalty _loyalty;
        readonly IOfferManager _offerManager;

        /// <summary>
        /// Used only to record failed coupon voids.
        /// </summary>
        static readonly ILog Log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        public OrderAdjustmentHandler(OrderEntryConfiguration configuration, ILoyalty loyalty, IOfferManager offerManager)
        {
            _configuration = configuration;
            _loyalty = loyalty;
            _offerManager = offerManager;
        }

        /// <summary>
        /// Entry point for a single item: passing isSpreadAdjustment false lets
        /// PrepOrderItemAdjustment take IsPercentage and, where required, the default amount from
        /// the reason.
        /// </summary>
        public List<OrderItem> AddOrderAdjustment(List<OrderItem> checkOrderItems, OrderItem orderItem, OrderAdjustment adjustment, CheckTransactionType checkTransactionType)
        {
            return AddOrderAdjustment(checkOrderItems, orderItem, adjustment, false, checkTransactionType);
        }

        /// <summary>
        /// comboOrderItemQuantity scales each combo qualifier's required item count when eligible
        /// items are picked.
        /// </summary>
        public List<OrderItem> SpreadOrderAdjustment(List<OrderItem> checkOrderItems, IEnumerable<OrderItem> orderItems, OrderAdjustment adjustment, CheckTransactionType checkTransactionType, decimal comboOrderItemQuantity = 1)
        {
            return adjustment.IsPercentage ? 
                SpreadOrderAdjustmentByPercentage(checkOrderItems, orderItems, adjustment, checkTransactionType, comboOrderItemQuantity) : 
                SpreadOrderAdjustmentByDollarAmount(checkOrderItems, orderItems, adjustment, checkTransactionType, comboOrderItemQuantity);
        }


        /// <summary>
        /// Throws when the id is not on the item, or when its reason is the adjustment reason of a
        /// configured combo, so a combo's own discount can't be removed this way. Redemptions are
        /// voided before removal, and Guid.Empty as the current parent makes any ParentAdjustmentId
        /// count as a link to follow.
        /// </summary>
        public List<OrderItem> RemoveOrderAdjustment(Check check, OrderItem orderItem, Guid adjustmentId)
        {
            var selectedOrderAdjustment = orderItem.OrderItemAdjustments.FirstOrDefault(oia => oia.AdjustmentId == adjustmentId);
            if (selectedOrderAdjustment == null)
            {
                throw RenrotecExceptionWrapper.Throw(new RenrotecInvalidAdjustmentException(CommonResource.faultreason_InvalidAdjustment));
            }
            // The comparison with true makes a null Combos collection, or combos without a reason,
            // count as not a combo discount.
            var isComboDiscount = _configuration.Menu.Combos?.Values.Any(c=>c.AdjustmentReason?.AdjustmentReasonId == selectedOrderAdjustment.AdjustmentReasonId) == true;
            if (isComboDiscount)
            {
                throw RenrotecExceptionWrapper.Throw(new RenrotecInvalidAdjustmentException(CommonResource.adjustment_cannot_remove_combo_adjustment));
            }

            VoidRedemptions(selectedOrderAdjustment);
            return RemoveSelectedOrderAdjustment(check, orderItem, selectedOrderAdjustment, Guid.Empty);
        }

        /// <summary>
        /// currentParentId stops the check-level branch when this is reached from
        /// RemoveOrderAdjustmentAndRecalculate for a combo child whose parent is the combo's
        /// adjustment. Without it, that child would be treated as part of a check adjustment. When
        /// no matching check adjustment exists, removal falls through to the combo or plain item
        /// path.
        /// </summary>
        List<OrderItem> RemoveSelectedOrderAdjustment(Check check, OrderItem orderItem, OrderAdjustment selectedOrderAdjustment, Guid currentParentId)
        {
            var returnItems = new List<OrderItem>();
            if (selectedOrderAdjustment.ParentAdjustmentId.HasValue && selectedOrderAdjustment.ParentAdjustmentId.Value != currentParentId)
            {
                // A null CheckAdjustments list yields null here, so the item-level path below is
                // used.
                var parentOrderAdjustment = check.CheckAdjustments?.FirstOrDefault(ca => ca.AdjustmentId == selectedOrderAdjustment.ParentAdjustmentId.Value);
                if (parentOrderAdjustment != null)
                {
                    return RemoveCheckAndChildAdjustments(check, orderItem, selectedOrderAdjustment);
                }
            }
            if (orderItem.MenuItemType == MenuItemType.Combo)
            {
                returnItems.AddRange(RemoveComboOrderAdjustments(check, orderItem, selectedOrderAdjustment));
            }
            else
            {
                returnItems.AddRange(RemoveOrderAdjustmentAndRecalculate(check, orderItem, selectedOrderAdjustment.AdjustmentId));
            }
            return returnItems;
        }

        /// <summary>
        /// Finds the copies on the combo's children whose parent is this combo adjustment and
        /// removes them first, then removes the adjustment from the combo item itself. The
        /// references are materialised with ToList because each removal changes the adjustment
        /// lists being queried.
        /// </summary>
        List<OrderItem> RemoveComboOrderAdjustments(Check check, OrderItem orderItem, OrderAdjustment comboItemOrderAdjustment)
        {
            var returnItems = new List<OrderItem>();
            var references = (from oi in check.GetOrderItemList().GetChildrenOfComboItem(orderItem)
                              from oia in oi.OrderItemAdjustments
                              where oia.ParentAdjustmentId.HasValue && oia.ParentAdjustmentId.Value == comboItemOrderAdjustment.AdjustmentId
                              select new { oi, oia.AdjustmentId }).ToList();
            foreach (var r in references)
            {
                returnItems.AddRange(RemoveOrderAdjustmentAndRecalculate(check, r.oi, r.AdjustmentId));
            }
            // The reason is read before removal so its type can decide which item flags to reset
            // afterwards.
            var adjustmentReason = GetAdjustmentReason(comboItemOrderAdjustment.AdjustmentReasonId);
            orderItem.OrderItemAdjustments.RemoveAll(oia => oia.AdjustmentId == comboItemOrderAdjustment.AdjustmentId);
            SetOrderItemPropertyFromAdjustmentTypeRemoval(orderItem, adjustmentReason.AdjustmentType);
            orderItem.UpdateSubtotal();
            returnItems.Add(orderItem);
            return returnItems;
        }

        /// <summary>
        /// Undoes the flags that AddOrderAdjustment sets for these types; any other adjustment type
        /// leaves the item's flags unchanged.
        /// </summary>
        void SetOrderItemPropertyFromAdjustmentTypeRemoval(OrderItem orderItem, AdjustmentType adjustmentType)
        {
            switch (adjustmentType)
            {
                case AdjustmentType.ItemVoid:
                case AdjustmentType.ItemComplementary:
                    orderItem.IsZeroValue = false;
                    break;
                case AdjustmentType.TaxExempt:
                    orderItem.TaxExempt = false;
                    break;
            }
        }

        /// <summary>
        /// Here the parent is a check-level adjustment, so every adjustment on any item of the
        /// check linked to that parent is removed, the sibling passed in included. The check
        /// adjustment itself is dropped last.
        /// </summary>
        List<OrderItem> RemoveCheckAndChildAdjustments(Check check, OrderItem orderItem, OrderAdjustment siblingOrderAdjustment)
        {
            var parentOrderAdjustmentId = siblingOrderAdjustment.ParentAdjustmentId.Value;
            var returnItems = new List<OrderItem>();
            var references = (from oi in check.GetOrderItemList()
                              from oia in oi.OrderItemAdjustments
                              where oia.ParentAdjustmentId.HasValue && oia.ParentAdjustmentId.Value == parentOrderAdjustmentId
                              select new { oi, oia.AdjustmentId }).ToList();
            foreach (var r in references)
            {
                returnItems.AddRange(RemoveOrderAdjustmentAndRecalculate(check, r.oi, r.AdjustmentId));
            }
            check.CheckAdjustments.RemoveAll(ca => ca.AdjustmentId == parentOrderAdjustmentId);
            return returnItems;
        }

        /// <summary>
        /// For a discounted-items combo, the child copies of this adjustment are removed first
        /// through RemoveSelectedOrderAdjustment. The child's own parent id is passed so the
        /// check-level branch is skipped. If the item itself lacks the adjustment, only the
        /// children's results are returned.
        /// </summary>
        List<OrderItem> RemoveOrderAdjustmentAndRecalculate(Check check, OrderItem orderItem, Guid adjustmentId)
        {
            List<OrderItem> returnItems = new List<OrderItem>();

            if (IsDiscountedItemsCombo(orderItem))
            {
                foreach (var comboChild in check.GetOrderItemList().GetChildrenOfComboItem(orderItem))
                {
                    var orderAdjustmentToRemove = comboChild.OrderItemAdjustments.FirstOrDefault(oia => oia.ParentAdjustmentId.HasValue && oia.ParentAdjustmentId.Value == adjustmentId);
                    if (orderAdjustmentToRemove != null)
                    {
                        returnItems.AddRange(RemoveSelectedOrderAdjustment(check, comboChild, orderAdjustmentToRemove, orderAdjustmentToRemove.ParentAdjustmentId.Value));
                    }
                }
            }

            var selectedOrderAdj = orderItem.OrderItemAdjustments.FirstOrDefault(oia => oia.AdjustmentId == adjustmentId);
            if (selectedOrderAdj != null)
            {
                var adjustmentReason = GetAdjustmentReason(selectedOrderAdj.AdjustmentReasonId);

                orderItem.OrderItemAdjustments.RemoveAll(oia => oia.AdjustmentId == adjustmentId);
                SetOrderItemPropertyFromAdjustmentTypeRemoval(orderItem, adjustmentReason.AdjustmentType);
                orderItem.UpdateSubtotal();
                returnItems.Add(orderItem);
            }
            return returnItems;
        }

        /// <summary>
        /// The steps run in a fixed order: validate, prepare, cap, spread to combo children, apply
        /// the type's effect, store, sort, recalculate and then clamp a negative total. The cap
        /// must run before spreading, because the child copy is cloned from the already capped
        /// amount.
        /// </summary>
        List<OrderItem> AddOrderAdjustment(List<OrderItem> checkOrderItems, OrderItem orderItem, OrderAdjustment adjustment,
            bool isSpreadAdjustment, CheckTransactionType checkTransactionType)
        {
            // Validation throws before anything is changed, so a rejected adjustment leaves the
            // item untouched.
            var adjustmentReason = GetValidateAdjustmentReason(adjustment, orderItem);
            PrepOrderItemAdjustment(orderItem, adjustment, isSpreadAdjustment);

            var orderItemsAffected = new List<OrderItem>();

            // Caps a dollar discount so existing and new dollar amounts can't exceed the extended
            // price. Example: price 5, quantity 2 gives 10; existing dollar adjustments sum to 6
            // and the new one is 5. Since 10 - 11 is at most 0, the new amount becomes 10 - 6 = 4.
            if (adjustment.AdjustmentAmount.HasValue && !adjustment.IsPercentage && adjustmentReason.AdjustmentType == AdjustmentType.Discount)
            {
                var orderAdjustmentsTotal = orderItem.OrderItemAdjustments
                                                     .Where(oi => oi.IsPercentage == false && !oi.TaxExempt)
                                                     .Sum(oi => oi.AdjustmentAmount);
                // A discounted-items combo is measured by its BasePrice alone, while other items
                // use price times quantity.
                var extendedPrice = IsDiscountedItemsCombo(orderItem) ? Math.Abs(orderItem.BasePrice) : Math.Abs(orderItem.Price * orderItem.Quantity);
                if (extendedPrice - Math.Abs(orderAdjustmentsTotal.Value + adjustment.AdjustmentAmount.Value) <= 0)
                {
                    adjustment.AdjustmentAmount = extendedPrice - Math.Abs(orderAdjustmentsTotal.Value);
                }
            }
            // For a discounted-items combo the discount is carried by its children. A child copy
            // is spread across them and the combo's own copy is zeroed.
            if (IsDiscountedItemsCombo(orderItem))
            {
                var childOrderItems = checkOrderItems.GetChildrenOfComboItem(orderItem);
                // A dollar adjustment is always spread. A percentage adjustment is spread only
                // when it has no parent, so a percentage that already came from a parent isn't
                // pushed down again.
                if (!adjustment.IsPercentage || (adjustment.IsPercentage && !adjustment.ParentAdjustmentId.HasValue))
                {
                    orderItemsAffected.AddRange(SpreadOrderAdjustment(checkOrderItems, childOrderItems, CreateChildOrderAdjustment(adjustment), checkTransactionType, 1).ToArray());
                }
                adjustment.AdjustmentAmount = 0;
                adjustment.AppliedAdjustmentAmount = 0;
            }

            switch (adjustmentReason.AdjustmentType)
            {
                // A void on a combo or a combo child keeps the adjustments that come from combo
                // reasons and drops the rest. A void on any other item drops every adjustment.
                case AdjustmentType.ItemVoid:
                    var adjustmentsToRemove = Enumerable.Empty<OrderAdjustment>();
                    if (orderItem.MenuItemType == MenuItemType.Combo || (orderItem.IsChildItem && orderItem.ParentOrderItemId.HasValue))
                    {
                        var comboAdjustmentReasons = GetComboAdjustmentReasonIds();
                        adjustmentsToRemove = orderItem.OrderItemAdjustments.Where(oia => !comboAdjustmentReasons.Contains(oia.AdjustmentReasonId));
                    }
                    else
                    {
                        adjustmentsToRemove = orderItem.OrderItemAdjustments;
                    }
                    foreach (var adjustmentToRemove in adjustmentsToRemove)
                    {
                        // Only adjustments without a parent have their redemptions voided; copies
                        // linked to a parent adjustment are skipped.
                        if (adjustmentToRemove.ParentAdjustmentId == null)
                        {
                            VoidRedemptions(adjustmentToRemove);
                        }
                    }
                    orderItem.OrderItemAdjustments.RemoveAll(oia => adjustmentsToRemove.Contains(oia));
                    // A voided item is zero-valued, so all its prices are cleared and any tax
                    // exemption is lifted.
                    orderItem.TaxExempt = false;
                    orderItem.IsZeroValue = true;
                    orderItem.AdjustedPrice = 0;
                    orderItem.ExtendedPrice = 0;
                    orderItem.TaxablePrice = 0;
                    break;
                case AdjustmentType.TaxExempt:
                    orderItem.TaxExempt = true;
                    break;
                case AdjustmentType.ItemComplementary:
                    // A comp drops only the tax-exempt adjustments; other adjustments stay on the
                    // item while its prices are cleared.
                    orderItem.OrderItemAdjustments.RemoveAll(oia => oia.TaxExempt);
                    orderItem.TaxExempt = false;
                    orderItem.IsZeroValue = true;
                    orderItem.AdjustedPrice = 0;
                    orderItem.ExtendedPrice = 0;
                    orderItem.TaxablePrice = 0;
                    break;
            }

            // While the item carries an adjustment whose reason is TaxExempt, the new adjustment
            // isn't stored. Voids and comps have removed such adjustments above, so they are still
            // stored.
            if (!orderItem.OrderItemAdjustments.Any(oia => IsTaxExemptAdjustment(oia)))
            {
                orderItem.OrderItemAdjustments.Add(adjustment);
            }

            // Comps keep insertion order; every other type re-sorts the list before the subtotal
            // is recalculated.
            if (adjustmentReason.AdjustmentType != AdjustmentType.ItemComplementary)
            {
                SortOrderAdjustments(orderItem);
            }
            orderItem.UpdateSubtotal();
            // If the adjustments drive a non-refund item below zero, the shortfall is taken from
            // the last non-tax-exempt adjustment. Example: ExtendedAdjustedPrice -1.50 and a last
            // amount of 5.00 give 3.50, and the subtotal is recalculated.
            if (orderItem.ExtendedAdjustedPrice < 0 && orderItem.TransactionType != OrderTransactionType.Refund)
            {
                var lastOrderItemAdjustment = orderItem.OrderItemAdjustments.LastOrDefault(oia => oia.TaxExempt == false);
                lastOrderItemAdjustment.AdjustmentAmount += orderItem.ExtendedAdjustedPrice;
                lastOrderItemAdjustment.AppliedAdjustmentAmount += orderItem.ExtendedAdjustedPrice;
                orderItem.UpdateSubtotal();
            }
            orderItemsAffected.Add(orderItem);
            return orderItemsAffected;
        }

        /// <summary>
        /// An unknown reason counts as not tax-exempt rather than throwing.
        /// </summary>
        bool IsTaxExemptAdjustment(OrderAdjustment orderAdjustment)
        {
            var adjustmentReason = GetAdjustmentReason(orderAdjustment.AdjustmentReasonId);
            return adjustmentReason == null ? false : adjustmentReason.AdjustmentType == AdjustmentType.TaxExempt;
        }

        /// <summary>
        /// Adjustments with combo reasons come first in their existing order. The rest follow
        /// taxable before non-taxable, then dollar before percentage, then ascending amount. A new
        /// list is assigned to the item.
        /// </summary>
        public void SortOrderAdjustments(OrderItem orderItem)
        {
            List<OrderAdjustment> tempAdjustmentList = new List<OrderAdjustment>();
            List<Guid> comboAdjustmentReasonIds = GetComboAdjustmentReasonIds();
            tempAdjustmentList.AddRange(orderItem.OrderItemAdjustments.Where(oia => comboAdjustmentReasonIds.Contains(oia.AdjustmentReasonId)));
            tempAdjustmentList.AddRange(orderItem.OrderItemAdjustments.Where(oia => !comboAdjustmentReasonIds.Contains(oia.AdjustmentReasonId)).OrderByDescending(oia => oia.IsTaxable).ThenBy(oia => oia.IsPercentage).ThenBy(oia => oia.AdjustmentAmount));
            orderItem.OrderItemAdjustments = tempAdjustmentList;
        }

        /// <summary>
        /// Each eligible item gets its own copy of the percentage adjustment with a fresh id.
        /// Sequence numbers run from the original's number plus one upward, one per item.
        /// </summary>
        List<OrderItem> SpreadOrderAdjustmentByPercentage(List<OrderItem> checkItems, IEnumerable<OrderItem> orderItems, OrderAdjustment adjustment, CheckTransactionType checkTransactionType, decimal comboOrderItemQuantity = 1)
        {
            var orderItemsAffected = new List<OrderItem>();
            var adjustmentReason = GetAdjustmentReason(adjustment.AdjustmentReasonId);
            var orderItemsToSpreadAdjustment = RemoveOrderItemsWithQualifierIsForQualificationOnly(adjustment.ComboId, orderItems.ToList(), comboOrderItemQuantity);
            var adjustmentSequenceNumber = adjustment.OrderAdjustmentSequenceNumber;

            foreach (var orderItem in orderItemsToSpreadAdjustment)
            {
                // An item that already has an adjustment with the same reason is skipped, unless
                // that reason's type is Discount.
                if (orderItem.OrderItemAdjustments.Any(oia => oia.AdjustmentReasonId == adjustment.AdjustmentReasonId))
                {
                    if (!orderItem.OrderItemAdjustments.Any(oia => oia.AdjustmentReasonId == adjustment.AdjustmentReasonId) || adjustmentReason.AdjustmentType != AdjustmentType.Discount)
                    {
                        continue;
                    }
                }
                var adjustmentToSpread = CopyOrderAdjustment(adjustment);
                adjustmentToSpread.OrderAdjustmentSequenceNumber = adjustmentSequenceNumber + 1;
                // Spread mode keeps the copied IsPercentage and amount instead of resetting them
                // from the reason.
                PrepOrderItemAdjustment(orderItem, adjustmentToSpread, true);
                orderItemsAffected.AddRange(AddOrderAdjustment(checkItems, orderItem, adjustmentToSpread, true, checkTransactionType).ToArray());
                adjustmentSequenceNumber++;
            }
            return orderItemsAffected;
        }

        /// <summary>
        /// Computes each item's share of the dollar amount first, then gives each eligible item a
        /// dollar copy holding exactly that share. Sequence numbers start at the original's own
        /// number.
        /// </summary>
        List<OrderItem> SpreadOrderAdjustmentByDollarAmount(List<OrderItem> checkOrderItems, IEnumerable<OrderItem> orderItems, OrderAdjustment adjustment, CheckTransactionType checkTransactionType, decimal comboOrderItemQuantity = 1)
        {
            var orderItemsAffected = new List<OrderItem>();
            var orderItemPercentageTotalsByOrderItemIds = GetOrderItemTotalPercentageById(checkOrderItems, orderItems, adjustment, comboOrderItemQuantity);
            var orderItemPrices = CalculateSpreadOrderItemAdjustmentAppliedDollarAmounts(orderItemPercentageTotalsByOrderItemIds, orderItems, adjustment, checkOrderItems, checkTransactionType, comboOrderItemQuantity);
            var adjustmentReason = GetAdjustmentReason(adjustment.AdjustmentReasonId);
            var orderItemsToSpreadAdjustment = RemoveOrderItemsWithQualifierIsForQualificationOnly(adjustment.ComboId, orderItems.ToList(), comboOrderItemQuantity);
            var adjustmentSequenceNumber = adjustment.OrderAdjustmentSequenceNumber;
            foreach (var orderItem in orderItemsToSpreadAdjustment)
            {
                // Items with no computed share are skipped entirely.
                if (orderItemPrices.ContainsKey(orderItem.OrderItemId))
                {
                    if (orderItem.OrderItemAdjustments.Any(oia => oia.AdjustmentReasonId == adjustment.AdjustmentReasonId))
                    {
                        // As in the percentage spread, a repeat of the same reason is allowed only
                        // for Discount reasons.
                        if (!orderItem.OrderItemAdjustments.Any(oia => oia.AdjustmentReasonId == adjustment.AdjustmentReasonId) || adjustmentReason.AdjustmentType != AdjustmentType.Discount)
                        {
                            continue;
                        }
                    }
                    var extendedAdjustedPrice = orderItemPrices.First(id => id.Key == orderItem.OrderItemId).Value;
                    var adjustmentToSpread = CopyOrderAdjustment(adjustment);
                    adjustmentToSpread.AdjustmentAmount = extendedAdjustedPrice;
                    adjustmentToSpread.AppliedAdjustmentAmount = extendedAdjustedPrice;
                    adjustmentToSpread.Quantity = orderItem.Quantity;
                    // The share is already a fixed amount, so the copy is stored as a dollar
                    // adjustment even if the source was not.
                    adjustmentToSpread.IsPercentage = false;
                    adjustmentToSpread.OrderAdjustmentSequenceNumber = adjustmentSequenceNumber;
                    PrepOrderItemAdjustment(orderItem, adjustmentToSpread, true);
                    orderItemsAffected.AddRange(AddOrderAdjustment(checkOrderItems, orderItem, adjustmentToSpread, true, checkTransactionType).ToArray());
                    adjustmentSequenceNumber++;
                }
            }
            // Recalculates the subtotals of every returned item once all shares are applied.
            orderItemsAffected.UpdateSubtotal();
            return orderItemsAffected;
        }

        /// <summary>
        /// When comboId is not a configured combo, the list comes back unchanged. Otherwise only
        /// items claimed by a qualifier that isn't qualification-only are kept, each at most once.
        /// Items matching no qualifier are dropped.
        /// </summary>
        public List<OrderItem> RemoveOrderItemsWithQualifierIsForQualificationOnly(Guid comboId, List<OrderItem> orderItems, decimal comboOrderItemQuantity = 1)
        {
            Combo combo;
            if (!_configuration.Menu.Combos.TryGetValue(comboId, out combo))
            {
                return orderItems;
            }
            List<OrderItem> eligibleOrderItems = new List<OrderItem>();
            // Qualifiers are processed in ascending Priority, so earlier ones claim matching items
            // first.
            combo.ComboQualifiers.OrderBy(q => q.Priority)
                .ToList()
                .ForEach(qualifier =>
                            {
                                CheckEachQualifierForQualificationOnly(orderItems, qualifier, eligibleOrderItems, combo, comboOrderItemQuantity);
                            });
            return eligibleOrderItems;
        }

        /// <summary>
        /// The cast truncates the scaled count. Required 2 at combo quantity 1.5 gives 3, and a
        /// required count of 0 at quantity 2 gives 2. Only items this qualifier adds count toward
        /// its limit.
        /// </summary>
        private static void CheckEachQualifierForQualificationOnly(List<OrderItem> orderItems, ComboQualifier qualifier, List<OrderItem> eligibleOrderItems, Combo combo, decimal comboOrderItemQuantity)
        {
            int itemAddedCount = 0;
            int itemRequired = qualifier.OrderItemQuantityRequired > 0 ? qualifier.OrderItemQuantityRequired : 1;
            itemRequired = (int) (itemRequired*comboOrderItemQuantity);
            // Enforcement value 2 claims the highest-priced items first; any other value claims
            // the cheapest first.
            if (combo.QualifierPriceEnforcement == 2)
            {
                foreach (var orderItem in orderItems.OrderByDescending(a => a.Price))
                {
                    if (itemRequired <= itemAddedCount)
                    {
                        return;
                    }
                    itemAddedCount = GetOrderItemIfNotForQualificationOnly(qualifier, eligibleOrderItems, orderItem, itemAddedCount);
                }
            }
            else
            {
                foreach (var orderItem in orderItems.OrderBy(a => a.Price))
                {
                    if (itemRequired <= itemAddedCount)
                    {
                        return;
                    }
                    itemAddedCount = GetOrderItemIfNotForQualificationOnly(qualifier, eligibleOrderItems, orderItem, itemAddedCount);
                }
            }
        }

        /// <summary>
        /// Adds the item only if it matches one of the qualifier's menu items, isn't already
        /// claimed and the qualifier isn't qualification-only, and returns the updated count.
        /// </summary>
        private static int GetOrderItemIfNotForQualificationOnly(ComboQualifier qualifier, List<OrderItem> eligibleOrderItems, OrderItem orderItem, int itemAddedCount)
        {
            if (qualifier.QualifierMenuItems.Any(q => q.MenuItemId == orderItem.MenuItemId) && !eligibleOrderItems.Contains(orderItem) && qualifier.IsForQualificationOnly != true)
            {
                eligibleOrderItems.Add(orderItem);
                itemAddedCount++;
            }
            return itemAddedCount;
        }

        /// <summary>
        /// True only for a combo-type item whose menu item matches a configured combo with
        /// ApplyAsMenuItemDiscounts set; a null Combos collection gives false.
        /// </summary>
        public bool IsDiscountedItemsCombo(OrderItem orderItem)
        {
            if (orderItem.MenuItemType == MenuItemType.Combo)
            {
                return (_configuration.Menu.Combos?.Values.Any(c => c.MenuItem?.MenuItemId == orderItem.MenuItemId && c.ApplyAsMenuItemDiscounts) == true);
            }
            return false;
        }

        /// <summary>
        /// Loyalty and coupon redemptions are voided independently; a null transaction list skips
        /// that kind.
        /// </summary>
        public void VoidRedemptions(OrderAdjustment adjustment)
        {
            if (adjustment.LoyaltyTransactions != null)
            {
                VoidLoyaltyRedeem(adjustment);
            }

            if (adjustment.CouponTransactions != null)
            {
                VoidCouponUsage(adjustment);
            }
        }

        /// <summary>
        /// With no successful RedeemSuccess transaction there is nothing to void, so true is
        /// returned. VoidRedemptions ignores the result.
        /// </summary>
        private bool VoidLoyaltyRedeem(OrderAdjustment adjustment)
        {
            var successfulRedeemTransaction = adjustment.LoyaltyTransactions.Where(o => o.Succeeded).FirstOrDefault(o => o.TransactionState == LoyaltyTransactionState.RedeemSuccess);
            if (successfulRedeemTransaction == null)
                return true;
            var response = _loyalty.VoidRedeem(successfulRedeemTransaction);
            return response.Succeeded && response.TransactionState == LoyaltyTransactionState.VoidSuccess;
        }

        private void VoidCouponUsage(OrderAdjustment adjustment)
        {
            // The coupon void and the offer void use separate transactions, so either, both or
            // neither may run.
            var successfulCouponTransaction = adjustment.CouponTransactions.Where(ct => ct.Succeeded).FirstOrDefault(ct => ct.LoyaltyTransactionState == LoyaltyTransactionState.RedeemSuccess);
            var offerTransaction = adjustment.CouponTransactions.Where(ct => ct.Succeeded).FirstOrDefault(ct => ct.OfferTransactionSate == OfferTransactionState.Completed);

            if (successfulCouponTransaction != null)
            {
                var response = _loyalty.VoidCouponUsage(successfulCouponTransaction);
                // A failed coupon void is only logged at debug level and does not stop the offer
                // void.
                if (response.Result == "failure")
                {
                    Log.DebugFormat("Void coupon usage failed {0}", response.ErrorMessage);
                }
            }

            if (offerTransaction != null)
            {
                var voidOfferRequest = new VoidOfferRequest
                {
                    OfferCode = offerTransaction.OfferCode,
                    CheckNumber = offerTransaction.CheckNumber,
                    OfflineOfferRedemptionId = offerTransaction.OfflineOfferRedemptionId,
                    OfferRedemptionId = offerTransaction.OfferRedemptionId
                };

                // Blocks until the offer service finishes, with no cancellation; an exception from
                // the task surfaces wrapped in an AggregateException.
                _offerManager.VoidOffer(System.Threading.CancellationToken.None, voidOfferRequest).Wait();
            }
        }

        /// <summary>
        /// Throws for an unknown reason or a null item. It also throws when an item already holds
        /// this AdjustmentId, when an item is zero-valued and the new type is not a void or comp,
        /// or when an item is already tax-exempt and the reason is TaxExempt.
        /// </summary>
        public AdjustmentReason GetValidateAdjustmentReason(OrderAdjustment adjustment, params OrderItem[] orderItems)
        {
            var adjustmentReason = GetAdjustmentReason(adjustment.AdjustmentReasonId);
            if (adjustmentReason == null)
            {
                throw RenrotecExceptionWrapper.Throw(new RenrotecInvalidAdjustmentException(CommonResource.faultreason_InvalidAdjustment));
            }
            foreach (var orderItem in orderItems)
            {
                if (orderItem == null)
                {
                    throw RenrotecExceptionWrapper.Throw(new RenrotecInvalidOrderItemsException(CommonResource.faultreason_InvalidOrderItem));
                }

                if (orderItem.OrderItemAdjustments.Any(oia => oia.AdjustmentId == adjustment.AdjustmentId))
                {
                    throw RenrotecExceptionWrapper.Throw(new RenrotecInvalidAdjustmentException(string.Format(CommonResource.adjustment_cannot_add_multiple_format, adjustmentReason.Description)));
                }

                if (orderItem.IsZeroValue && adjustmentReason.AdjustmentType != AdjustmentType.ItemVoid && adjustmentReason.AdjustmentType != AdjustmentType.ItemComplementary)
                {
                    throw RenrotecExceptionWrapper.Throw(new RenrotecInvalidAdjustmentException(CommonResource.adjustment_ItemVoidedOrCompd));
                }

                if (orderItem.TaxExempt && adjustmentReason.AdjustmentType == AdjustmentType.TaxExempt)
                {
                    throw RenrotecExceptionWrapper.Throw(new RenrotecInvalidAdjustmentException(string.Format(CommonResource.adjustment_cannot_add_multiple_format, adjustmentReason.Description)));
                }
            }
            return adjustmentReason;
        }

        /// <summary>
        /// Can run more than once on the same adjustment: RequestedAdjustmentAmount keeps the first
        /// amount seen, and an existing id is kept.
        /// </summary>
        public void PrepOrderItemAdjustment(OrderItem orderItem, OrderAdjustment adjustment, bool isSpreadAdjustment)
        {
            if (!adjustment.RequestedAdjustmentAmount.HasValue)
            {
                adjustment.RequestedAdjustmentAmount = adjustment.AdjustmentAmount;
            }
            if (adjustment.AdjustmentId == Guid.Empty)
            {
                adjustment.AdjustmentId = Guid.NewGuid();
            }
            var adjustmentReason = GetAdjustmentReason(adjustment.AdjustmentReasonId);
            // An adjustment is taxable only when both the item and the reason are taxable.
            adjustment.IsTaxable = orderItem.IsTaxable && adjustmentReason.IsTaxable;
            adjustment.TaxExempt = adjustmentReason.AdjustmentType == AdjustmentType.TaxExempt;
            adjustment.AdjustmentReasonDescription = adjustmentReason.Description;
            adjustment.AdjustedOn = DateTime.Now;
            adjustment.Quantity = orderItem.Quantity;
            adjustment.OrderItemId = orderItem.OrderItemId;
            if (!isSpreadAdjustment)
            {
                adjustment.IsPercentage = adjustmentReason.IsPercentage;
                // Reasons without user-definable amounts force their default amount, except on a
                // refund item already carrying the negated default. With default 2.00, a refund at
                // -2.00 is kept and a refund at 3.00 becomes 2.00.
                if (!adjustmentReason.AllowUserDefinableAmount && !adjustment.TaxExempt)
                {
                    if (orderItem.TransactionType != OrderTransactionType.Refund || !(adjustment.AdjustmentAmount == -adjustmentReason.DefaultAmount))
                    {
                        adjustment.AdjustmentAmount = adjustmentReason.DefaultAmount;
                    }
                }
            }
        }

        /// <summary>
        /// Returns null when the reasons dictionary is null or lacks the id. For combo reasons
        /// IsTaxable is set on the object held in the configuration, so it persists for later
        /// lookups.
        /// </summary>
        public AdjustmentReason GetAdjustmentReason(Guid adjustmentReasonId)
        {
            AdjustmentReason adjustmentReason = new AdjustmentReason();

            if (_configuration.Definitions.AdjustmentReasons?.TryGetValue(adjustmentReasonId, out adjustmentReason) == true)
            {
                if (GetComboAdjustmentReasonIds().Contains(adjustmentReasonId))
                {
                    adjustmentReason.IsTaxable = true;
                }
                return adjustmentReason;
            }
            return null;
        }

        /// <summary>
        /// The clone gets a fresh id and points back to the source adjustment as its parent, which
        /// is the link removal follows.
        /// </summary>
        OrderAdjustment CreateChildOrderAdjustment(OrderAdjustment parentOrderAdjustment)
        {
            var childOrderAdjustment = (OrderAdjustment)parentOrderAdjustment.Clone();
            childOrderAdjustment.AdjustmentId = Guid.NewGuid();
            childOrderAdjustment.ParentAdjustmentId = parentOrderAdjustment.AdjustmentId;
            return childOrderAdjustment;
        }

        /// <summary>
        /// Unlike CreateChildOrderAdjustment, only the id is replaced; ParentAdjustmentId is not
        /// set here.
        /// </summary>
        OrderAdjustment CopyOrderAdjustment(OrderAdjustment originalOrderAdjustment)
        {
            var newOrderAdjustment = (OrderAdjustment)originalOrderAdjustment.Clone();
            newOrderAdjustment.AdjustmentId = Guid.NewGuid();
            return newOrderAdjustment;
        }

        /// <summary>
        /// Returns each item's dollar share, keyed by order item id, with the shares made to sum to
        /// the requested amount.
        /// </summary>
        private Dictionary<Guid, decimal> CalculateSpreadOrderItemAdjustmentAppliedDollarAmounts(Dictionary<Guid, decimal> orderItemPercentageTotals, IEnumerable<OrderItem> orderItems, OrderAdjustment adjustment, List<OrderItem> checkOrderItems, CheckTransactionType checkTransactionType, decimal comboOrderItemQuantity)
        {
            var adjustmentSumTotalsbyOrderItemId = GetExtendedAdjustedSumTotalsbyOrderItemId(checkOrderItems, orderItems, adjustment, comboOrderItemQuantity);
            var total = adjustmentSumTotalsbyOrderItemId.Sum(oi => oi.Value);
            // When the request covers the whole remaining total, each item simply takes its full
            // remaining amount.
            var skipPercentageCalculation = Math.Abs(adjustment.AdjustmentAmount.Value) >= Math.Abs(total);
            var orderItemPrices = new Dictionary<Guid, decimal>();

            foreach (var orderItem in orderItems)
            {
                if (adjustmentSumTotalsbyOrderItemId.ContainsKey(orderItem.OrderItemId))
                {
                    var orderItemLimitingPrice = adjustmentSumTotalsbyOrderItemId.FirstOrDefault(oi => oi.Key == orderItem.OrderItemId);
                    if (skipPercentageCalculation)
                    {
                        orderItemPrices.Add(orderItem.OrderItemId, orderItemLimitingPrice.Value);
                    }
                    else
                    {
                        // Example: amount 10 over three items of 10 each, with percentages 0.3334,
                        // 0.3333 and 0.3333. Rounding gives 3.33 each, with Math.Round using
                        // banker's rounding at midpoints.
                        var spreadAdjustedAmount = adjustment.AdjustmentAmount.Value * orderItemPercentageTotals.First(oi => oi.Key == orderItem.OrderItemId).Value;
                        spreadAdjustedAmount = Math.Round(spreadAdjustedAmount, 2);
                        // A share larger than the item's remaining amount is capped to it, but
                        // only when both have the same sign.
                        if (Math.Abs(spreadAdjustedAmount) > Math.Abs(orderItemLimitingPrice.Value) && IsSameSign(orderItemLimitingPrice.Value, spreadAdjustedAmount))
                        {
                            spreadAdjustedAmount = orderItemLimitingPrice.Value;
                        }
                        orderItemPrices.Add(orderItem.OrderItemId, spreadAdjustedAmount);
                    }
                }
            }
            var sumTotal = orderItemPrices.Sum(r => r.Value);
            // Any remaining difference goes to the item with the largest percentage. In the
            // example above, 9.99 becomes 10 by raising the 0.3334 item to 3.34; a request of 50
            // over remaining amounts 30 and 10 adds the extra 10 there as well.
            while (sumTotal != adjustment.AdjustmentAmount.Value)
            {
                var orderItemId = orderItemPercentageTotals.OrderByDescending(o => o.Value).First().Key;
                orderItemPrices[orderItemId] += (adjustment.AdjustmentAmount.Value - sumTotal);
                sumTotal = orderItemPrices.Sum(r => r.Value);
            }
            return orderItemPrices;
        }

        /// <summary>
        /// Gives each item's fraction of the combined remaining amount, rounded to four places, and
        /// then forces the fractions to sum to exactly 1.
        /// </summary>
        private Dictionary<Guid, decimal> GetOrderItemTotalPercentageById(List<OrderItem> checkOrderItems, IEnumerable<OrderItem> orderItems, OrderAdjustment adjustment, decimal comboOrderItemQuantity)
        {
            var adjustmentSumTotalsbyOrderItemId = GetExtendedAdjustedSumTotalsbyOrderItemId(checkOrderItems, orderItems, adjustment, comboOrderItemQuantity);
            var preSpreadSum = adjustmentSumTotalsbyOrderItemId.Sum(oi => oi.Value);
            var orderItemPercentageByOrderId = new Dictionary<Guid, decimal>();
            foreach (var adjustmentSumTotalbyOrderItemId in adjustmentSumTotalsbyOrderItemId.Keys)
            {
                // A zero total would divide by zero, so every item gets 0 instead.
                if (preSpreadSum != 0)
                {
                    orderItemPercentageByOrderId.Add(adjustmentSumTotalbyOrderItemId, Math.Round(adjustmentSumTotalsbyOrderItemId[adjustmentSumTotalbyOrderItemId] / preSpreadSum, 4));
                }
                else
                {
                    orderItemPercentageByOrderId.Add(adjustmentSumTotalbyOrderItemId, 0);
                }
            }
            if (orderItemPercentageByOrderId.Count > 0)
            {
                var percentageTotal = orderItemPercentageByOrderId.Sum(cp => cp.Value);
                if (percentageTotal != 1)
                {
                    // Example: three equal items give 0.3333 each, totalling 0.9999, so the
                    // largest entry gets 0.0001 more. If every entry is 0, one of them gets the
                    // full 1.
                    var firstOrderId = orderItemPercentageByOrderId.OrderBy(p => p.Value).Last();
                    orderItemPercentageByOrderId[firstOrderId.Key] += (1m - percentageTotal);
                }
            }
            return orderItemPercentageByOrderId;
        }

        /// <summary>
        /// Maps each item to its remaining amount. Discounted-items combos and their children are
        /// left out of the eligible-item pass, and each such combo is then added with the sum of
        /// its children's amounts. A duplicate order item id makes ToDictionary or Add throw
        /// ArgumentException.
        /// </summary>
        private Dictionary<Guid, decimal> GetExtendedAdjustedSumTotalsbyOrderItemId(List<OrderItem> checkOrderItems, IEnumerable<OrderItem> orderItems, OrderAdjustment adjustment, decimal comboOrderItemQuantity)
        {
            var discountedItemsComboIds = new List<Guid>();
            foreach (var combo in orderItems.Where(oi => IsDiscountedItemsCombo(oi)))
            {
                discountedItemsComboIds.Add(combo.OrderItemId);
                discountedItemsComboIds.AddRange(checkOrderItems.GetChildrenOfComboItem(combo).Select(ci => ci.OrderItemId));
            }
            var adjustmentSumTotalsbyOrderItemId = RemoveOrderItemsWithQualifierIsForQualificationOnly(adjustment.ComboId, orderItems.ToList(), comboOrderItemQuantity)
                                                                        .Where(oi => !IsDiscountedItemsCombo(oi) && !discountedItemsComboIds.Contains(oi.OrderItemId)).Select(oi => new { key = oi.OrderItemId, value = GetOrderItemEffectiveAmount(oi) })
                                                                        .ToDictionary(d => d.key, d => d.value);

            foreach (var combo in orderItems.Where(oi => IsDiscountedItemsCombo(oi)))
            {
                var effectiveAmount = checkOrderItems.GetChildrenOfComboItem(combo).Sum(oi => GetOrderItemEffectiveAmount(oi));
                adjustmentSumTotalsbyOrderItemId.Add(combo.OrderItemId, effectiveAmount);
            }
            return adjustmentSumTotalsbyOrderItemId;
        }

        /// <summary>
        /// Remaining amount is the item's base price or price times quantity, minus its dollar,
        /// non-tax-exempt adjustments. Price 4, quantity 3 with adjustments of 2 and 10 percent
        /// gives 12 - 2 = 10.
        /// </summary>
        private decimal GetOrderItemEffectiveAmount(OrderItem orderItem)
        {
            var orderAdjustmentsTotal = orderItem.OrderItemAdjustments
                                     .Where(oi => oi.IsPercentage == false && !oi.TaxExempt)
                                     .Sum(oi => oi.AdjustmentAmount);
            return ((IsDiscountedItemsCombo(orderItem) ? orderItem.BasePrice : orderItem.Price * orderItem.Quantity) - orderAdjustmentsTotal).Value;
        }

        /// <summary>
        /// Zero counts as the same sign as anything.
        /// </summary>
        private bool IsSameSign(decimal orderItemPrice, decimal adjustmentAmount)
        {
            return (orderItemPrice * adjustmentAmount >= 0);
        }

        /// <summary>
        /// One entry per configured combo, with Guid.Empty for a combo without a reason; a null
        /// Combos collection gives an empty list.
        /// </summary>
        List<Guid> GetComboAdjustmentReasonIds()
        {
            return _configuration.Menu.Combos?.Values.Select(c=>c.AdjustmentReason?.AdjustmentReasonId ?? Guid.Empty).ToList() ?? new List<Guid>();
        }
    }
}
