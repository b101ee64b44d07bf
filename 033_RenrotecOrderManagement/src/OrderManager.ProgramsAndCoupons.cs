/*
 * Redeems loyalty programs and coupons against checks and order items in a user session, and adds
 * loyalty rewards through the loyalty service. Each redemption flow finds the program whose
 * adjustment reason matches the adjustment and locates the target check in the session. It then
 * works out the redemption amount from the program's value type and reports the redemption or
 * coupon usage to the loyalty service before any adjustment is added to the order. If adding the
 * adjustment raises an invalid-adjustment fault, the redemptions recorded on the adjustment are
 * voided and the fault is rethrown. The coupon flows then publish an order-changed or
 * check-changed message for the adjusted items.
 */
using AutoMapper;
using Renrotec.CacheManagement;
using Renrotec.Common;
using Renrotec.Common.Events;
using Renrotec.Common.Exceptions;
using Renrotec.Common.Session;
using Renrotec.Common.Utilities;
using Renrotec.Common.WCF;
using Renrotec.ConfigurationManagement;
using Renrotec.DAL;
using Renrotec.DAL.Configuration;
using Renrotec.DAL.DTO;
using Renrotec.DAL.DTO.Configuration.Programs;
using Renrotec.DAL.DTO.Customer;
using Renrotec.DAL.DTO.DataCards.Loyalty;
using Renrotec.DAL.DTO.OrderItems;
using Renrotec.DAL.DTO.Payments;
using Renrotec.DataService.Agent;
using Renrotec.FileUpdateQueue;
using Renrotec.KitchenEngine.KitchenManagement;
using Renrotec.MemberManagement;
using Renrotec.OfferManagement;
using Renrotec.OnlineOrderManagement;
using Renrotec.OrderManagement.Data;
using Renrotec.PaymentManagement;
using Renrotec.PaymentProcessor;
using Renrotec.PrintEngine.HTMLReport;
using Renrotec.PrintEngine.PrintManagement;
using Renrotec.SDSEngine.SDSManagement;
using Renrotec.SessionManagement;
using Renrotec.TaxEngine.Management;
using Renrotec.TransactionManagement;
using Renrotec.VaultManagement;
using log4net;
using Unity;
using NodaTime;
using CyvoFen.Core.DTO;
using CyvoFen.Reporting.Domain.ReportBuilder;
using CyvoFen.Toolbox;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Data;
using System.Linq;
using System.ServiceModel;
using CyvoFen.Core.Localization;
using System.Security.Cryptography;

