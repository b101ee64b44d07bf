/*
 * Handles refunds, check-level adjustments, combo validation and loyalty-program redemptions for
 * the order manager, all working on checks and order items held in a UserSession and changed in
 * place. Each public method first gets the session, then hands the work to the adjustment, combo,
 * tax or session managers. It then sends socket messages so other devices see the change. Check
 * adjustments are split across the check's items and followed by a tax recalculation and
 * auto-gratuity. Refunds copy the original items with their amounts negated before the session
 * manager adds them to the target check.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;
using Renrotec.CacheManagement;
using Renrotec.Common;
using Renrotec.Common.Events;
using Renrotec.Common.Exceptions;
using Renrotec.Common.Exceptions.Resources;
using Renrotec.Common.Session;
using Renrotec.Common.Utilities;
using Renrotec.Common.Utils;
using Renrotec.Common.WCF;
using Renrotec.DAL;
using Renrotec.DAL.Configuration;
using Renrotec.DAL.DTO;
using Renrotec.DAL.DTO.Configuration;
using Renrotec.DAL.DTO.Customer;
using Renrotec.DAL.DTO.OrderItems;
using Renrotec.DAL.DTO.Payments;
using Renrotec.Integration;
using Renrotec.KitchenEngine.KitchenManagement;
using Renrotec.MemberManagement;
using Renrotec.OfferManagement;
using Renrotec.OnlineOrderManagement;
using Renrotec.OrderManagement.Data;
using Renrotec.PaymentManagement;
using Renrotec.PaymentProcessor;
using Renrotec.PricingEngine;
using Renrotec.PrintEngine.PrintManagement;
using Renrotec.ScheduleManagement;
using Renrotec.SDSEngine.SDSManagement;
using Renrotec.SessionManagement;
using Renrotec.TaxEngine.Management;
using Renrotec.TeamManagement;
using Renrotec.TransactionManagement;
using Unity;
using Newtonsoft.Json;
using Newtonsoft.Json.Schema;
using NodaTime;
using CyvoFen.Core.Localization;
using CyvoFen.OrderEntry.CalculationEngine;
using CyvoFen.Reporting.Domain.ReportBuilder;
using CyvoFen.Toolbox;
using CyvoFen.Framework.Core;
using RestSharp;
using static System.String;
using AdjustmentReason = Renrotec.DAL.DTO.AdjustmentReason;
using Program = Renrotec.DAL.DTO.Configuration.Program;

namespace Renrotec.OrderManagement
{
    public partial class OrderManager : IOrderManager
    {
        /// <summary>
        /// Returns the check's net amount for a fixed-amount adjustment and zero for a percentage
        /// one. Each top-level item adds its extended price minus its own fixed, non-tax-exempt
        /// item adjustments. For example, price 4.00 with quantity 3 and a 2.00 fixed adjustment
        /// adds 10.00.
        /// </summary>
        private decimal GetCheckExtendedAmount(OrderAdjustment adjustment, List<OrderItem> checkOrderItems)
        {
            var checkExtendedAmount = new decimal();
            if (!adjustment.IsPercentage)
            {
                // Child items are left out at this level. They enter the total only through a
                // discounted-items combo below.
                var checkableOrderItems = checkOrderItems.Where(oi => !oi.IsChildItem).ToList();
                foreach (var containerItemSize in checkableOrderItems)
                {
                    decimal adjustmentAmount = 0;
                    if (containerItemSize.MenuItemType == Renrotec.DAL.DTO.MenuItemType.Combo)
                    {
                        // A discounted-items combo is valued from its children's base prices, not
                        // from the combo price, and its deduction comes from the children's
                        // adjustments. For example, children with base prices 5.00 and 3.00 and a
                        // 1.00 fixed child adjustment add 7.00. Quantity is not applied in this
                        // branch.
                        if (_adjustmentManager.IsDiscountedItemsCombo(containerItemSize))
                        {
			                var comboChildItems = checkOrderItems.GetChildrenOfComboItem(containerItemSize);
			                var comboBasePriceTotal = comboChildItems.Sum(ci=>ci.BasePrice);
				                foreach (var childItem in comboChildItems)
			                {
				                adjustmentAmount +=
					                childItem.OrderItemAdjustments.Where(oi => !oi.IsPercentage && !oi.TaxExempt)
						                .Sum(oi => oi.AdjustmentAmount).GetValueOrDefault();
			                }
			                checkExtendedAmount += comboBasePriceTotal - adjustmentAmount;
		                }
                        else
                        {
			                // Other combos use the combo's own price times quantity, less the
			                // fixed adjustments on the combo line itself.
			                adjustmentAmount =
				                containerItemSize.OrderItemAdjustments.Where(oi => !oi.IsPercentage && !oi.TaxExempt)
					                .Sum(oi => oi.AdjustmentAmount).GetValueOrDefault();
			                checkExtendedAmount += (containerItemSize.Price * containerItemSize.Quantity) - adjustmentAmount;
		                }
	                }
                    else
                    {
                        //Base amount of the item
		                adjustmentAmount =
			                containerItemSize.OrderItemAdjustments.Where(oi => !oi.IsPercentage && !oi.TaxExempt)
				                .Sum(oi => oi.AdjustmentAmount).GetValueOrDefault();
		                decimal extendedPrice = (containerItemSize.Price * containerItemSize.Quantity);
		                checkExtendedAmount += extendedPrice - adjustmentAmount;
	                }
                }
            }
            return checkExtendedAmount;
        }

        /// <summary>
        /// Removes a single item adjustment through the adjustment manager and returns the item
        /// adjustments it reports back.
        /// </summary>
        public List<OrderItem> RemoveOrderItemAdjustment(Guid sessionId, Guid deviceId, Guid orderItemId,
                    Guid adjustmentId, Guid checkId)
        {

            UserSession session = GetUserSession(sessionId);
            // The clone is taken before the removal, so the message handler gets the session both
            // as it was before and as it is after the adjustment is removed.
            var clonedSession = (UserSession)session.Clone();
            var orderItemAdjustments = _adjustmentManager.RemoveOrderItemAdjustment(session, deviceId, orderItemId, adjustmentId);
            SocketMessageHandler.SendOrderItemAdjustmentsRemovedMessages(sessionManager, clonedSession, session, deviceId, orderItemId, adjustmentId, orderItemAdjustments, checkId);
            return orderItemAdjustments;
        }

        /// <summary>
        /// Public entry point that looks up the check in the session and throws an invalid-check
        /// fault if it is not found. Every order item of the check is passed on as eligible for the
        /// adjustment.
        /// </summary>
        public List<AddOrderItemAdjustmentResponse> AddCheckAdjustment(UserSession session, Guid checkId, Guid deviceId, OrderAdjustment adjustment)
        {
            var check = session.GetCheckById(checkId);
            if (check == null)
            {
                throw RenrotecExceptionWrapper.Throw(new RenrotecInvalidCheckException(CommonResource.check_invalid_check));
            }

            return AddCheckAdjustment(
                session,
                check: check,
                deviceId: deviceId,
                eligibleOrderItems: check.GetOrderItemList(),
                adjustment: adjustment);
        }

        /// <summary>
        /// Each entry in items names, through ParentOrderItemId, the original order item being
        /// refunded, and supplies the refund line's own id and owner. Entries whose original is not
        /// found are skipped without error.
        /// </summary>
        public List<OrderItem> ProcessOrderItemRefunds(Guid sessionId, Guid deviceId, Guid checkId, List<OrderItem> items)
        {
            var session = GetUserSession(sessionId);
            var updatedItems = new List<OrderItem>();
            var updatedComboIdByItemId = new Dictionary<Guid, Guid>();
            var updatedAdjustmentIdByAdjustmentId = new Dictionary<Guid, Guid>();

            // Order matters here. A child can be re-parented to its combo's refund copy only if
            // the combo was handled earlier in this loop, and the descending MenuItemType order
            // decides that.
            foreach (var item in items.OrderByDescending(i => Convert.ToInt32(i.MenuItemType)))
            {
                // The original item may be on a reference check as well as on one of the session's
                // current checks.
                var orderItem = session.ReferenceChecks.Union(session.Checks)
                    .SelectMany(c => c.OrderItems, (c, oi) => new {checks = c, oi})
                    .Where(a => a.oi.OrderItemId == item.ParentOrderItemId)
                    .Select(a => a.oi)
                    .FirstOrDefault();

                if (orderItem != null)
                {
                    // The copy takes the refund line's id and owner, and all its amounts are
                    // reversed below.
                    var updatedOrderItem = orderItem.Copy();
                    updatedOrderItem.OrderItemId = item.OrderItemId;
                    updatedOrderItem.OwnerId = item.OwnerId;
                    updatedOrderItem.TransactionType = OrderTransactionType.Refund;

                    if (orderItem.MenuItemType == Renrotec.DAL.DTO.MenuItemType.Combo)
                    {
                        // Maps the original combo id to its refund copy's id for the children that
                        // follow. Dictionary.Add throws if the same combo is refunded twice in one
                        // call.
                        updatedComboIdByItemId.Add(orderItem.OrderItemId, updatedOrderItem.OrderItemId);
                        foreach (var adjustment in updatedOrderItem.OrderItemAdjustments)
                        {
                            // Each combo adjustment id is replaced once and the mapping is
                            // recorded. Children's adjustments that point at the combo's
                            // adjustment can then be redirected below.
                            if (!updatedAdjustmentIdByAdjustmentId.ContainsKey(adjustment.AdjustmentId))
                            {
                                var updatedAdjustmentId = Guid.NewGuid();
                                updatedAdjustmentIdByAdjustmentId.Add(adjustment.AdjustmentId, updatedAdjustmentId);
                                adjustment.AdjustmentId = updatedAdjustmentId;
                            }
                        }
                    }
                    else
                    {
                        // Adjustments on non-combo items get fresh ids that are not recorded,
                        // because no child adjustment refers to them.
                        foreach (var adjustment in updatedOrderItem.OrderItemAdjustments)
                        {
                            adjustment.AdjustmentId = Guid.NewGuid();
                        }
                    }

                    // A child whose combo is also refunded in this call is attached to the combo's
                    // refund copy. Any other refund line is linked to the original item it
                    // refunds.
                    if (orderItem.IsChildItem && updatedOrderItem.ParentOrderItemId != null && updatedComboIdByItemId.ContainsKey(updatedOrderItem.ParentOrderItemId.Value))
                    {
                        updatedOrderItem.ParentOrderItemId = updatedComboIdByItemId[updatedOrderItem.ParentOrderItemId.Value];
                    }
                    else
                    {
                        updatedOrderItem.ParentOrderItemId = item.ParentOrderItemId;
                    }

                    // All price fields are negated, so a 4.50 item becomes -4.50 and lowers the
                    // check totals.
                    updatedOrderItem.AdjustedPrice = -updatedOrderItem.AdjustedPrice;
                    updatedOrderItem.BasePrice = -updatedOrderItem.BasePrice;
                    updatedOrderItem.ExtendedPrice = -updatedOrderItem.ExtendedPrice;
                    updatedOrderItem.ExtendedAdjustedPrice = -updatedOrderItem.ExtendedAdjustedPrice;
                    updatedOrderItem.Price = -updatedOrderItem.Price;
                    updatedOrderItem.TaxablePrice = -updatedOrderItem.TaxablePrice;

                    foreach (var component in updatedOrderItem.Components)
                    {
                        component.Price = -component.Price;

                        foreach (var serving in component.MenuItemComponentServingOptions)
                        {
                            serving.Price = -serving.Price;
                        }
                    }

                    foreach (var serving in updatedOrderItem.ServingOptions)
                    {
                        serving.Price = -serving.Price;
                    }

                    foreach (var adjustment in updatedOrderItem.OrderItemAdjustments)
                    {
                        // Percentage adjustments keep their AdjustmentAmount because it is a rate
                        // rather than money. Their applied amounts are money and are negated like
                        // the prices.
                        if (!adjustment.IsPercentage)
                        {
                            adjustment.AdjustmentAmount = -adjustment.AdjustmentAmount;
                        }

                        adjustment.AppliedAdjustmentAmount = -adjustment.AppliedAdjustmentAmount;
                        adjustment.ExtendedAppliedAdjustmentAmount = -adjustment.ExtendedAppliedAdjustmentAmount;
                        // Only child adjustments whose parent adjustment was remapped in this call
                        // are redirected to the new parent id.
                        if (updatedOrderItem.IsChildItem && adjustment.ParentAdjustmentId != null && updatedAdjustmentIdByAdjustmentId.ContainsKey(adjustment.ParentAdjustmentId.Value))
                        {
                            adjustment.ParentAdjustmentId = updatedAdjustmentIdByAdjustmentId[adjustment.ParentAdjustmentId.Value];
                        }
                    }

                    updatedItems.Add(updatedOrderItem);
                }
            }

            // The session manager adds the refund lines and returns the check's items. The
            // subtotal is then recomputed before those items are saved back and broadcast.
            var orderItems = sessionManager.AddRefundItemsToCheck(sessionId, deviceId, checkId, updatedItems).ToList();

            session.GetCheckById(checkId).UpdateSubtotal();

            sessionManager.UpdateCheckOrderItems(session.SessionId, deviceId, checkId, orderItems);
            SocketMessageHandler.SendCheckOrderItemChangedMessages(sessionManager,
                new
                    OrderItemEventDetail
                    <CheckChangedEventType>
                    (
                    session: session,
                    deviceId: deviceId,
                    eventType: CheckChangedEventType.ItemDataChanged,
                    orderItems: orderItems,
                    checkId: checkId
                    ));

            var returnDeepClone = new List<OrderItem>();

            // The caller gets clones, not the session's own objects. Tax is set to zero only on
            // the returned copies of child items, so the session copies keep their tax.
            foreach (var item in orderItems)
            {
                var cloned = (OrderItem) item.Clone();
                if (cloned.IsChildItem)
                {
                    cloned.Tax = 0;
                }

                returnDeepClone.Add(cloned);
            }

            return returnDeepClone;
        }

        #region Private methods

        /// <summary>
        /// Creates a check-level adjustment together with a sub-entry that is split across the
        /// eligible items. It then recalculates tax, notifies devices and reapplies auto-gratuity.
        /// </summary>
        private List<AddOrderItemAdjustmentResponse> AddCheckAdjustment(
            UserSession session,
            Renrotec.DAL.DTO.Payments.Check check,
            Guid deviceId,
            IEnumerable<OrderItem> eligibleOrderItems,
            OrderAdjustment adjustment)
        {
            var orderItemAdjustments = new List<AddOrderItemAdjustmentResponse>();
            // Sequence numbers continue from the highest one on any item adjustment in the
            // session, with zero when there are none. If the highest is 7, the check adjustment
            // gets 8 and its sub-entry gets 9.
            var existingAdjustments =
                session.GetAllOrderItems()
                    .SelectMany(oi => oi.OrderItemAdjustments)
                    .ToList();
            var newAdjustmentSequenceNumber = existingAdjustments.Any() ? existingAdjustments.Max(oia => oia.OrderAdjustmentSequenceNumber) : 0;

            AdjustmentReason adjustmentReason;
            if (_configuration.Definitions.AdjustmentReasons.TryGetValue(adjustment.AdjustmentReasonId, out adjustmentReason))
            {
                adjustment.AdjustmentReasonDescription = adjustmentReason.Description;
            }
            else
            {
                // TryGetValue leaves adjustmentReason null when the reason is not found. The
                // adjustment then keeps the AdjustmentType it already carries.
                adjustment.AdjustmentReasonDescription = adjustmentReason?.Description ?? "UNKNOWN";
            }
            // The check-level record is not tied to an item. Only its sub-entry reaches the items.
            adjustment.OrderItemId = null;
            adjustment.AdjustmentType = adjustmentReason?.AdjustmentType ?? adjustment.AdjustmentType;
            adjustment.OrderAdjustmentSequenceNumber = newAdjustmentSequenceNumber + 1;

            // The sub-entry is the copy that is spread over the qualified items, and it points
            // back to the check-level adjustment through ParentAdjustmentId. A null memo becomes
            // an empty string.
            var subAdjustmentEntry = (OrderAdjustment)adjustment.Clone();
            subAdjustmentEntry.AdjustmentId = Guid.NewGuid();
            subAdjustmentEntry.ParentAdjustmentId = adjustment.AdjustmentId;
            subAdjustmentEntry.Memo = adjustment.Memo == null ? "" : adjustment.Memo;
            subAdjustmentEntry.AdjustmentType = adjustmentReason?.AdjustmentType ?? subAdjustmentEntry.AdjustmentType;
            subAdjustmentEntry.OrderAdjustmentSequenceNumber = newAdjustmentSequenceNumber + 2;

            var result = _adjustmentManager.AddCheckAdjustmentsBySplittingToQualifiedItems(session, check, eligibleOrderItems, subAdjustmentEntry, deviceId);
            orderItemAdjustments.AddRange(result);

            if (check.CheckAdjustments == null)
                check.CheckAdjustments = new List<OrderAdjustment>();
            // Only the parent adjustment is stored on the check. The split results live on the
            // items.
            check.CheckAdjustments.Add(adjustment);

            // Tax is recalculated only after both the item splits and the check-level list have
            // been updated, so it sees the full discount.
            _taxEngine.RecalculateTaxAmount(check,
                                            deviceId,
                                            ApplicationSettings.SiteServerId,
                                            session.SessionId,
                                            true);

            SocketMessageHandler.SendOrderItemAdjustmentAddedMessages(
                sessionManager,
                session,
                deviceId,
                orderItemAdjustments.Select(oi => oi.OrderItemId),
                new List<OrderAdjustment> { adjustment },
                check.CheckId);
            AddAutoGratuityToChecks(session, deviceId, new List<Guid> { check.CheckId });
            return orderItemAdjustments;
        }

        /// <summary>
        /// Returns true when every combo on the check passes validation and otherwise throws.
        /// doNotValidate skips only the qualifier price enforcement, while the minimum dollar
        /// amount check always runs.
        /// </summary>
        public bool ValidateAllAdjustments(Guid sessionId, Guid deviceId, Guid checkId, bool doNotValidate)
        {
            if (checkId.IsEmpty())
            {
                throw new FaultException<RenrotecInvalidCheckException>(new RenrotecInvalidCheckException(String.Format(CommonResource.check_invalid_check, deviceId)), CommonResource.faultreason_InvalidCheck);
            }
            var session = GetUserSession(sessionId);

            var check = session.GetCheckById(checkId);
            if (check == null)
            {
                throw new FaultException<RenrotecInvalidCheckException>(
                    new RenrotecInvalidCheckException(
                        String.Format(CommonResource.check_not_found, checkId)), CommonResource.faultreason_InvalidCheck);
            }

            check.OrderItems?.ForEach(o =>
            {
                if (o.MenuItemType == Renrotec.DAL.DTO.MenuItemType.Combo)
                {
                    var combo = _cacheManager.Combos.FirstOrDefault(c => c.MenuItem.MenuItemId == o.MenuItemId);
                    // Every combo item on the check must have a cached combo definition, or
                    // validation stops with an exception.
                    if (combo == null) throw new NullReferenceException($"Combo definition not found in the cacheManager for menu item: {o.MenuItemId}");

                    // A missing enforcement level is treated as 0, and 0 means no qualifier price
                    // enforcement.
                    var qPriceEnforcementLevel = combo.QualifierPriceEnforcement ?? 0;
                    // The combo's children are the items whose ParentOrderItemId equals this
                    // combo's id.
                    var comboChildren = check.OrderItems.Where(oi => oi.ParentOrderItemId != null && (!oi.ParentOrderItemId.HasValue || oi.ParentOrderItemId.Value == o.OrderItemId)).ToList();

                    if (qPriceEnforcementLevel != 0 && !doNotValidate)
                    {
                        _comboManager.ValidateForQualifierPriceEnforcement(combo, comboChildren, check);
                    }

                    _comboManager.ValidateForQualifierLevelMinDollarAmount(combo, comboChildren, check);
                }
            });
            return true;
        }

        /// <summary>
        /// Drops zero-value items first. When the adjustment names a known program, the remaining
        /// items are narrowed to those matching that program's qualifiers. Otherwise all non-zero
        /// items stay eligible.
        /// </summary>
        private IEnumerable<OrderItem> GetProgramEligibleOrderItems(IEnumerable<OrderItem> checkOrderItems, OrderAdjustment adjustment)
        {
            var nonZeroCheckOrderItems = checkOrderItems.Where(oi => !oi.IsZeroValue).ToList();
            var eligibleItems = nonZeroCheckOrderItems;
            if (adjustment.ProgramId != Guid.Empty)
            {
                Program program;
                if (_configuration.Definitions.Programs.TryGetValue(adjustment.ProgramId, out program))
                {
                    eligibleItems = _qualifierEngine.GetQualifyingOrderItems(program.ProgramQualifiers
                                                                                    .Select(pq => pq.Qualifier)
                                                                                    .ToList(),
                                                                             nonZeroCheckOrderItems);
                }
            }
            return eligibleItems;
        }

        /// <summary>
        /// Redeems a program benefit for a single order item. It records the redemption, then
        /// applies the adjustment, and notifies devices.
        /// </summary>
        private RedeemProgramAdjustmentResponse RedeemOrderItemProgramAdjustment(
            UserSession session,
            Guid userId,
            Guid deviceId,
            OrderAdjustment adjustment,
            string cardNumber,
            Guid customerId)
        {
            // The program is the first one whose adjustment reason matches the adjustment's
            // reason, and an invalid-adjustment fault is thrown when there is none.
            var program = _configuration.Definitions.Programs.Values.FirstOrDefault(p => p.AdjustmentReasonId == adjustment.AdjustmentReasonId);

            if (program == null)
            {
                throw RenrotecExceptionWrapper.Throw(new RenrotecInvalidAdjustmentException("Not a valid adjustment"));
            }

            // Finds the check that holds the adjustment's order item by searching each check's
            // full item list. Single then requires exactly one matching item in that check's
            // OrderItems.
            var check = session.Checks.Select(checks => new
            {
                checks,
                OrderItems = checks.GetOrderItemList()
            })
                .SelectMany(v => v.OrderItems, (v, oi) => new { v.checks, oi })
                .Where(a => a.oi.OrderItemId == adjustment.OrderItemId.Value)
                .Select(a => a.checks)
                .FirstOrDefault();
            var orderItem = check.OrderItems.Single(oi => oi.OrderItemId == adjustment.OrderItemId.Value);

            var ammount = CalculateOrderItemProgramRedemptionAmount(program.ValueType, adjustment, orderItem, check);

            List<ProgramEnrollment> programEnrollmentsResponse;
            // A card number takes precedence over the customer id when both are supplied.
            if (cardNumber != null)
            {
                programEnrollmentsResponse = RedeemProgramAdjustment(Guid.NewGuid(), deviceId, check.CheckNumber.Value, userId, program.ProgramId, program.ValueType, cardNumber, session, adjustment, ammount, check.SubTotal);
            }
            else
            {
                programEnrollmentsResponse = RedeemProgramAdjustment(Guid.NewGuid(), deviceId, check.CheckNumber.Value, userId, program.ProgramId, program.ValueType, customerId, session, adjustment, ammount, check.SubTotal);
            }
            var response = new RedeemProgramAdjustmentResponse();
            List<AddOrderItemAdjustmentResponse> addOrderItemAdjustmentResponses;

            // If applying the adjustment raises an invalid-adjustment fault, the redemption just
            // recorded is voided before the fault is rethrown, so no redemption is left without
            // its adjustment. Other exceptions are not caught here.
            try
            {
                addOrderItemAdjustmentResponses = _adjustmentManager.AddOrderItemAdjustments(
                    session,
                    deviceId,
                    new List<OrderAdjustment> { adjustment });
            }
            catch (FaultException<RenrotecInvalidAdjustmentException>)
            {
                _adjustmentManager.VoidRedemptions(adjustment);
                throw;
            }

            response.AddOrderItemAdjustmentResponses.AddRange(addOrderItemAdjustmentResponses);
            response.ProgramEnrollments = programEnrollmentsResponse;
            SocketMessageHandler.SendOrderItemAdjustmentAddedMessages(
                sessionManager,
                session,
                deviceId,
                addOrderItemAdjustmentResponses.Select(oi => oi.OrderItemId),
                new List<OrderAdjustment> { adjustment },
                checkId: check.CheckId);
            return response;
        }

        #endregion

    }
}
