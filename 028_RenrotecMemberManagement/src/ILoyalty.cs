/*
 * Declares loyalty operations for a point-of-sale session: adding rewards, redeeming and voiding
 * redemptions, activating comp cards, and validating, voiding and reporting coupon usage. The
 * members that take flat arguments all carry a transactionId, sessionId and deviceId plus check
 * and user numbers. Parallel overloads identify the member by card number, by encrypted
 * PaymentCard data or by customer Guid. Reward and redemption calls return a
 * LoyaltyTransactionResponse, while comp card and coupon members use their own response types.
 */
using Renrotec.DAL.DTO.DataCards.Loyalty;
using Renrotec.DAL.DTO.Payments;
using System;

namespace Renrotec.MemberManagement
{
    public interface ILoyalty
    {        
        /// <summary>
        /// Add reward using a swipe card
        /// </summary>
        /// <param name="transactionId"></param>
        /// <param name="sessionId"></param>
        /// <param name="deviceId"></param>
        /// <param name="paymentCard"></param>
        /// <param name="programId"></param>
        /// <param name="checkNumber"></param>
        /// <param name="userNumber"></param>
        /// <param name="amount"></param>
        /// <returns></returns>
        LoyaltyTransactionResponse AddRewardByEncryptedTrackData(
            Guid transactionId,
            Guid sessionId,
            Guid deviceId,
            PaymentCard paymentCard,
            Guid programId,
            int checkNumber,
            int userNumber,
            decimal amount);

        /// <summary>
        /// Identifies the card by its number string, where the method above takes encrypted
        /// PaymentCard data, but otherwise takes the same arguments.
        /// </summary>
        LoyaltyTransactionResponse AddReward(
            Guid transactionId, Guid sessionId, Guid deviceId,
            string cardNumber, Guid programId, int checkNumber, int userNumber, decimal amount);

        /// <summary>
        /// Redeem takes a grossSale alongside the amount, which the reward calls do not. This
        /// overload identifies the member by customer Guid, and the next one by card number.
        /// </summary>
        LoyaltyTransactionResponse Redeem(
            Guid transactionId, Guid sessionId, Guid deviceId,
            Guid customerId, Guid programId, int checkNumber, int userNumber,
            decimal amount, decimal grossSale);

        LoyaltyTransactionResponse Redeem(
            Guid transactionId, Guid sessionId, Guid deviceId,
            string cardNumber, Guid programId, int checkNumber, int userNumber,
            decimal amount, decimal grossSale);

        /// <summary>
        /// Voiding takes a referenceCode and authorizationCode as strings along with the amount.
        /// Here the member is a customer Guid; the next overload takes a card number instead.
        /// </summary>
        LoyaltyTransactionResponse VoidRedeem(
    Guid transactionId, Guid sessionId, Guid deviceId,
    int checkNumber, int userNumber, Guid customerId,
    Guid programId, string referenceCode, string authorizationCode, decimal amount);

        LoyaltyTransactionResponse VoidRedeem(
            Guid transactionId, Guid sessionId, Guid deviceId,
            int checkNumber, int userNumber, string cardNumber,
            Guid programId, string referenceCode, string authorizationCode, decimal amount);

        /// <summary>
        /// Takes a single LoyaltyTransaction object in place of the separate arguments of the two
        /// overloads above.
        /// </summary>
        LoyaltyTransactionResponse VoidRedeem(LoyaltyTransaction loyaltyTransaction);


        /// <summary>
        /// This is for configuring the reward cards which do not have a PIN needed in an exchange
        /// </summary>
        /// <param name="command"></param>
        /// <returns></returns>
        CompCardTransactionResponse CompCardActivateOnly(ActivateOnlyCommand command);


        /// <summary>
        /// Needs only a couponCode plus the session and check context, and returns a CouponUsage
        /// rather than a transaction response.
        /// </summary>
        CouponUsage ValidateCouponUsage(Guid transactionId,
            Guid sessionId,
            Guid deviceId,
            int checkNumber,
            int userNumber,
            string couponCode);

    
        CouponUsage VoidCouponUsage(CouponTransaction couponTransaction);

        
        /// <summary>
        /// Takes the same CouponTransaction as VoidCouponUsage, but returns a
        /// CouponTransactionResponse instead of a CouponUsage.
        /// </summary>
        CouponTransactionResponse ReportCouponUsage(CouponTransaction couponTransaction);
    }
}
