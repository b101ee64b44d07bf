/*
 * Declares coupon processing: a general asynchronous entry point, a synchronous path for loyalty
 * coupons tied to a Program offer and adjustment reason, and an asynchronous non-loyalty
 * redemption path that works on a given Check and order items; each returns a
 * ProcessCouponResponse.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Renrotec.CouponManagement.Contracts;
using Renrotec.DAL.DTO;
using Renrotec.DAL.DTO.Configuration;
using Renrotec.DAL.DTO.Offers;
using Renrotec.DAL.DTO.OrderItems;
using Renrotec.DAL.DTO.Payments;

namespace Renrotec.CouponManagement
{
    public interface ICouponManager
    {
        Task<ProcessCouponResponse> ProcessCoupon(Guid userId, Guid deviceId,
            Common.Session.UserSession session,
            string couponCode, Guid dayPartId, Guid checkId, bool groupBySeat,
            bool acceptExpiredCoupon, bool? applyToAllItems);
        ProcessCouponResponse ProcessLoyaltyCoupon(
            Guid deviceId, Guid userId, Guid sessionId, Guid checkId,
            Guid dayPartId, Common.Session.UserSession session, int couponId,
            string couponCode, Program offer,
            AdjustmentReason adjustmentReason, bool groupBySeat, bool checkCreated = false);
        /// <summary>
        /// Defaults declared here (checkCreated false, offerAdjustment null) are the ones used for
        /// calls made through this interface, whatever defaults the implementing class declares.
        /// </summary>
        Task<ProcessCouponResponse> RedeemNonCheckApplicableNonLoyaltyCoupon(Guid deviceId, 
            Guid sessionId, AdjustmentReason adjustmentReason, Check check, int couponId,
            long? offerId, List<OrderItem> orderItems, string couponCode, bool checkCreated = false, 
            OfferAdjustment offerAdjustment = null);
    }
}
