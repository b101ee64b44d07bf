/*
 * Applies, validates, previews and removes discounts and other order item adjustments for a user
 * session, where the session holds both its checks and an order whose items may not be on a check
 * yet. Public entry points find the target items in the session checks first and then in the
 * session order. They validate the adjustment reason against exclusivity and minimum spend rules
 * and hand the change to an OrderAdjustmentHandler that attaches or spreads the adjustment. Taxes
 * are then recalculated through the tax engine, and the result is turned into flat response
 * objects. The combo path makes a zero-amount marker adjustment on the combo item and spreads a
 * linked adjustment over the combo's child items. The preview methods run the same handler calls
 * on clones of the check and the adjustment.
 */
namespace Renrotec.OrderManagement
{
    #region Namespaces

    using System;
    using System.Collections.Generic;
    using System.Linq;
    using DAL.Configuration;
    using DAL.DTO;
    using DAL.DTO.OrderItems;
    using DAL.DTO.Payments;
    using Data;
    using Renrotec.Common.Exceptions;
    using Renrotec.Common.Exceptions.Resources;
    using Renrotec.Common.Session;
    using Renrotec.Common.Utils;
    using Renrotec.Common.WCF;
    using Handlers;
    using log4net;
    using MemberManagement;
    using CyvoFen.OrderEntry.CalculationEngine;
    using OfferManagement.Contracts;
    using SessionManagement;
    using TaxEngine.Management;

    #endregion

    /// <summary>
    /// Every state change goes through the shared _orderAdjustmentHandler and _taxEngine. Tax
    /// recalculation always comes after the handler has changed the adjustments, so the
    /// recalculated taxes include the new amounts.
    /// </summary>
    public class AdjustmentManager : IAdjustmentManager
    {

        /// <summary>
        ///     The log.
        /// </summary>
        private static readonly ILog Log = LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// The _configuration
        /// </summary>
        private readonly OrderEntryConfiguration _configuration;

        /// <summary>
        /// The _tax engine
        /// </summary>
        private readonly ITaxEngineManager _taxEngine;

        /// <summary>
        /// The _order adjustment handler
        /// </summary>
        private readonly OrderAdjustmentHandler _orderAdjustmentHandler;

        /// <summary>
        /// The _check calculation handler
        /// </summary>
        private readonly CheckCalculationHandler _checkCalculationHandler;

        /// <summary>
        /// The session manager
        /// </summary>
        private Renrotec.SessionManagement.ISessionManager sessionManager = SessionManager.CreateInstance();

        /// <summary>
        /// Initializes a new instance of the <see cref="AdjustmentManager" /> class.
        /// </summary>
        /// <param name="configuration">The configuration.</param>
        /// <param name="loyalty">The loyalty.</param>
        /// <param name="taxEngineManager">The tax engine manager.</param>
        /// <param name="checkCalculationHandler">The check calculation handler.</param>
        /// <param name="offerManager">The offer manager.</param>
        public AdjustmentManager(OrderEntryConfiguration configuration, ILoyalty loyalty, ITaxEngineManager taxEngineManager, CheckCalculationHandler checkCalculationHandler, IOfferManager offerManager)
        {
            this._configuration = configuration;
            this._taxEngine = taxEngineManager;
            // The handler is built here from the same configuration plus the loyalty and offer
            // services, so it sees the same definitions as the validation methods in this class.
            this._orderAdjustmentHandler = new OrderAdjustmentHandler(this._configuration, loyalty, offerManager);
            this._checkCalculationHandler = checkCalculationHandler;
        }

        /// <summary>
        /// Gets the type of the order item adjustment from user session.
        /// </summary>
        /// <param name="session">The session.</param>
        /// <param name="adjustmentId">The adjustment identifier.</param>
        /// <returns><see cref="OrderAdjustment" /></returns>
        public OrderAdjustment GetOrderItemAdjustmentFromUserSession(UserSession session, Guid adjustmentId)
        {
            // Flattens every check's order items into their adjustments and returns the first
            // adjustment whose id matches. It returns null when no check holds it.
            var retVal = session.Checks.SelectMany(checks => checks.GetOrderItemList(), (checks, oi) => new { checks, oi }).SelectMany(a => a.oi.OrderItemAdjustments, (a, oia) => new { a, oia }).Where(a => a.oia.AdjustmentId == adjustmentId).Select(a => a.oia).FirstOrDefault();

            // The session order is searched only when no check held the adjustment, so a match on
            // a check takes precedence. The method returns null when neither the checks nor the
            // order contain it.
            if (retVal == null && session.Order != null && session.Order.OrderItems != null)
            {
                retVal = session.Order.OrderItems.SelectMany(oi => oi.OrderItemAdjustments, (oi, oia) => new { oi, oia }).Where(a => a.oia.AdjustmentId == adjustmentId).Select(a => a.oia).FirstOrDefault();
            }

            return retVal;
        }

        /// <summary>
        /// Applies the combo adjustment as discounts.
        /// </summary>
        /// <param name="session">The session.</param>
        /// <param name="check">The check.</param>
        /// <param name="deviceId">The device identifier.</param>
        /// <param name="combo">The combo.</param>
        /// <param name="userId">The user id.</param>
        /// <param name="comboOrderItem">The combo order item.</param>
        /// <param name="childItems">The child items.</param>
        /// <param name="upCharge">The up charge.</param>
        /// <returns>list of OrderItem</returns>
        public List<OrderItem> ApplyComboAdjustmentAsDiscounts(UserSession session, Check check, Guid deviceId, Combo combo, Guid? userId, OrderItem comboOrderItem, List<OrderItem> childItems, decimal upCharge)
        {
            // Forwards to the overload that takes no session. The check and combo arguments carry
            // everything the calculation needs.
            return this.ApplyComboAdjustmentAsDiscounts(check, deviceId, combo, userId, comboOrderItem, childItems, upCharge);
        }