namespace Renrotec.OrderManagement
{
    public partial class OrderManager : IOrderManager
    {
        /// <summary>
        /// Redeems a program against every eligible item on the check named by adjustment.CheckId.
        /// The program comes from the cache manager, while the coupon flows read it from
        /// configuration definitions. If cardNumber is non-null the card-number overload of
        /// RedeemProgramAdjustment is used, otherwise the customerId overload. The returned
        /// enrollments come from the loyalty redemption, which runs before the adjustment is
        /// applied.
        /// </summary>
        private RedeemProgramAdjustmentResponse RedeemCheckProgramAdjustment(UserSession session, Guid userId, Guid deviceId, OrderAdjustment adjustment, Guid customerId, string cardNumber)
        {

            // The first program with this adjustment reason wins if several share it.
            var program = _cacheManager.Programs.FirstOrDefault(p => p.AdjustmentReasonId == adjustment.AdjustmentReasonId);
            if (program == null)
                throw RenrotecExceptionWrapper.Throw(new RenrotecInvalidAdjustmentException("Not a valid program adjustment"));

            // A missing check is logged with its id and the session id, then surfaces as a
            // NullReferenceException rather than a fault.
            var check = session.Checks.FirstOrDefault(c => c.CheckId == adjustment.CheckId);
            if (check == null)
            {
                Log.ErrorFormat(
                    "Could not find check : {0} in session : {1}, verify the checkId property of the adjustment object you are passing.",
                    adjustment.CheckId, session.SessionId);
                throw new NullReferenceException("Could not find check. Redemption failed. Check the logs for more details.");
            }

            var eligibleOrderItems = GetProgramEligibleOrderItems(check.GetOrderItemList(), adjustment);

            // The amount must be known before the loyalty call, because it is sent as the value to
            // redeem.
            var redemptionAmount = CalculateCheckProgramRedemptionAmount(program.ValueType, adjustment, eligibleOrderItems, check);

            // Each redemption gets a fresh transaction id, and check.SubTotal is passed as the
            // gross sale. CheckNumber.Value throws InvalidOperationException if the check has no
            // number yet.
            var programEnrollments = (cardNumber != null)
                ? RedeemProgramAdjustment(Guid.NewGuid(), deviceId, check.CheckNumber.Value, userId, program.ProgramId, program.ValueType, cardNumber, session, adjustment, redemptionAmount, check.SubTotal)
                : RedeemProgramAdjustment(Guid.NewGuid(), deviceId, check.CheckNumber.Value, userId, program.ProgramId, program.ValueType, customerId, session, adjustment, redemptionAmount, check.SubTotal);

            var orderAdjustmentResponse = new RedeemProgramAdjustmentResponse();
            List<AddOrderItemAdjustmentResponse> addOrderItemAdjustmentResponse;
            // Only an invalid-adjustment fault triggers VoidRedemptions, which releases what the
            // loyalty call above already redeemed before the fault is rethrown.
            try
            {
                addOrderItemAdjustmentResponse = AddCheckAdjustment(session, check, deviceId, eligibleOrderItems, adjustment);
            }
            catch (FaultException<RenrotecInvalidAdjustmentException>)
            {
                _adjustmentManager.VoidRedemptions(adjustment);
                throw;
            }
            orderAdjustmentResponse.AddOrderItemAdjustmentResponses.AddRange(addOrderItemAdjustmentResponse);
            orderAdjustmentResponse.ProgramEnrollments = programEnrollments;

            return orderAdjustmentResponse;
        }

        /// <summary>
        /// Same flow as the overload above, but limited to the order items whose ids are passed.
        /// The call fails before any loyalty redemption if any requested item is not eligible.
        /// </summary>
        private RedeemProgramAdjustmentResponse RedeemCheckProgramAdjustment(UserSession session, Guid userId, Guid deviceId, OrderAdjustment adjustment, List<Guid?> orderItemIdsToBeAdjusted, Guid customerId, string cardNumber)
        {
            var program = _cacheManager.Programs.FirstOrDefault(p => p.AdjustmentReasonId == adjustment.AdjustmentReasonId);
            if (program == null)
                throw RenrotecExceptionWrapper.Throw(new RenrotecInvalidAdjustmentException("Not a valid program adjustment"));

            var check = session.Checks.FirstOrDefault(c => c.CheckId == adjustment.CheckId);
            if (check == null)
            {
                Log.ErrorFormat(
                    "Could not find check : {0} in session : {1}, verify the checkId property of the adjustment object you are passing.",
                    adjustment.CheckId, session.SessionId);
                throw new NullReferenceException("Could not find check. Redemption failed. Check the logs for more details.");
            }

            // The ids are nullable Guids, so each OrderItemId is cast to Guid? for Contains. With
            // ?., a null item list yields null here instead of throwing.
            var items = check.GetOrderItemList()?.Where(oi => orderItemIdsToBeAdjusted.Contains((Guid?)oi.OrderItemId));

            var eligibleOrderItems = GetProgramEligibleOrderItems(items, adjustment);
            // Compares the number of requested ids with the number of eligible items found. For
            // example, ids [A, B, C] where only A and B are eligible gives 3 != 2 and throws. A
            // duplicated id such as [A, A] also throws, since item A matches only once.
            if (orderItemIdsToBeAdjusted.Count != eligibleOrderItems.Count())
            {
                throw new ArgumentException("Eligible order items entered do not match the order items required for this program.");
            }

            var redemptionAmount = CalculateCheckProgramRedemptionAmount(program.ValueType, adjustment, eligibleOrderItems, check);

            var programEnrollments = (cardNumber != null)
                ? RedeemProgramAdjustment(Guid.NewGuid(), deviceId, check.CheckNumber.Value, userId, program.ProgramId, program.ValueType, cardNumber, session, adjustment, redemptionAmount, check.SubTotal)
                : RedeemProgramAdjustment(Guid.NewGuid(), deviceId, check.CheckNumber.Value, userId, program.ProgramId, program.ValueType, customerId, session, adjustment, redemptionAmount, check.SubTotal);

            var orderAdjustmentResponse = new RedeemProgramAdjustmentResponse();
            List<AddOrderItemAdjustmentResponse> addOrderItemAdjustmentResponse;
            try
            {
                addOrderItemAdjustmentResponse = AddCheckAdjustment(session, check, deviceId, eligibleOrderItems, adjustment);
            }
            catch (FaultException<RenrotecInvalidAdjustmentException>)
            {
                _adjustmentManager.VoidRedemptions(adjustment);
                throw;
            }

            orderAdjustmentResponse.AddOrderItemAdjustmentResponses.AddRange(addOrderItemAdjustmentResponse);
            orderAdjustmentResponse.ProgramEnrollments = programEnrollments;
            return orderAdjustmentResponse;
        }

