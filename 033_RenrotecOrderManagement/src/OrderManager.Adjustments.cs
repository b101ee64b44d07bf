/*
 * Records discounts and other adjustments against a session's order items and checks, and edits
 * their memo text afterwards. Each entry point resolves the user session, looks up the
 * adjustment's reason in the configured adjustment reasons, and validates that the reason's type
 * is one the method accepts. The item-level path numbers new adjustments after the highest
 * sequence number in the session, hands them to the adjustment manager and announces the result
 * through socket messages. The check-level paths pick the eligible items on a check and pass them
 * to the session/check overload of AddCheckAdjustment. The memo updaters change memo text on
 * adjustments already held in the session.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using FluentValidation.Results;
using Renrotec.Common;
using Renrotec.Common.Exceptions;
using Renrotec.Common.Session;
using Renrotec.Common.Utilities;
using Renrotec.DAL.Configuration;
using Renrotec.DAL.DTO;
using Renrotec.DAL.DTO.Configuration;
using Renrotec.DAL.DTO.Offers;
using Renrotec.DAL.DTO.OrderItems;
using Renrotec.DAL.DTO.Payments;
using Renrotec.DAL.DTO.Sessions;
using Renrotec.DAL.DTO.Teams;
using Renrotec.KitchenEngine.KitchenManagement;
using Renrotec.OfferManagement;
using Renrotec.OrderManagement.Data;
using Renrotec.PricingEngine;
using Renrotec.SessionManagement;
using log4net;
using CyvoFen.OrderEntry.CalculationEngine;
using CyvoFen.OrderEntry.ScannerManagement;
using Renrotec.AuditLogManagement;
using Renrotec.PaymentProcessor;
using Renrotec.PaymentManagement;

namespace Renrotec.OrderManagement
{
    public partial class OrderManager : IOrderManager
    {
        /// <summary>
        /// Returns the adjustment manager's responses for the adjustments whose order item lies on
        /// one of the session's checks or on the session order. Adjustments for child items or for
        /// unknown order item ids are not sent to the manager.
        /// </summary>
        public List<AddOrderItemAdjustmentResponse> AddOrderItemAdjustments(Guid sessionId, Guid deviceId, List<OrderAdjustment> orderAdjustments)
        {
             var adjustmentResponseList = new List<AddOrderItemAdjustmentResponse>();
            var dalAdjustmentReasons = new List<AdjustmentReason>();

            // Snapshot of the configured reasons, used only to copy each reason's MemoType onto
            // the incoming adjustments.
            dalAdjustmentReasons = _configuration.Definitions.AdjustmentReasons.Values.ToList(); 


            // Each iteration writes only to its own adjustment, so the parallel loop shares no
            // mutable state. Each adjustment's reason id is expected to match exactly one
            // configured reason.
            Parallel.ForEach(orderAdjustments, orderAdjustment =>
            {

                orderAdjustment.MemoType = dalAdjustmentReasons.SingleOrDefault(o => o.AdjustmentReasonId == orderAdjustment.AdjustmentReasonId).MemoType;

            });



            var session = GetUserSession(sessionId);

            // Pairs every order item on every check with the incoming adjustments by OrderItemId,
            // keeps pairs whose item is not a child item, and keeps only the adjustment.
            var orderAdjustmentsForCheck = session.Checks
                .SelectMany(c => c.OrderItems, (c, oi) => new { c, oi })
                .Join(orderAdjustments, a => (Guid?)a.oi.OrderItemId, a => a.OrderItemId, (c, a) => new { c, a })
                .Where(a => !a.c.oi.IsChildItem) //do not send children to server!!!
                .Select(a => a.a)
                .ToList();

            // Same matching for items on the session order itself, which are not attached to any
            // check.
            var orderAdjustmentsForOrder = session.Order.OrderItems
                .Join(orderAdjustments, oi => (Guid?)oi.OrderItemId, a => a.OrderItemId, (oi, a) => new { oi, a })
                .Where(a => !a.oi.IsChildItem)
                .Select(a => a.a)
                .ToList();

            // Every adjustment already on the session's items. It is read only to find the current
            // highest sequence number.
            var allOrderAdjustmentsForSession = session.GetAllOrderItems()
                .SelectMany(oi => oi.OrderItemAdjustments)
                .ToList();

            // Check adjustments come before order adjustments, and that order decides the sequence
            // numbers assigned below.
            var combinedOrderAdjs = new List<OrderAdjustment>();
            combinedOrderAdjs.AddRange(orderAdjustmentsForCheck);
            combinedOrderAdjs.AddRange(orderAdjustmentsForOrder);

            // Zero when the session has no adjustments yet, so the first new adjustment gets
            // number 1.
            var maxSequenceNumber = allOrderAdjustmentsForSession.Any() ? allOrderAdjustmentsForSession.Max(oia => oia.OrderAdjustmentSequenceNumber) : 0;

            foreach (var orderAdjustment in combinedOrderAdjs)
            {
                // Numbers continue from the session maximum: if the highest existing number is 4
                // and three adjustments are added, they get 5, 6 and 7.
                orderAdjustment.OrderAdjustmentSequenceNumber = maxSequenceNumber + 1;
                maxSequenceNumber++;
            }

            var adjustmentResponses = _adjustmentManager.AddOrderItemAdjustments(session, deviceId, combinedOrderAdjs.ToList()); 
            adjustmentResponseList.AddRange(adjustmentResponses); 
            
            // Guid.Empty is sent when no submitted adjustment matched a check item. Otherwise the
            // first check adjustment's CheckId is used, even if several checks are involved.
            var checkId = Guid.Empty;
            if (orderAdjustmentsForCheck.Any())
            {
                checkId = orderAdjustmentsForCheck.First().CheckId;
            }

            // The message receives the ids from the manager's responses but the full submitted
            // list, including adjustments that were filtered out above.
            SocketMessageHandler.SendOrderItemAdjustmentAddedMessages(sessionManager, session, deviceId, adjustmentResponses.Select(oi => oi.OrderItemId), orderAdjustments, checkId);
            
            return adjustmentResponseList;
        }


        /// <summary>
        /// Sets the memo on one item adjustment and returns true. Any failure is rethrown as a
        /// plain Exception that carries only the inner message.
        /// </summary>
        public bool UpdateOrderItemAdjustmentMemo(Guid deviceId, Guid userId, Guid sessionId, Guid checkId, Guid orderItemId, Guid adjustmentId, string memo)
        {
            // An empty adjustment id is rejected before the session is read.
            if (adjustmentId == default(Guid))
                throw new ArgumentException("Could not find adjustment. Adjustment update failed. AdjustmentId:" + adjustmentId);
            try
            {
                // Check for missing components
                var session = GetUserSession(sessionId);
                if (session == null)
                    throw new NullReferenceException("Could not find session. Adjustment update failed. SessionId:" + sessionId);
                // An empty checkId, or a check id not found on the session, sends the search to
                // the session order's items instead of a check's items.
                var check = checkId == default(Guid) ? null : session.Checks.SingleOrDefault(c => c.CheckId == checkId);
                OrderItem orderItem = null;
                if (check == null) orderItem = session.Order.OrderItems.SingleOrDefault(o => o.OrderItemId == orderItemId);
                else orderItem = check.OrderItems.SingleOrDefault(o => o.OrderItemId == orderItemId);
                if (orderItem == null)
                    throw new NullReferenceException("Could not find order item. Adjustment update failed. OrderItemId:" +
                                                     orderItemId);
                var adjustment =
                    orderItem.OrderItemAdjustments.SingleOrDefault(a => a.AdjustmentId == adjustmentId);
                if (adjustment == null)
                    throw new NullReferenceException("Could not find adjustment. Adjustment update failed. AdjustmentId:" +
                                                     adjustmentId);
                AdjustmentReason adjustmentReason = new AdjustmentReason();
                // The reason must still exist in configuration, because its type decides whether
                // memo edits are allowed.
                if (!_configuration.Definitions.AdjustmentReasons.TryGetValue(adjustment.AdjustmentReasonId, out adjustmentReason))
                { 
                    throw new NullReferenceException("AdjustmentReason not found in the cacheManager for adjustmentReasonId:" + adjustment.AdjustmentReasonId);
                }
                // Item, Order and Membership reasons accept memo edits. Any other type is refused.
                if (adjustmentReason.AdjustmentType != AdjustmentType.Item &&
                    adjustmentReason.AdjustmentType != AdjustmentType.Order &&
                    adjustmentReason.AdjustmentType != AdjustmentType.Membership)
                {
                    throw new NotSupportedException(adjustmentReason.AdjustmentType +
                                                    " is not supported by this method call.");
                }
                // The caller's checkId must equal the one stored on the adjustment. An adjustment
                // found on the session order therefore needs checkId to match its stored CheckId,
                // which is normally empty.
                if (checkId != adjustment.CheckId)
                    throw new Exception("Illegal method call, checkId param and adjustment.checkId do not match. checkId : " +
                                        checkId + " adjustment.checkId : " + adjustment.CheckId + ".");
                adjustment.Memo = memo;
                return true;
            }
            catch (Exception ex)
            {
                // Collapses every failure, including the argument and not-supported cases above,
                // into one generic exception type.
                throw new Exception("Error on adjustment update: " + ex.Message);
            }
        }


        // Adds an adjustment to a check by splitting it into order items
        public AddCheckAdjustmentResponse AddCheckAdjustment(Guid sessionId, Guid deviceId, Guid checkId, List<Guid> orderItemIds, OrderAdjustment adjustment)
        {
            if (adjustment == null)
                throw new ArgumentNullException("adjustment");
            if (orderItemIds == null)
                throw new ArgumentNullException("orderItemIds");

            var adjustmentResponses = new List<AddOrderItemAdjustmentResponse>();

            try
            {
                AdjustmentReason adjustmentReason;
                if (!_configuration.Definitions.AdjustmentReasons.TryGetValue(adjustment.AdjustmentReasonId, out adjustmentReason))
                {
                    throw new NullReferenceException("AdjustmentReason not found in the cacheManager for adjustmentReasonId:" + adjustment.AdjustmentReasonId);
                }
                // The adjustment's type is overwritten from its configured reason, so any type the
                // caller supplied is ignored.
                adjustment.AdjustmentType = adjustmentReason.AdjustmentType;
                // Unlike the memo updaters, Membership reasons are not accepted here.
                if (adjustmentReason.AdjustmentType != AdjustmentType.Item &&
                    adjustmentReason.AdjustmentType != AdjustmentType.Order)
                {
                    throw new NotSupportedException(adjustmentReason.AdjustmentType + " is not supported by this method call.");
                }
                var session = GetUserSession(sessionId);
                if (session == null)
                    throw new NullReferenceException("Could not find session. Adjustment Failed. SessionId:" + sessionId);
                // The check must belong to the resolved session, so a check id from another
                // session fails here.
                var check = session.Checks.FirstOrDefault(c => c.CheckId == checkId);
                if (check == null)
                    throw new NullReferenceException("Could not find check. Adjustment Failed. CheckId:" + checkId);

                if (checkId != adjustment.CheckId)
                    throw new Exception("Illegal method call, checkId param and adjustment.checkId do not match. checkId : " + checkId + " adjustment.checkId : " + adjustment.CheckId + ".");

                // Requested ids that are not on this check are dropped silently. Duplicate ids do
                // not duplicate items, because the filter walks the check's items rather than the
                // id list.
                var orderItems = check.GetOrderItemList().Where(o => orderItemIds.Contains(o.OrderItemId)).ToList();
                // The adjustment manager narrows the items to those the reason may apply to, and
                // only they are adjusted.
                var normalItems = _adjustmentManager.GetAdjustmentEligibleItemsOnly(orderItems, adjustmentReason);

                // The session/check overload does the actual per-item work and returns one
                // response per affected item.
                adjustmentResponses.AddRange(AddCheckAdjustment(session, check, deviceId, normalItems, adjustment));
                var adjustmentResponse = new AddCheckAdjustmentResponse() { CheckId = adjustment.CheckId, Adjustment = adjustment };
                adjustmentResponse.AddOrderItemAdjustmentResponses.AddRange(adjustmentResponses);
                return adjustmentResponse;
            }
            catch (Exception e)
            {
                // Logs and rethrows with the original exception and stack trace preserved, unlike
                // the memo updaters.
                Log.Error(e);
                throw;
            }
        }

        // Adds an adjustment to a check by splitting it into order items
        public AddCheckAdjustmentResponse2 AddCheckAdjustment2(Guid sessionId, Guid deviceId, Guid checkId, List<Guid> orderItemIds, OrderAdjustment adjustment)
        {
            if (adjustment == null)
                throw new ArgumentNullException("adjustment");
            if (orderItemIds == null)
                throw new ArgumentNullException("orderItemIds");

            var adjustmentResponses = new List<AddOrderItemAdjustmentResponse>();

            try
            {
                AdjustmentReason adjustmentReason;
                if (!_configuration.Definitions.AdjustmentReasons.TryGetValue(adjustment.AdjustmentReasonId, out adjustmentReason))
                {
                    throw new NullReferenceException("AdjustmentReason not found in the cacheManager for adjustmentReasonId:" + adjustment.AdjustmentReasonId);
                }
                adjustment.AdjustmentType = adjustmentReason.AdjustmentType;
                if (adjustmentReason.AdjustmentType != AdjustmentType.Item &&
                    adjustmentReason.AdjustmentType != AdjustmentType.Order)
                {
                    throw new NotSupportedException(adjustmentReason.AdjustmentType + " is not supported by this method call.");
                }
                var session = GetUserSession(sessionId);
                if (session == null)
                    throw new NullReferenceException("Could not find session. Adjustment Failed. SessionId:" + sessionId);
                var check = session.Checks.FirstOrDefault(c => c.CheckId == checkId);
                if (check == null)
                    throw new NullReferenceException("Could not find check. Adjustment Failed. CheckId:" + checkId);

                if (checkId != adjustment.CheckId)
                    throw new Exception("Illegal method call, checkId param and adjustment.checkId do not match. checkId : " + checkId + " adjustment.checkId : " + adjustment.CheckId + ".");

                // A fixed amount is capped at the check's extended amount for this adjustment: a
                // request for 30.00 on a check whose extended amount is 25.00 becomes 25.00.
                if (!adjustment.IsPercentage)
                {
                    var checkExtendedAmount = GetCheckExtendedAmount(adjustment, check.OrderItems);
                    if (adjustment.AdjustmentAmount > checkExtendedAmount)
                    {
                        adjustment.AdjustmentAmount =checkExtendedAmount;
                    }
                }
                else if(!adjustmentReason.AllowUserDefinableAmount)
                {
                    adjustment.AdjustmentAmount = adjustmentReason.DefaultAmount;
                }

                var orderItems = check.GetOrderItemList().Where(o => orderItemIds.Contains(o.OrderItemId)).ToList();
                var normalItems = _adjustmentManager.GetAdjustmentEligibleItemsOnly(orderItems, adjustmentReason);

                adjustmentResponses.AddRange(AddCheckAdjustment(session, check, deviceId, normalItems, adjustment));
                // The response lists all check adjustments after this one is added, so callers can
                // refresh their whole view of the check.
                var adjustmentResponse = new AddCheckAdjustmentResponse2() { CheckId = adjustment.CheckId };
                // CheckAdjustments may be null on a check with no adjustments, and the list is
                // then left empty.
                if (check.CheckAdjustments != null)
                {
                    adjustmentResponse.Adjustments.AddRange(check.CheckAdjustments);
                }
                adjustmentResponse.AddOrderItemAdjustmentResponses.AddRange(adjustmentResponses);
                return adjustmentResponse;
            }
            catch (Exception e)
            {
                Log.Error(e);
                throw;
            }
        }

        /// <summary>
        /// Sets the memo on a check-level adjustment and copies it to the item adjustments created
        /// from it. Errors are rethrown the same way as in UpdateOrderItemAdjustmentMemo.
        /// </summary>
        public bool UpdateCheckAdjustmentMemo(Guid deviceId, Guid userId, Guid sessionId, Guid checkId, Guid adjustmentId, string memo)
        {
            if (adjustmentId == default(Guid))
                throw new ArgumentException("Could not find adjustment. Adjustment update failed. AdjustmentId:" + adjustmentId);

            try
            {
                var session = GetUserSession(sessionId);
                if (session == null)
                    throw new NullReferenceException("Could not find session. Adjustment update failed. SessionId:" + sessionId);
                // Here the check must exist. There is no fallback to the session order as there is
                // for item adjustments.
                var check = session.Checks.SingleOrDefault(c => c.CheckId == checkId);
                if (check == null)
                    throw new NullReferenceException("Could not find check. Adjustment update failed. CheckId:" + checkId);

                var adjustment =
                    check.CheckAdjustments.SingleOrDefault(a => a.AdjustmentId == adjustmentId);
                if (adjustment == null)
                    throw new NullReferenceException("Could not find adjustment. Adjustment update failed. AdjustmentId:" +
                                                     adjustmentId);
                AdjustmentReason adjustmentReason;
                if (!_configuration.Definitions.AdjustmentReasons.TryGetValue(adjustment.AdjustmentReasonId, out adjustmentReason))
                {
                    throw new NullReferenceException("AdjustmentReason not found in the cacheManager for adjustmentReasonId:" + adjustment.AdjustmentReasonId);
                }
                // Same allowed types as the item memo update, Membership included.
                if (adjustmentReason.AdjustmentType != AdjustmentType.Item &&
                    adjustmentReason.AdjustmentType != AdjustmentType.Order &&
                    adjustmentReason.AdjustmentType != AdjustmentType.Membership)
                {
                    throw new NotSupportedException(adjustmentReason.AdjustmentType + " is not supported by this method call.");
                }
                if (checkId != adjustment.CheckId)
                    throw new Exception("Illegal method call, checkId param and adjustment.checkId do not match. checkId : " + checkId + " adjustment.checkId : " + adjustment.CheckId + ".");
                adjustment.Memo = memo;
                // Item adjustments point back to the check adjustment through ParentAdjustmentId.
                // Copying the memo keeps every item-level split showing the same text as its
                // parent.
                var itemsToUpdate = check.GetOrderItemList().ToList();
                foreach (var itemToUpdate in itemsToUpdate)
                {
                    var itemAdjsToUpdate = itemToUpdate.OrderItemAdjustments.Where(oia => oia.ParentAdjustmentId == adjustment.AdjustmentId);
                    foreach (var itemAdjToUpdate in itemAdjsToUpdate)
                    {
                        itemAdjToUpdate.Memo = adjustment.Memo;
                    }
                }
                return true;
            }
            catch (Exception ex)
            {
                throw new Exception("Error on adjustment update: " + ex.Message);
            }
        }
    }
}