        /// <summary>
        /// Applies the combo adjustment as discounts.
        /// </summary>
        /// <param name="check">The check.</param>
        /// <param name="deviceId">The device identifier.</param>
        /// <param name="combo">The combo.</param>
        /// <param name="userId">The user id.</param>
        /// <param name="comboOrderItem">The combo order item.</param>
        /// <param name="childItems">The child items.</param>
        /// <param name="upCharge">The up charge.</param>
        /// <returns>list of OrderItem</returns>
        public List<OrderItem> ApplyComboAdjustmentAsDiscounts(Check check, Guid deviceId, Combo combo, Guid? userId, OrderItem comboOrderItem, List<OrderItem> childItems, decimal upCharge)
        {
            // Sum of price times quantity over the child items that remain eligible. It is used
            // only by the DiscountedPrice case below.
            decimal preSplitPrice = 0;
            // Children whose combo qualifier exists only for qualification are dropped, so they
            // add nothing to preSplitPrice and receive no share of the discount.
            var eligibleOrderItems = this._orderAdjustmentHandler.RemoveOrderItemsWithQualifierIsForQualificationOnly(combo.ComboId, childItems, comboOrderItem.Quantity);

            // A child is counted when its OrderItemId is among the eligible ids. For example,
            // eligible children priced 4.00 x1 and 6.00 x1 give preSplitPrice 10.00.
            childItems.ForEach(i =>
                {
                    if (eligibleOrderItems.Select(o => o.OrderItemId).Contains(i.OrderItemId))
                    {
                        preSplitPrice += i.Price * i.Quantity;
                    }
                });

            // -1 if comboOrderItem is a refund, otherwise 1
            int sign = comboOrderItem.TransactionType == OrderTransactionType.Refund ? -1 : 1;

            decimal amountToDiscount = 0;
            // Combo types other than Discount and DiscountedPrice leave amountToDiscount at 0,
            // which still creates the marker and the spread adjustment with a zero amount.
            switch (combo.ComboType)
            {
                case ComboType.Discount:
                    if (combo.AdjustmentReason.IsPercentage)
                    {
                        // For a percentage reason the amount is the percentage itself. It is not
                        // scaled by the upcharge, the sign or the quantity.
                        amountToDiscount = combo.AdjustmentReason.DefaultAmount;
                    }
                    else
                    {
                        // A fixed discount grows with the upcharge and the combo quantity and is
                        // negated for refunds. For example, DefaultAmount 2.00, upCharge 0.50 and
                        // quantity 2 give 5.00 on a sale and -5.00 on a refund.
                        amountToDiscount = (combo.AdjustmentReason.DefaultAmount + upCharge) * sign * comboOrderItem.Quantity;
                    }

                    break;
                case ComboType.DiscountedPrice:
                    // The discount here is the gap between the children's combined price and the
                    // configured combo price. For example, preSplitPrice 10.00, DefaultAmount
                    // 8.00, upCharge 0 and quantity 1 on a sale give 2.00 to discount.
                    amountToDiscount = preSplitPrice - (combo.AdjustmentReason.DefaultAmount + upCharge) * sign * comboOrderItem.Quantity;
                    break;
            }

            // This id links the two adjustments built below. It becomes the marker's AdjustmentId
            // and the spread adjustment's ParentAdjustmentId.
            var adjustmentGuid = Guid.NewGuid();

            // This is the adjustment that is spread across the child items. Its Quantity is fixed
            // at 1, and its extended amount is the combo quantity times amountToDiscount.
            var parentAdjustment = new OrderAdjustment
            {
                ParentAdjustmentId = adjustmentGuid,
                CheckId = check.CheckId,
                IsTaxable = combo.AdjustmentReason.IsTaxable,
                IsPercentage = combo.AdjustmentReason.IsPercentage,
                AdjustedOn = DateTime.Now,
                AdjustmentId = Guid.NewGuid(),
                AdjustmentReasonDescription = combo.AdjustmentReason.Description,
                AdjustmentReasonId = combo.AdjustmentReason.AdjustmentReasonId,
                UserId = userId ?? Guid.Empty,
                OrderItemId = comboOrderItem.OrderItemId,
                AdjustmentAmount = amountToDiscount,
                AppliedAdjustmentAmount = amountToDiscount,
                ExtendedAppliedAdjustmentAmount = comboOrderItem.Quantity * amountToDiscount,
                Quantity = 1,
                ComboId = combo.ComboId,
                AdjustmentType = combo.AdjustmentReason.AdjustmentType
            };

            // The marker starts as a copy so it shares the reason, check, user and combo fields.
            // Its amounts are then cleared so that no money is counted on the combo item itself.
            OrderAdjustment clonedParentAdjustment = (OrderAdjustment)parentAdjustment.Clone();
            clonedParentAdjustment.ParentAdjustmentId = null;
            clonedParentAdjustment.AdjustmentId = adjustmentGuid;
            // All three amounts on the marker are zeroed, because the discount value lives only on
            // the spread child adjustments.
            clonedParentAdjustment.AdjustmentAmount = 0;
            clonedParentAdjustment.AppliedAdjustmentAmount = 0;
            clonedParentAdjustment.ExtendedAppliedAdjustmentAmount = 0;

            var retVal = new List<OrderItem>();

            // A combo item without an adjustment list gets an empty one, so the marker can always
            // be added.
            if (comboOrderItem.OrderItemAdjustments == null)
            {
                comboOrderItem.OrderItemAdjustments = new List<OrderAdjustment>();
            }

            // The combo item with its marker comes first in the returned list, followed by
            // whatever items the spread touched.
            comboOrderItem.OrderItemAdjustments.Add(clonedParentAdjustment);
            retVal.Add(comboOrderItem);
            // The spread uses the whole child list, not only the eligible subset computed above.
            // It also receives the combo quantity and the check's transaction type, which together
            // decide how the amount is split.
            retVal.AddRange(this._orderAdjustmentHandler.SpreadOrderAdjustment(check.OrderItems, childItems, parentAdjustment, check.TransactionType, comboOrderItem.Quantity));

            return retVal;
        }