        /// <summary>
        /// Adds a reward amount to a program for the card described by the encrypted track data.
        /// The check number is sent as 0 because no check is involved, and CheckForErrors turns an
        /// error response into an exception before it is returned.
        /// </summary>
        public LoyaltyTransactionResponse AddRewardByEncryptedTrackData(Guid sessionId, Guid userId, Guid deviceId, Guid programId, PaymentCard paymentCard, decimal amount)
        {
            var response = _loyalty.AddRewardByEncryptedTrackData(Guid.NewGuid(), sessionId, deviceId, paymentCard, programId, 0, GetUserNumber(userId), amount);
            CheckForErrors(response);

            return response;
        }

        /// <summary>
        /// Same as the track-data variant but identifies the loyalty account by card number.
        /// </summary>
        public LoyaltyTransactionResponse AddReward(Guid sessionId, Guid userId, Guid deviceId, Guid programId, string cardNumber, decimal amount)
        {
            var response = _loyalty.AddReward(Guid.NewGuid(), sessionId, deviceId, cardNumber, programId, 0, GetUserNumber(userId), amount);
            CheckForErrors(response);

            return response;
        }

        /// <summary>
        /// Asks the loyalty service whether the coupon code can be used. It then copies the
        /// adjustment reason and its id from the locally configured program onto the returned
        /// program, so callers can build the matching order adjustment.
        /// </summary>
        public CouponUsage ValidateCouponUsage(Guid sessionId, Guid userId, Guid deviceId, string couponCode)
        {
            var response = _loyalty.ValidateCouponUsage(Guid.NewGuid(), sessionId, deviceId, 0, GetUserNumber(userId), couponCode);
            CheckForErrors(response);

            // response.Program is dereferenced here, after CheckForErrors, so an error response is
            // reported before this line is reached.
            Log.DebugFormat("Validate coupon returned program id: {0}", response.Program.ProgramId);

            Renrotec.DAL.DTO.Configuration.Program program;
            // A coupon whose program is not in the local configuration is rejected, even if the
            // loyalty service accepted the code.
            if (_configuration.Definitions.Programs.TryGetValue(response.Program.ProgramId, out program))
            {
                response.Program.AdjustmentReason = program.AdjustmentReason;
                response.Program.AdjustmentReasonId = program.AdjustmentReasonId;
            }
            else
            {
                throw RenrotecExceptionWrapper.Throw(new RenrotecInvalidAdjustmentException("Program associated with the coupon code not found."));
            }

            return response;
        }

