/*
 * Defines order and check adjustments: reading one from a session, adding and removing item
 * adjustments, spreading a check adjustment over qualifying items, calculating the resulting
 * items, validating exclusivity and minimum-spend tags, and voiding redemptions. Adding and
 * removing take a UserSession and device id. Calculation and validation take a Check or item
 * lists.
 */
using Renrotec.Common;
using Renrotec.Common.Session;
using Renrotec.DAL;
using Renrotec.DAL.DTO;
using Renrotec.DAL.DTO.MenuItems;
using Renrotec.DAL.DTO.OrderItems;
using Renrotec.DAL.DTO.Payments;
using Renrotec.OrderManagement.Data;
using AdjustmentReason = Renrotec.DAL.DTO.AdjustmentReason;
using Combo = Renrotec.DAL.DTO.Combo;
using System;
using  Renrotec.PricingEngine;
using System.Collections.Generic;

namespace Renrotec.OrderManagement
{
    /// <summary>
    /// The file's aliases make AdjustmentReason and Combo mean the Renrotec.DAL.DTO types ahead of
    /// any same-named type from the namespaces imported by using directives.
    /// </summary>
    public interface IAdjustmentManager
    {
        OrderAdjustment GetOrderItemAdjustmentFromUserSession(UserSession session, Guid adjustmentId);
        /// <summary>
        /// The two overloads differ only by the leading UserSession, and both return order items.
        /// </summary>
        List<OrderItem> ApplyComboAdjustmentAsDiscounts(UserSession session, Check check, Guid deviceId, Combo combo, Guid? userId, OrderItem comboOrderItem, List<OrderItem> items, decimal upCharge);
        List<OrderItem> ApplyComboAdjustmentAsDiscounts(Check check, Guid deviceId, Combo combo, Guid? userId, OrderItem comboOrderItem, List<OrderItem> items, decimal upCharge);
        List<AddOrderItemAdjustmentResponse> AddOrderItemAdjustments(UserSession session, Guid deviceId, List<OrderAdjustment> adjustments);
        List<OrderItem> RemoveOrderItemAdjustment(UserSession session, Guid deviceId, Guid orderItemId, Guid adjustmentId);

        /// <summary>
        /// GetAdjustmentEligibleItemsOnly returns the same IEnumerable&lt;OrderItem&gt; type this
        /// method takes as eligibleOrderItems, so the filter can feed it directly.
        /// </summary>
        List<AddOrderItemAdjustmentResponse> AddCheckAdjustmentsBySplittingToQualifiedItems(UserSession session, Check check, IEnumerable<OrderItem> eligibleOrderItems, OrderAdjustment adjustment, Guid deviceId);
        IEnumerable<OrderItem> GetAdjustmentEligibleItemsOnly(IEnumerable<OrderItem> checkOrderItems, AdjustmentReason adjustmentReason);
        List<OrderItem> CalculateOrderItemAdjustment(Check check, OrderAdjustment adjustment);
        List<OrderItem> CalculateCheckAdjustments(Check check, IEnumerable<Guid> eligibleOrderItemIds, OrderAdjustment baseAdjustment);

        bool IsDiscountedItemsCombo(OrderItem orderItem);
        /// <summary>
        /// Callers going through this interface that omit byPassIsExclusiveCheck pass false.
        /// </summary>
        bool ValidateAdjustment(AdjustmentReason adjustmentReason, Check check, bool byPassIsExclusiveCheck = false);
        bool ValidateAdjustmentForIsExclusiveTag(AdjustmentReason adjustmentReason, Check check);
        bool ValidateAdjustmentForIsExclusiveTag(AdjustmentReason adjustmentReason, List<OrderItem> orderItems);
        bool ValidateAdjustmentForIsExclusiveTag(Check check, List<OrderItem> orderItems);
        bool ValidateAdjustmentForMinSpendTag(AdjustmentReason adjustmentReason, Check check);
        void VoidRedemptions(OrderAdjustment adjustment);
    }
}