        /// <summary>
        /// Adds the order item adjustments.
        /// </summary>
        /// <param name="session">The session.</param>
        /// <param name="deviceId">The device identifier.</param>
        /// <param name="adjustments">The adjustments.</param>
        /// <returns>The service response will be AddOrderItemAdjustmentResponse.</returns>
        public List<AddOrderItemAdjustmentResponse> AddOrderItemAdjustments(UserSession session, Guid deviceId, List<OrderAdjustment> adjustments)
        {
            // This query is deferred, so every FirstOrDefault call in the loop below re-runs the
            // join against the session checks as they are at that moment.
            var checkOrderItems = this.GetRequestedCheckOrderItem(session, adjustments);
            // The list holds each order item that is targeted by an adjustment plus that item's
            // combo children. It is passed whole to the handler as the item context for
            // order-level adjustments.
            var orderOrderItems = this.GetRequestedOrderOrderItems(session, adjustments);

            var adjustedOrderItems = new List<OrderItem>();
            var checks = new List<Check>();

            foreach (var adjustment in adjustments)
            {
                // A match on a check wins. An adjustment whose item is neither on a check nor in
                // the order is skipped without error.
                var checkOrderItem = checkOrderItems.FirstOrDefault(coi => coi.OrderItem.OrderItemId == adjustment.OrderItemId);
                // The reason is looked up by id in the configured definitions. Its type is then
                // copied onto the adjustment, so the caller's value for AdjustmentType is
                // replaced.
                var adjustmentReason = this._configuration.Definitions.AdjustmentReasons[adjustment.AdjustmentReasonId];
                adjustment.AdjustmentType = adjustmentReason.AdjustmentType;

                if (checkOrderItem != null)
                {
                    // This finds the first configured program that uses this adjustment reason, if
                    // any.
                    var program = this._configuration.Definitions.Programs.Values
                        .FirstOrDefault(p => p.AdjustmentReasonId == adjustment.AdjustmentReasonId);

                    // Adjustments that belong to a program with a combo skip the exclusivity rule
                    // but are still checked for minimum spend. Without a matching program, the
                    // exclusivity rule applies.
                    this.ValidateAdjustment(adjustmentReason, checkOrderItem.Check, program?.HasCombo ?? false);

                    // Each touched check is kept once, so its taxes are recalculated only once
                    // after the loop.
                    if (!checks.Contains(checkOrderItem.Check))
                    {
                        checks.Add(checkOrderItem.Check);
                    }

                    // The whole check's item list goes to the handler together with the target
                    // item and the check's transaction type. The items it returns are collected
                    // for the tax pass and the response.
                    adjustedOrderItems.AddRange(this._orderAdjustmentHandler.AddOrderAdjustment(checkOrderItem.Check.OrderItems, checkOrderItem.OrderItem, adjustment, checkOrderItem.Check.TransactionType));
                    continue;
                }

                // if checkOrderItem is null, it means user is trying to apply a check-based adjustment on an order
                var orderOrderItem = orderOrderItems.FirstOrDefault(o => o.OrderItemId == adjustment.OrderItemId);
                // An order item has no check, so the transaction type is derived from the item:
                // Sale by default and Refund when the item is a refund.
                if (orderOrderItem != null)
                {
                    var transactionType = CheckTransactionType.Sale;

                    if (orderOrderItem.TransactionType == OrderTransactionType.Refund)
                    {
                        // if order is a void order, create a refund check (the order won't have check so hardcode refund)
                        transactionType = CheckTransactionType.Refund;
                    }

                    // The order overload of ValidateAdjustment applies only the exclusivity rule.
                    // Minimum spend is not checked for order items.
                    this.ValidateAdjustment(adjustmentReason, session.Order.GetOrderItemList()); // isExclusive is not valid on an order
                    adjustedOrderItems.AddRange(this._orderAdjustmentHandler.AddOrderAdjustment(orderOrderItems, orderOrderItem, adjustment, transactionType));
                }
            }

            // Taxes on each touched check are recalculated after all adjustments are applied, so
            // taxes on items that share a check reflect every adjustment in the request.
            foreach (var c in checks)
            {
                this._taxEngine.RecalculateTaxAmount(c, deviceId, ApplicationSettings.SiteServerId, session.SessionId);
            }

            // A throwaway check with an empty id wraps all adjusted items, including those taken
            // from the order. This lets the tax engine, which works on checks, recalculate their
            // taxes.
            var simpleOrder = new Check
            {
               CheckId = Guid.Empty,
                OrderItems = adjustedOrderItems,
               ParentUserSessionId = session.SessionId
            };

            // When no adjustment matched any item, no tax recalculation is requested for the
            // wrapper.
            if (simpleOrder.OrderItemListCount > 0)
            {
                this._taxEngine.RecalculateTaxAmount(simpleOrder, deviceId, ApplicationSettings.SiteServerId, session.SessionId);
            }

            // The response is built from the adjusted items after the taxes on them have been
            // recalculated.
            return this.UpdateAndReturnAddOrderItemAdjustmentResponse(session, deviceId, adjustedOrderItems);
        }

        /// <summary>
        /// Adds the check adjustments by splitting to qualified items.
        /// </summary>
        /// <param name="session">The session.</param>
        /// <param name="check">The check.</param>
        /// <param name="eligibleOrderItems">The eligible order items.</param>
        /// <param name="adjustment">The adjustment.</param>
        /// <param name="deviceId">The device identifier.</param>
        /// <returns>The service response will be AddOrderItemAdjustmentResponse.</returns>
        public List<AddOrderItemAdjustmentResponse> AddCheckAdjustmentsBySplittingToQualifiedItems(UserSession session, Check check, IEnumerable<OrderItem> eligibleOrderItems, OrderAdjustment adjustment, Guid deviceId)
        {
            // Unlike AddOrderItemAdjustments, this path always applies the exclusivity rule,
            // because the bypass argument is false.
            var adjustmentReason = this._configuration.Definitions.AdjustmentReasons[adjustment.AdjustmentReasonId];
            this.ValidateAdjustment(adjustmentReason, check, false);

            // The eligible items are materialized once, so the spread and the filter below work on
            // the same item instances.
            var orderItems = eligibleOrderItems as IList<OrderItem> ?? eligibleOrderItems.ToList();
            adjustment.AdjustmentType = adjustmentReason.AdjustmentType;
            // The adjustment is divided over the eligible items only, while the full check item
            // list gives the context. Taxes are recalculated on the check after the spread.
            this._orderAdjustmentHandler.SpreadOrderAdjustment(check.OrderItems, orderItems, adjustment, check.TransactionType);
            this._taxEngine.RecalculateTaxAmount(check, deviceId, ApplicationSettings.SiteServerId, session.SessionId);

            // Only eligible items that are still part of check.OrderItems go into the response.
            var adjustedOrderItems = orderItems.Where(eligibleOrderItem => check.OrderItems.Contains(eligibleOrderItem))
                .ToList();

            return this.UpdateAndReturnAddOrderItemAdjustmentResponse(session, deviceId, adjustedOrderItems);
        }