        /// <summary>
        /// Applies a coupon to the single order item named by adjustment.OrderItemId. It reports
        /// coupon usage first and then adds the item adjustment through the adjustment manager
        /// directly, not through AddCheckAdjustment.
        /// </summary>
        private RedeemProgramAdjustmentResponse UseCoupon(UserSession session, Guid userId, Guid deviceId, OrderAdjustment adjustment, int couponId)
        {
            var program = _configuration.Definitions.Programs.Values.FirstOrDefault(p => p.AdjustmentReasonId == adjustment.AdjustmentReasonId);
            if (program == null)
                throw RenrotecExceptionWrapper.Throw(new RenrotecInvalidAdjustmentException("Not a valid adjustment"));

            // Searches all checks in the session for the one whose item list contains the target
            // item. If no check contains it, check is null and the next line throws
            // NullReferenceException. OrderItemId.Value throws if the adjustment has no item id.
            var check =
                session.Checks.SelectMany(checks => checks.GetOrderItemList(), (checks, oi) => new { checks, oi })
                    .Where(a => a.oi.OrderItemId == adjustment.OrderItemId.Value)
                    .Select(a => a.checks)
                    .FirstOrDefault();

            // Single throws unless exactly one item in check.OrderItems has this id. This
            // collection differs from the GetOrderItemList result used in the search above.
            var orderItem = check.OrderItems.Single(oi => oi.OrderItemId == adjustment.OrderItemId.Value);

            var redemptionAmount = CalculateOrderItemProgramRedemptionAmount(program.ValueType, adjustment, orderItem, check);

            // A false result from ReportCouponUsage stops the flow with an invalid-coupon fault
            // before anything is added to the order.
            if (!ReportCouponUsage(Guid.NewGuid(), deviceId, check.CheckNumber.Value, userId,
                program.ProgramId, program.ValueType, couponId, session, adjustment, redemptionAmount))
                throw RenrotecExceptionWrapper.Throw(new RenrotecInvalidCouponException("Coupon redemption failed. Please verify if this is a valid coupon."));

            var orderAdjustmentResponse = new RedeemProgramAdjustmentResponse();
            try
            {
                // The adjustment is wrapped in a one-element list because the adjustment manager
                // works on batches.
                var addOrderItemAdjustmentResponse = _adjustmentManager.AddOrderItemAdjustments(session, deviceId, new List<OrderAdjustment> { adjustment });
                orderAdjustmentResponse.AddOrderItemAdjustmentResponses.AddRange(addOrderItemAdjustmentResponse);
            }
            catch (FaultException<RenrotecInvalidAdjustmentException>)
            {
                _adjustmentManager.VoidRedemptions(adjustment);
                throw;
            }

            // The line-update message is sent only after the adjustment succeeded, and only for
            // the adjusted item.
            sessionManager.SendOnOrderChangedMessage(session, deviceId, OrderChangedEventType.UpdateLines, new List<OrderItem>() { orderItem });

            return orderAdjustmentResponse;
        }

        /// <summary>
        /// Applies a coupon to all eligible items on a check. It follows the check redemption flow
        /// but reports coupon usage instead of redeeming, sets no ProgramEnrollments, and ends with
        /// a check-changed message listing the eligible items.
        /// </summary>
        private RedeemProgramAdjustmentResponse UseCouponOnCheck(UserSession session, Guid userId, Guid deviceId, OrderAdjustment adjustment, int couponId)
        {
            var program = _configuration.Definitions.Programs.Values.FirstOrDefault(p => p.AdjustmentReasonId == adjustment.AdjustmentReasonId);
            if (program == null)
                throw RenrotecExceptionWrapper.Throw(new RenrotecInvalidAdjustmentException("Not a valid adjustment"));

            var check = session.Checks.FirstOrDefault(c => c.CheckId == adjustment.CheckId);
            if (check == null)
            {
                Log.ErrorFormat(
                    "Could not find check : {0} in session : {1}, verify the checkId property of the adjustment object you are passing.",
                    adjustment.CheckId, session.SessionId);
                throw new NullReferenceException("Could not find check. Redemption failed. Check the logs for more details.");
            }

            var eligibleOrderItems = GetProgramEligibleOrderItems(check.GetOrderItemList(), adjustment);
            var redemptionAmount = CalculateCheckProgramRedemptionAmount(program.ValueType, adjustment, eligibleOrderItems, check);

            if (!ReportCouponUsage(Guid.NewGuid(), deviceId, check.CheckNumber.Value, userId, program.ProgramId,
                program.ValueType, couponId, session, adjustment, redemptionAmount))
                throw RenrotecExceptionWrapper.Throw(new RenrotecInvalidCouponException("Coupon redemption failed. Please verify if this is a valid coupon."));

            var orderAdjustmentResponse = new RedeemProgramAdjustmentResponse();
            List<AddOrderItemAdjustmentResponse> addOrderItemAdjustmentResponse;
            try
            {
                addOrderItemAdjustmentResponse = AddCheckAdjustment(session, check, deviceId, eligibleOrderItems, adjustment);
            }
            catch (FaultException<RenrotecInvalidAdjustmentException>)
            {
                _adjustmentManager.VoidRedemptions(adjustment);
                throw;
            }
            orderAdjustmentResponse.AddOrderItemAdjustmentResponses.AddRange(addOrderItemAdjustmentResponse);
            sessionManager.SendOnCheckChangedMessage(session, deviceId, CheckChangedEventType.UpdateCheck, eligibleOrderItems.ToList(), check.CheckId);

            return orderAdjustmentResponse;
        }

        /// <summary>
        /// Applies a coupon to the given items on a check. Unlike the program overload, it does not
        /// require every requested id to be eligible, so ineligible ids are silently dropped.
        /// </summary>
        private RedeemProgramAdjustmentResponse UseCouponOnCheckOrderItems(UserSession session, Guid userId, Guid deviceId, OrderAdjustment adjustment, List<Guid?> orderItemIdsToBeAdjusted, int couponId)
        {


            var program = _configuration.Definitions.Programs.Values.FirstOrDefault(p => p.AdjustmentReasonId == adjustment.AdjustmentReasonId);
            if (program == null)
                throw RenrotecExceptionWrapper.Throw(new RenrotecInvalidAdjustmentException("Not a valid adjustment"));

            var check = session.Checks.FirstOrDefault(c => c.CheckId == adjustment.CheckId);
            if (check == null)
            {
                Log.ErrorFormat(
                    "Could not find check : {0} in session : {1}, verify the checkId property of the adjustment object you are passing.",
                    adjustment.CheckId, session.SessionId);
                throw new NullReferenceException("Could not find check. Redemption failed. Check the logs for more details.");
            }


            var items = check.GetOrderItemList()?.Where(oi => orderItemIdsToBeAdjusted.Contains((Guid?)oi.OrderItemId));



            // The amount is computed from all eligible items, before the trimming below.
            var eligibleOrderItems = GetProgramEligibleOrderItems(items, adjustment);
            var redemptionAmount = CalculateCheckProgramRedemptionAmount(program.ValueType, adjustment, eligibleOrderItems, check);


            // For a quantity program only the first eligible item keeps the adjustment. For
            // example, three eligible items leave newItems holding just the first one, which
            // matches the redemption amount of 1 from CalculateCheckProgramRedemptionAmount.
            List<OrderItem> newItems = eligibleOrderItems.ToList();
            if (program.ValueType == ProgramValueType.Quantity && newItems.Count > 1)
            {
                newItems.RemoveRange(1, newItems.Count - 1);
            }

            if (!ReportCouponUsage(Guid.NewGuid(), deviceId, check.CheckNumber.Value, userId,
                program.ProgramId, program.ValueType, couponId, session, adjustment, redemptionAmount))
            {
                Log.DebugFormat("Report coupon usage failed. Please verify if this is a valid coupon.");
                throw RenrotecExceptionWrapper.Throw(new RenrotecInvalidCouponException("Coupon redemption failed. Please verify if this is a valid coupon."));
            }

            var orderAdjustmentResponse = new RedeemProgramAdjustmentResponse();
            List<AddOrderItemAdjustmentResponse> addOrderItemAdjustmentResponse;
            try
            {
                addOrderItemAdjustmentResponse = AddCheckAdjustment(session, check, deviceId, newItems, adjustment);
            }
            catch (FaultException<RenrotecInvalidAdjustmentException>)
            {
                _adjustmentManager.VoidRedemptions(adjustment);
                throw;
            }
            orderAdjustmentResponse.AddOrderItemAdjustmentResponses.AddRange(addOrderItemAdjustmentResponse);

            // The check-changed message lists only the items that actually received the
            // adjustment.
            sessionManager.SendOnCheckChangedMessage(session, deviceId, CheckChangedEventType.UpdateCheck, newItems.ToList(), check.CheckId);

            return orderAdjustmentResponse;
        }