        /// <summary>
        /// Removes the order item adjustment.
        /// </summary>
        /// <param name="session">The session.</param>
        /// <param name="deviceId">The device identifier.</param>
        /// <param name="orderItemId">The order item identifier.</param>
        /// <param name="adjustmentId">The adjustment identifier.</param>
        /// <returns>List of OrderItem</returns>
        public List<OrderItem> RemoveOrderItemAdjustment(UserSession session, Guid deviceId, Guid orderItemId, Guid adjustmentId)
        {
            List<OrderItem> retVal = new List<OrderItem>();

            // The item is looked up both on a check and in the session order. It may be found in
            // either place or in both.
            var checkOrderItem = this.GetRequestedCheckOrderItem(session, orderItemId);
            // A stub adjustment that carries only the item id reuses the lookup that adjustment
            // requests use. The result may include combo children, but only the first element, the
            // item itself, is kept.
            var orderItem = this.GetRequestedOrderOrderItems(session, new List<OrderAdjustment> { new OrderAdjustment { OrderItemId = orderItemId } }).FirstOrDefault();

            // When the item is in neither place, an invalid order item exception is raised with
            // the id formatted into the resource message.
            if (checkOrderItem == null && orderItem == null)
            {
                throw new RenrotecInvalidOrderItemsException(string.Format(CommonResource.adjustment_InvalidOrderItem, orderItemId)).Throw();
            }

            if (orderItem != null)
            {
                // Order items have no check, so a temporary Sale check with a fresh id and
                // CheckNumber int.MaxValue wraps the session order items, giving the handler the
                // check it expects.
                var tempCheck = new Check() { CheckNumber = int.MaxValue, CheckId = Guid.NewGuid(), OrderItems = session.Order.OrderItems, TransactionType = CheckTransactionType.Sale };
                // The handler's results are mapped back to the matching items held by the session
                // order. No tax recalculation runs for this order path.
                List<OrderItem> sessionOrderAdjusted = session.GetOrderItemsFromSessionOrder(this._orderAdjustmentHandler.RemoveOrderAdjustment(tempCheck, orderItem, adjustmentId));
                retVal.AddRange(sessionOrderAdjusted);
            }

            if (checkOrderItem != null)
            {
                // On a check, the adjustment is removed first and taxes are recalculated
                // afterwards, so the taxes reflect the prices after removal.
                var updatedOrderItems = this._orderAdjustmentHandler.RemoveOrderAdjustment(checkOrderItem.Check, checkOrderItem.OrderItem, adjustmentId);
                this._taxEngine.RecalculateTaxAmount(checkOrderItem.Check, deviceId, ApplicationSettings.SiteServerId, session.SessionId);

                var checkOrderAdjusted = session.GetOrderItemsFromSessionChecks(updatedOrderItems);

                retVal.AddRange(checkOrderAdjusted);
            }

            // When the item was found in both places, the order results come before the check
            // results.
            return retVal.ToList();
        }

        /// <summary>
        /// Gets the adjustment eligible items only.
        /// </summary>
        /// <param name="checkOrderItems">The check order items.</param>
        /// <param name="adjustmentReason">The adjustment reason.</param>
        /// <returns>IEnumerable OrdetItem</returns>
        public IEnumerable<OrderItem> GetAdjustmentEligibleItemsOnly(IEnumerable<OrderItem> checkOrderItems, AdjustmentReason adjustmentReason)
        {
            // An item is eligible when it is not zero value, its category is empty or included by
            // the reason, and its menu item is not excluded. For example, an item whose category
            // is not in IncludedMenuItemCategoryIds is dropped unless its category id is
            // Guid.Empty.
            var eligibleItems = checkOrderItems.Where(oi => !oi.IsZeroValue).ToList().Where(oi => oi.MenuItemCategoryId.Equals(Guid.Empty) || adjustmentReason.IncludedMenuItemCategoryIds.Contains(oi.MenuItemCategoryId)).Where(oi => !adjustmentReason.ExcludedMenuItemIds.Contains(oi.MenuItemId));

            // Any runs the deferred filters once. Each later enumeration of the returned sequence
            // runs the category and exclusion filters again over the snapshot of non-zero items.
            if (!eligibleItems.Any())
            {
                // The message puts the reason description after a colon in the resource format.
                throw new RenrotecInvalidAdjustmentException(string.Format(CommonResource.faultreason_no_eligible_items_for_this_adjustment_format, ": " + adjustmentReason.Description)).Throw();
            }

            return eligibleItems;
        }

        /// <summary>
        /// Determines whether [is discounted items combo] [the specified order item].
        /// </summary>
        /// <param name="orderItem">The order item.</param>
        /// <returns><c>true</c> if [is discounted items combo] [the specified order item]; otherwise, <c>false</c>.</returns>
        public bool IsDiscountedItemsCombo(OrderItem orderItem)
        {
            return this._orderAdjustmentHandler.IsDiscountedItemsCombo(orderItem);
        }

        /// <summary>
        /// Validates the adjustment.
        /// </summary>
        /// <param name="adjustmentReason">The adjustment reason.</param>
        /// <param name="check">The check.</param>
        /// <param name="byPassIsExclusiveCheck">if set to <c>true</c> [by pass is exclusive check].</param>
        /// <returns><c>true</c> if it passes the adjustment settings, otherwise throw an exception.</returns>
        public bool ValidateAdjustment(AdjustmentReason adjustmentReason, Check check, bool byPassIsExclusiveCheck = false)
        {
            // Only reasons of type Discount are validated. Every other adjustment type passes and
            // returns true without checks.
            if (adjustmentReason.AdjustmentType == AdjustmentType.Discount)
            {
                if (!byPassIsExclusiveCheck)
                {
                    this.ValidateAdjustmentForIsExclusiveTag(adjustmentReason, check);
                }
                // The minimum spend check runs even when the exclusivity check is bypassed.
                this.ValidateAdjustmentForMinSpendTag(adjustmentReason, check);
            }

            return true;
        }

        /// <summary>
        /// Validates the adjustment.
        /// </summary>
        /// <param name="adjustmentReason">The adjustment reason.</param>
        /// <param name="orderItems">The order items.</param>
        /// <returns><c>true</c> if it passes the adjustment settings, otherwise throw an exception.</returns>
        public bool ValidateAdjustment(AdjustmentReason adjustmentReason, List<OrderItem> orderItems)
        {
            // Unlike the check overload, this one has no minimum spend rule and no bypass flag.
            if (adjustmentReason.AdjustmentType == AdjustmentType.Discount)
            {
                this.ValidateAdjustmentForIsExclusiveTag(adjustmentReason, orderItems);
            }

            return true;
        }

        /// <summary>
        /// Validates the adjustment.
        /// </summary>
        /// <param name="check">The check.</param>
        /// <param name="orderItems">The order items.</param>
        /// <returns><c>true</c> if it passes the adjustment settings, otherwise throw an exception.</returns>
        public bool ValidateAdjustment(Check check, List<OrderItem> orderItems)
        {
            // This compares the adjustments already on a check with those on incoming items, and
            // does not validate a new reason.
            return this.ValidateAdjustmentForIsExclusiveTag(check, orderItems);
        }

        /// <summary>
        /// Validates the adjustment for is exclusive tag.
        /// </summary>
        /// <param name="adjustmentReason">The adjustment reason.</param>
        /// <param name="check">The check.</param>
        /// <returns><c>true</c> if it passes the adjustment settings, otherwise throw an exception.</returns>
        public bool ValidateAdjustmentForIsExclusiveTag(AdjustmentReason adjustmentReason, Check check)
        {
            // Reason ids come from the adjustments on non-combo items. Adjustments stored on combo
            // items are not read, and each combo contributes its configured reason instead.
            List<Guid> appliedAdjustmentsReasonIds = check.OrderItems.Where(o => o.MenuItemType != MenuItemType.Combo).SelectMany(o => o.OrderItemAdjustments).Select(oa => oa.AdjustmentReasonId).Distinct().ToList();

            // A combo item whose menu item id has no configured combo adds nothing.
            foreach (var combo in check.OrderItems.Where(o => o.MenuItemType == MenuItemType.Combo))
            {
                Combo comboObj;
                if (this._configuration.Menu.CombosByMenuItemId.TryGetValue(combo.MenuItemId, out comboObj))
                {
                    appliedAdjustmentsReasonIds.Add(comboObj.AdjustmentReason.AdjustmentReasonId);
                }
            }

            // Rule one: an exclusive reason is rejected when any applied id matches a configured
            // reason of type Discount. Applied ids that are missing from the definitions are
            // ignored.
            if (adjustmentReason.IsExclusive && appliedAdjustmentsReasonIds.Any() &&
                this._configuration.Definitions.AdjustmentReasons.Any(a =>
                    appliedAdjustmentsReasonIds.Contains(a.Value.AdjustmentReasonId) &&
                    a.Value.AdjustmentType == AdjustmentType.Discount))
            {
                throw new RenrotecInvalidAdjustmentException("Cannot add exclusive discount to a check that has been discounted already.").Throw();
            }

            // Rule two: any new discount is rejected when an applied id matches an exclusive
            // reason, whether or not the new reason is exclusive.
            if (this._configuration.Definitions.AdjustmentReasons.Any(a => appliedAdjustmentsReasonIds.Contains(a.Value.AdjustmentReasonId) && a.Value.IsExclusive))
            {
                throw new RenrotecInvalidAdjustmentException("An exclusive discount has been applied to this check. Cannot apply another discount.").Throw();
            }

            return true;
        }

        /// <summary>
        /// Validates the adjustment for is exclusive tag.
        /// </summary>
        /// <param name="adjustmentReason">The adjustment reason.</param>
        /// <param name="orderItems">The order items.</param>
        /// <returns><c>true</c> if it passes the adjustment settings, otherwise throw an exception.</returns>
        public bool ValidateAdjustmentForIsExclusiveTag(AdjustmentReason adjustmentReason, List<OrderItem> orderItems)
        {
            // This uses the same two rules as the check overload but reads a plain item list, such
            // as the session order's items.
            List<Guid> appliedAdjustmentsReasonIds = orderItems.Where(o => o.MenuItemType != MenuItemType.Combo).SelectMany(o => o.OrderItemAdjustments).Select(oa => oa.AdjustmentReasonId).Distinct().ToList();

            foreach (var combo in orderItems.Where(o => o.MenuItemType == MenuItemType.Combo))
            {
                Combo comboObj;
                if (this._configuration.Menu.CombosByMenuItemId.TryGetValue(combo.MenuItemId, out comboObj))
                {
                    appliedAdjustmentsReasonIds.Add(comboObj.AdjustmentReason.AdjustmentReasonId);
                }
            }

            if (adjustmentReason.IsExclusive && appliedAdjustmentsReasonIds.Any() && this._configuration.Definitions.AdjustmentReasons.Any(a => appliedAdjustmentsReasonIds.Contains(a.Value.AdjustmentReasonId) && a.Value.AdjustmentType == AdjustmentType.Discount))
            {
                throw new RenrotecInvalidAdjustmentException("Cannot add exclusive discount to a check that has been discounted already.").Throw();
            }

            if (this._configuration.Definitions.AdjustmentReasons.Any(a => appliedAdjustmentsReasonIds.Contains(a.Value.AdjustmentReasonId) && a.Value.IsExclusive))
            {
                throw new RenrotecInvalidAdjustmentException("An exclusive discount has been applied to this check. Cannot apply another discount.").Throw();
            }

            return true;
        }

        /// <summary>
        /// Validates the adjustment for is exclusive tag.
        /// </summary>
        /// <param name="check">The check.</param>
        /// <param name="orderItems">The order items.</param>
        /// <returns><c>true</c> if it passes the adjustment settings, otherwise throw an exception.</returns>
        public bool ValidateAdjustmentForIsExclusiveTag(Check check, List<OrderItem> orderItems)
        {
            // The reason ids applied on the check are gathered the same way as in the other
            // overloads: adjustments from non-combo items plus configured combo reasons.
            List<Guid> checkAppliedAdjustmentsReasonIds = check.OrderItems.Where(o => o.MenuItemType != MenuItemType.Combo).SelectMany(o => o.OrderItemAdjustments).Select(oa => oa.AdjustmentReasonId).Distinct().ToList();

            foreach (var combo in check.OrderItems.Where(o => o.MenuItemType == MenuItemType.Combo))
            {
                Combo comboObj;
                if (this._configuration.Menu.CombosByMenuItemId.TryGetValue(combo.MenuItemId, out comboObj))
                {
                    checkAppliedAdjustmentsReasonIds.Add(comboObj.AdjustmentReason.AdjustmentReasonId);
                }
            }

            // The incoming items are collected the same way, so both sides can be classified as
            // having exclusive or non-exclusive reasons.
            List<Guid> orderItemsAppliedAdjustmentsReasonIds = orderItems.Where(o => o.MenuItemType != MenuItemType.Combo).SelectMany(o => o.OrderItemAdjustments).Select(oa => oa.AdjustmentReasonId).Distinct().ToList();

            foreach (var combo in orderItems.Where(o => o.MenuItemType == MenuItemType.Combo))
            {
                Combo comboObj;
                if (this._configuration.Menu.CombosByMenuItemId.TryGetValue(combo.MenuItemId, out comboObj))
                {
                    orderItemsAppliedAdjustmentsReasonIds.Add(comboObj.AdjustmentReason.AdjustmentReasonId);
                }
            }

            // check if checkAppliedAdjustmentsReasonIds has any exclusive adjustments
            var checkAppliedHasAnyExclusive = this._configuration.Definitions.AdjustmentReasons.Any(a => checkAppliedAdjustmentsReasonIds.Contains(a.Value.AdjustmentReasonId) && a.Value.IsExclusive);

            // check if checkAppliedAdjustmentsReasonIds has any non exclusive adjustments
            var checkAppliedHasAnyNonExclusive = this._configuration.Definitions.AdjustmentReasons.Any(a => checkAppliedAdjustmentsReasonIds.Contains(a.Value.AdjustmentReasonId) && !a.Value.IsExclusive);

            // check if orderItemsAppliedAdjustmentsReasonIds has any exclusive adjustments
            var orderItemsAppliedHasAnyExclusive = this._configuration.Definitions.AdjustmentReasons.Any(a => orderItemsAppliedAdjustmentsReasonIds.Contains(a.Value.AdjustmentReasonId) && a.Value.IsExclusive);

            // check if orderItemsAppliedAdjustmentsReasonIds has any non exclusive adjustments
            var orderItemsAppliedHasAnyNonExclusive = this._configuration.Definitions.AdjustmentReasons.Any(a => orderItemsAppliedAdjustmentsReasonIds.Contains(a.Value.AdjustmentReasonId) && !a.Value.IsExclusive);

            // Exclusive adjustments conflict with any known reason on the other side, while
            // non-exclusive adjustments on both sides are accepted. For example, an exclusive
            // reason on the check with a non-exclusive reason on the items fails, and
            // non-exclusive on both sides passes. AdjustmentType is not considered here.
            bool isValid = true;

            // check and evaluate the cases
            if (checkAppliedHasAnyExclusive && (orderItemsAppliedHasAnyExclusive || orderItemsAppliedHasAnyNonExclusive))
            {
                isValid = false;
            }

            // This mirrors the first case: exclusive adjustments on the items conflict with any
            // known reason already on the check.
            if (orderItemsAppliedHasAnyExclusive && (checkAppliedHasAnyExclusive || checkAppliedHasAnyNonExclusive))
            {
                isValid = false;
            }

            if (!isValid)
            {
                throw new RenrotecInvalidAdjustmentException("Cannot add item(s) to discounted check. Remove exclusive discount from item(s) or check before continuing.").Throw();
            }

            return isValid;
        }