        /// <summary>
        /// Works out how much a check-level redemption consumes. For Money, the adjustment manager
        /// calculates the adjustments for the eligible item ids, and only those carrying this
        /// adjustment's reason are summed. For example, amounts of 2.50 and 1.25 under this reason,
        /// plus 0.75 under another reason, give 3.75. An empty result sums to 0.
        /// </summary>
        private decimal CalculateCheckProgramRedemptionAmount(ProgramValueType valueType, OrderAdjustment adjustment, IEnumerable<OrderItem> eligibleOrderItems, Check check)
        {
            switch (valueType)
            {
                case ProgramValueType.Money:


                    return
                        _adjustmentManager.CalculateCheckAdjustments(check, eligibleOrderItems.Select(oi=>oi.OrderItemId) ,adjustment).SelectMany(r => r.OrderItemAdjustments,
                                (r, oa) => new { r, oa })
                            .Where(a => (a.oa.AdjustmentReasonId == adjustment.AdjustmentReasonId))
                            .Sum(a => a.oa.ExtendedAppliedAdjustmentAmount);


                // A check-level quantity redemption always counts as one, however many items are
                // eligible.
                case ProgramValueType.Quantity:
                    return 1.0M;
                // Any other value type is logged and rejected, so new value types need a case
                // here.
                default:
                    Log.ErrorFormat("Unknown ProgramValueType = {0}", valueType);
                    throw new ArgumentOutOfRangeException("Cannot calculate redemption amount for program value type " +
                                                          valueType.ToString());
            }
        }

        /// <summary>
        /// Works out how much a single-item redemption consumes. For Money it takes the applied
        /// extended amount of the first calculated adjustment matching both the item id and the
        /// adjustment reason. FirstOrDefault yields 0 when nothing matches.
        /// </summary>
        public decimal CalculateOrderItemProgramRedemptionAmount(ProgramValueType valueType, OrderAdjustment adjustment, OrderItem orderItem, Check check)
        {
            switch (valueType)
            {
                case ProgramValueType.Money:

                    var result = _adjustmentManager.CalculateOrderItemAdjustment(check, adjustment).SelectMany(r => r.OrderItemAdjustments, (r, oa) => new { r, oa })
                            .Where(a => (a.r.OrderItemId == adjustment.OrderItemId)
                                        && (a.oa.AdjustmentReasonId == adjustment.AdjustmentReasonId))
                            .Select(a => a.oa.ExtendedAppliedAdjustmentAmount)
                            .FirstOrDefault();

                    return result;

                case ProgramValueType.Quantity:
                    decimal quantity = orderItem.Quantity;
                    // Only whole quantities of at least one are accepted. For example, 2 returns
                    // 2, while 1.5 fails because (int)1.5 is 1, and 0.5 fails the lower bound.
                    // Both failures are logged and reported as a split item.
                    if (quantity >= 1 && quantity == (int)quantity)
                    {
                        return quantity;
                    }
                    else
                    {
                        Log.ErrorFormat("Attempted to redeem a quantity reward for an OrderItem with quantity = {0}", orderItem.Quantity);
                        throw new InvalidOperationException("Cannot redeem an item which has been split.");
                    }

                default:
                    Log.ErrorFormat("Unknown ProgramValueType = {0}", valueType);
                    throw new ArgumentOutOfRangeException("Cannot calculate redemption amount for program value type " + valueType.ToString());
            }
        }
        /// <summary>
        /// Redeems the amount on the loyalty card for this check, passing the session id and the
        /// user's number. It raises any error in the response, then updates the adjustment from the
        /// response via UpdateAdjustmentAfterRedeem before returning the enrollments. That update
        /// on the adjustment object is what the callers later rely on when they void redemptions.
        /// </summary>
        public List<ProgramEnrollment> RedeemProgramAdjustment(Guid transactionId, Guid deviceId, int checkNumber, Guid userId, Guid programId, ProgramValueType programValueType, string cardNumber, UserSession session, OrderAdjustment adjustment, decimal redemptionAmount, decimal grossSale)
        {
            var response = _loyalty.Redeem(transactionId, session.SessionId, deviceId, cardNumber, programId, checkNumber, GetUserNumber(userId), redemptionAmount, grossSale);
            CheckForErrors(response);

            UpdateAdjustmentAfterRedeem(programValueType, adjustment, response);

            return response.ProgramEnrollments;
        }
    }
}