        /// <summary>
        /// Validates the adjustment for min spend tag.
        /// </summary>
        /// <param name="adjustmentReason">The adjustment reason.</param>
        /// <param name="check">The check.</param>
        /// <returns><c>true</c> if it passes the adjustment settings, otherwise throw an exception.</returns>
        public bool ValidateAdjustmentForMinSpendTag(AdjustmentReason adjustmentReason, Check check)
        {
            // The total is computed before the MinSpend test, whether or not the reason has a
            // minimum.
            decimal checkSubTotal = check.GetExpectedCheckTotal(this._checkCalculationHandler);

            // A reason without MinSpend always passes. A total equal to the minimum passes. For
            // example, MinSpend 20.00 with a subtotal of 19.99 throws, and the minimum is
            // formatted as currency with two decimals in the current culture.
            if (adjustmentReason.MinSpend.HasValue)
            {
                if (checkSubTotal < adjustmentReason.MinSpend.Value)
                {
                    throw new RenrotecInvalidAdjustmentException(string.Format("Check subtotal must be equal to or greater than {0}.", adjustmentReason.MinSpend.Value.ToString("C2"))).Throw();
                }
            }

            return true;
        }

        /// <summary>
        /// Voids the redemptions.
        /// </summary>
        /// <param name="adjustment">The adjustment.</param>
        public void VoidRedemptions(OrderAdjustment adjustment)
        {
            this._orderAdjustmentHandler.VoidRedemptions(adjustment);
        }

        /// <summary>
        /// Calculates the order item adjustment.
        /// </summary>
        /// <param name="check">The check.</param>
        /// <param name="adjustment">The adjustment.</param>
        /// <returns>A List of OrderItem.</returns>
        public List<OrderItem> CalculateOrderItemAdjustment(Check check, OrderAdjustment adjustment)
        {
            // The calculation runs against the cloned check and the cloned adjustment, and the
            // handler's output is returned as a preview.
            var cloneCheck = check.DeepClone();
            var orderItem = cloneCheck.OrderItems.Where(oi => oi.OrderItemId == adjustment.OrderItemId).FirstOrDefault();
            var cloneAdjustment = (OrderAdjustment)adjustment.Clone();

            return this._orderAdjustmentHandler.AddOrderAdjustment(cloneCheck.OrderItems, orderItem, cloneAdjustment, cloneCheck.TransactionType);
        }

        /// <summary>
        /// Calculates the check adjustments.
        /// </summary>
        /// <param name="check">The check.</param>
        /// <param name="eligibleOrderItemIds">The eligible order item ids.</param>
        /// <param name="baseAdjustment">The base adjustment.</param>
        /// <returns>List of calculated adjusted OrderItems.</returns>
        public List<OrderItem> CalculateCheckAdjustments(Check check, IEnumerable<Guid> eligibleOrderItemIds, OrderAdjustment baseAdjustment)
        {
            var cloneCheck = check.DeepClone();
            // Eligible items are picked from the cloned check by id, so the spread works on the
            // clone's item instances.
            List<OrderItem> eligibleOrderItems = cloneCheck.OrderItems.Where(oi => eligibleOrderItemIds.Contains(oi.OrderItemId)).ToList();
            var cloneAdjustment = (OrderAdjustment)baseAdjustment.Clone();

            return this._orderAdjustmentHandler.SpreadOrderAdjustment(cloneCheck.OrderItems, eligibleOrderItems, cloneAdjustment, cloneCheck.TransactionType);
        }

        /// <summary>
        /// Updates and returns add order item adjustment response.
        /// </summary>
        /// <param name="session">The session.</param>
        /// <param name="deviceId">The device identifier.</param>
        /// <param name="adjustedOrderItems">The adjusted order items.</param>
        /// <returns><see cref="List{AddOrderItemAdjustmentResponse}"/></returns>
        private List<AddOrderItemAdjustmentResponse> UpdateAndReturnAddOrderItemAdjustmentResponse(UserSession session, Guid deviceId, IEnumerable<OrderItem> adjustedOrderItems)
        {
            // All session check subtotals are refreshed before any response values are read.
            session.Checks.ForEach(c => c.UpdateSubtotal()); // update check subtotals

            List<AddOrderItemAdjustmentResponse> retVal = new List<AddOrderItemAdjustmentResponse>();

            var adjustedOrderItemsList = adjustedOrderItems.ToList();
            // This deferred filter yields the combo items among the adjusted items. Only combos
            // that are discounted items combos are expanded below.
            var combos = adjustedOrderItemsList.Where(oi => oi.MenuItemType == MenuItemType.Combo);
            // These are the reason ids of all configured combos, with Guid.Empty for a combo
            // without a reason. They are used to strip combo adjustments from the plain item
            // responses.
            var comboAdjustmentIds = new HashSet<Guid>(this._configuration.Menu.Combos?.Values?.Select(c => c.AdjustmentReason?.AdjustmentReasonId ?? Guid.Empty));
            // The flag turns true when any processed combo resolves to a refund and stays true
            // after that.
            bool isRefund = false;

            // Holds the ids of processed combos and their children, so they are not emitted again
            // as plain items.
            var excludeProcessed = new List<Guid>();

            foreach (var comboItem in combos)
            {
                // Only discounted items combos get their own combo response and child responses.
                // Other combos fall through to the plain item handling.
                if (this._orderAdjustmentHandler.IsDiscountedItemsCombo(comboItem))
                {
                    List<OrderItem> comboChildren = new List<OrderItem>();

                    // Children are gathered from both the session checks and the session order,
                    // because the combo may live in either place.
                    var childItemsFromCheck = session.Checks.SelectMany(checks => checks.GetOrderItemList().GetChildrenOfComboItem(comboItem), (checks, oi) => oi);
                    var childItemsFromOrder = session.Order.GetOrderItemList().GetChildrenOfComboItem(comboItem).Select(oi => oi);

                    comboChildren.AddRange(childItemsFromCheck.ToList());
                    comboChildren.AddRange(childItemsFromOrder.ToList());

                    // The check holding this combo decides its transaction type. When no check
                    // holds it, the type is Refund if the combo item is a refund and Sale
                    // otherwise.
                    var check = session.Checks.SelectMany(c => c.OrderItems, (c, oi) => new { c, oi })
                        .Where(a => a.oi.OrderItemId == comboItem.OrderItemId)
                        .Select(a => a.c).FirstOrDefault();

                    CheckTransactionType checkTransactionType = CheckTransactionType.Sale;
                    if (check != null)
                    {
                        checkTransactionType = check.TransactionType;
                    }
                    else if (comboItem.TransactionType == OrderTransactionType.Refund)
                    {
                        checkTransactionType = CheckTransactionType.Refund;
                    }

                    if (!isRefund)
                    {
                        isRefund = checkTransactionType == CheckTransactionType.Refund;
                    }

                    // The combo and all of its children are marked as processed before the
                    // responses are built.
                    excludeProcessed.Add(comboItem.OrderItemId);
                    excludeProcessed.AddRange(comboChildren.Select(cc => cc.OrderItemId));

                    // Sums child taxes per TaxId. For example, two children each carrying tax T of
                    // 0.40 and 0.60 produce one entry of 1.00. Each entry uses the first child's
                    // rate and the current child's exemption flag.
                    Dictionary<Guid, OrderItemTax> taxSummary = new Dictionary<Guid, OrderItemTax>();
                    foreach (var child in comboChildren)
                    {
                        foreach (var childTax in child.Taxes)
                        {
                            if (taxSummary.ContainsKey(childTax.TaxId))
                            {
                                OrderItemTax existingTax = taxSummary[childTax.TaxId];
                                existingTax.UpdateTaxAmount(existingTax.Tax + childTax.Tax, child.TaxExempt);
                            }
                            else
                            {
                                OrderItemTax newTax = OrderItemTax.Create(childTax.TaxId, childTax.Tax, childTax.TaxRate, child.TaxExempt);
                                taxSummary.Add(childTax.TaxId, newTax);
                            }
                        }
                    }

                    // The combo response copies the combo item's own Tax value and tax list.
                    AddOrderItemAdjustmentResponse comboResponse = new AddOrderItemAdjustmentResponse
                    {
                        AdjustedPrice = comboItem.AdjustedPrice,
                        BasePrice = comboItem.BasePrice,
                        ExtendedPrice = comboItem.ExtendedPrice,
                        IsTaxable = comboItem.IsTaxable,
                        MenuItemId = comboItem.MenuItemId,
                        OrderItemId = comboItem.OrderItemId,
                        Price = comboItem.Price,
                        Tax = comboItem.Tax,
                        TaxablePrice = comboItem.TaxablePrice,
                        TaxExempt = comboItem.TaxExempt,
                        OrderItemTaxes = comboItem.Taxes,
                        Adjustments = new List<OrderAdjustment>()
                    };

                    foreach (var oia in comboItem.OrderItemAdjustments)
                    {
                        // avoid circular references when serializing
                        comboResponse.Adjustments.Add(new OrderAdjustment
                        {
                            AdjustedOn = oia.AdjustedOn,
                            AdjustmentId = oia.AdjustmentId,
                            AdjustmentReasonId = oia.AdjustmentReasonId,
                            AdjustmentReasonDescription = oia.AdjustmentReasonDescription,
                            AdjustmentType = oia.AdjustmentType,
                            CheckId = oia.CheckId,
                            OrderItemId = oia.OrderItemId,
                            ParentAdjustmentId = oia.ParentAdjustmentId,
                            AdjustmentAmount = oia.AdjustmentAmount,
                            AppliedAdjustmentAmount = oia.AppliedAdjustmentAmount,
                            ExtendedAppliedAdjustmentAmount = oia.ExtendedAppliedAdjustmentAmount,
                            Quantity = oia.Quantity,
                            GiftCardTransaction = oia.GiftCardTransaction,
                            IsPercentage = oia.IsPercentage,
                            IsTaxable = oia.IsTaxable,
                            LoyaltyTransactions = oia.LoyaltyTransactions,
                            ProgramId = oia.ProgramId,
                            RequestedAdjustmentAmount = oia.RequestedAdjustmentAmount,
                            TaxExempt = oia.TaxExempt,
                            UserId = oia.UserId,
                            CouponTransactions = oia.CouponTransactions,
                            ScannedCode = oia.ScannedCode
                        });
                    }

                    // In the list, the combo response comes before its child responses.
                    retVal.Add(comboResponse);

                    // return adjusted child items
                    foreach (OrderItem item in comboChildren)
                    {
                        // Each child response copies the child's prices, taxes and adjustments in
                        // the same shape as the combo response.
                        AddOrderItemAdjustmentResponse resposeItem = new AddOrderItemAdjustmentResponse
                        {
                            AdjustedPrice = item.AdjustedPrice,
                            BasePrice = item.BasePrice,
                            ExtendedPrice = item.ExtendedPrice,
                            IsTaxable = item.IsTaxable,
                            MenuItemId = item.MenuItemId,
                            OrderItemId = item.OrderItemId,
                            Price = item.Price,
                            Tax = item.Tax,
                            TaxablePrice = item.TaxablePrice,
                            TaxExempt = item.TaxExempt,
                            OrderItemTaxes = item.Taxes,
                            Adjustments = new List<OrderAdjustment>()
                        };

                        foreach (var oia in item.OrderItemAdjustments)
                        {
                            resposeItem.Adjustments.Add(new OrderAdjustment
                            {
                                AdjustedOn = oia.AdjustedOn,
                                AdjustmentId = oia.AdjustmentId,
                                AdjustmentReasonId = oia.AdjustmentReasonId,
                                AdjustmentReasonDescription = oia.AdjustmentReasonDescription,
                                AdjustmentType = oia.AdjustmentType,
                                CheckId = oia.CheckId,
                                OrderItemId = oia.OrderItemId,
                                ParentAdjustmentId = oia.ParentAdjustmentId,
                                AdjustmentAmount = oia.AdjustmentAmount,
                                AppliedAdjustmentAmount = oia.AppliedAdjustmentAmount,
                                ExtendedAppliedAdjustmentAmount = oia.ExtendedAppliedAdjustmentAmount,
                                Quantity = oia.Quantity,
                                GiftCardTransaction = oia.GiftCardTransaction,
                                IsPercentage = oia.IsPercentage,
                                IsTaxable = oia.IsTaxable,
                                LoyaltyTransactions = oia.LoyaltyTransactions,
                                ProgramId = oia.ProgramId,
                                RequestedAdjustmentAmount = oia.RequestedAdjustmentAmount,
                                TaxExempt = oia.TaxExempt,
                                UserId = oia.UserId,
                                CouponTransactions = oia.CouponTransactions,
                                ScannedCode = oia.ScannedCode
                            });
                        }

                        retVal.Add(resposeItem);
                    }
                }
            }

            // tax exempt adjustments carry the forgiven tax as their applied amount
            foreach (var oi in adjustedOrderItems.Where(o => o.OrderItemAdjustments.Any(a => a.TaxExempt)))
            {
                // Only the first tax-exempt adjustment on each item is updated. Its extended
                // amount equals the applied amount and is not multiplied by quantity. The combo
                // responses above were copied before this step, so they keep the earlier amounts.
                var chk = oi.OrderItemAdjustments.First(a => a.TaxExempt);
                chk.AppliedAdjustmentAmount = oi.TaxForgiven;
                chk.ExtendedAppliedAdjustmentAmount = chk.AppliedAdjustmentAmount;
            }

            // Plain items report Tax as the sum of their tax lines and omit adjustments whose
            // reason belongs to any configured combo. Their adjustment lists refer to the same
            // adjustment objects, so they show the tax-exempt amounts set just above.
            retVal.AddRange(adjustedOrderItemsList.Where(oi => !excludeProcessed.Contains(oi.OrderItemId)).Select(oi
                => new AddOrderItemAdjustmentResponse
                {
                    AdjustedPrice = oi.AdjustedPrice,
                    BasePrice = oi.BasePrice,
                    ExtendedPrice = oi.ExtendedPrice,
                    IsTaxable = oi.IsTaxable,
                    MenuItemId = oi.MenuItemId,
                    OrderItemId = oi.OrderItemId,
                    Price = oi.Price,
                    Tax = oi.Taxes.Sum(t => t.Tax),
                    OrderItemTaxes = oi.Taxes,
                    TaxablePrice = oi.TaxablePrice,
                    TaxExempt = oi.TaxExempt,
                    Adjustments = oi.OrderItemAdjustments.Where(oia => !comboAdjustmentIds.Contains(oia.AdjustmentReasonId)).ToList()
                }));

            // For refunds, processed child items that have no response yet are added with zeroed
            // prices and taxes. Their adjustments are still filtered by the combo reason ids.
            if (isRefund)
            {
                retVal.AddRange(adjustedOrderItemsList.Where(oi => (excludeProcessed.Contains(oi.OrderItemId) && !retVal.Select(i => i.OrderItemId).Contains(oi.OrderItemId)) && oi.IsChildItem).Select(oi
                    => new AddOrderItemAdjustmentResponse
                    {
                        AdjustedPrice = 0,
                        BasePrice = 0,
                        ExtendedPrice = 0,
                        IsTaxable = oi.IsTaxable,
                        MenuItemId = oi.MenuItemId,
                        OrderItemId = oi.OrderItemId,
                        Price = 0,
                        Tax = 0, // reset the combo tax to prevent double calc - MELVAVEL already recalculates the combo tax
                        OrderItemTaxes = new List<OrderItemTax>(),
                        TaxablePrice = 0,
                        TaxExempt = oi.TaxExempt,
                        Adjustments = oi.OrderItemAdjustments.Where(oia => !comboAdjustmentIds.Contains(oia.AdjustmentReasonId)).ToList()
                    }));
            }

            return retVal;
        }

        /// <summary>
        /// Gets the requested check order items.
        /// </summary>
        /// <param name="session">The session.</param>
        /// <param name="adjustments">The adjustments.</param>
        /// <returns>the <see cref="CheckOrderItem" />s that match the adjustments</returns>
        private IEnumerable<CheckOrderItem> GetRequestedCheckOrderItem(UserSession session, IEnumerable<OrderAdjustment> adjustments)
        {
            // Each check item is joined to the adjustments by OrderItemId, which pairs it with the
            // check that holds it. An item targeted by several adjustments produces one pair per
            // adjustment.
            return session.Checks.SelectMany(c => c.OrderItems, (c, oi) => new { c, oi }).Join(adjustments, a => a.oi.OrderItemId, a => a.OrderItemId, (c, a) => new CheckOrderItem { OrderItem = c.oi, Check = c.c }).Distinct();
        }

        /// <summary>
        /// Gets the requested check order item.
        /// </summary>
        /// <param name="session">The session.</param>
        /// <param name="orderItemId">The order item identifier.</param>
        /// <returns>one <see cref="CheckOrderItem" />, otherwise null</returns>
        private CheckOrderItem GetRequestedCheckOrderItem(UserSession session, Guid orderItemId)
        {
            // Returns the first check and item pair with this id, or null when no session check
            // holds the item.
            return session.Checks.SelectMany(c => c.OrderItems, (c, oi) => new { c, oi }).Where(a => a.oi.OrderItemId == orderItemId).Select(a => new CheckOrderItem { OrderItem = a.oi, Check = a.c }).FirstOrDefault();
        }

        /// <summary>
        /// Gets the requested order order items.
        /// </summary>
        /// <param name="session">The session.</param>
        /// <param name="adjustments">The adjustments.</param>
        /// <returns>list of OrderItem</returns>
        private List<OrderItem> GetRequestedOrderOrderItems(UserSession session, IEnumerable<OrderAdjustment> adjustments)
        {
            // Session order items are matched by id in the order the adjustments were given. A
            // null order or item list yields no matches.
            List<OrderItem> matches = new List<OrderItem>();

            foreach (var orderAdjustment in adjustments)
            {
                var match = session.Order?.OrderItems?.FirstOrDefault(o => o.OrderItemId == orderAdjustment.OrderItemId);

                if (match != null)
                {
                    matches.Add(match);
                    // The combo children of each matched item follow it in the list, so the
                    // handler sees the whole combo.
                    matches.AddRange(session.Order.OrderItems.GetChildrenOfComboItem(match));
                }
            }

            return matches;
        }

        /// <summary>
        /// The check order item class.
        /// </summary>
        private class CheckOrderItem
        {
            /// <summary>
            /// The order item.
            /// </summary>
            public OrderItem OrderItem;

            /// <summary>
            /// The check.
            /// </summary>
            public Check Check;
        }
    }
}
