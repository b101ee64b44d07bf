/*
 * Turns loyalty, comp card and coupon requests from the point of sale into calls on the membership
 * service, and wraps each answer in a response. Reward and redemption calls pass the service's
 * card transaction through Response. Response decides success and copies the request's ids, card
 * or customer, and program onto the result, together with the service's authorization and
 * reference codes. A redemption can later be voided from such a stored transaction, which picks
 * the customer or card overload by what it holds. Coupon reports build their response inline, with
 * their own success rule.
 */
using System;
using System.Linq;
using Renrotec.DAL.DTO.DataCards.Loyalty;
using Renrotec.DAL.DTO.Payments;
using log4net;

namespace Renrotec.MemberManagement
{
    /// <summary>
    /// Loyalty rewards, comp cards and coupons of the point of sale, through the membership
    /// service. Each answer carries the ids of the call it answers, so it can be kept on the
    /// adjustment and voided later.
    /// </summary>
    public class LoyaltyManager : ILoyalty
    {
        private static readonly ILog Log = LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// Set once by the constructor and never null afterwards, so no method checks it.
        /// </summary>
        private readonly IMembershipService _membershipService;

        public LoyaltyManager(IMembershipService membershipService)
        {
            // Failing here, at construction, keeps a missing service from surfacing later as a
            // NullReferenceException inside a payment flow.
            if (membershipService == null)
            {
                throw new ArgumentNullException("membershipService");
            }

            _membershipService = membershipService;
        }

        public LoyaltyTransactionResponse AddRewardByEncryptedTrackData(Guid transactionId, Guid sessionId, Guid deviceId, PaymentCard paymentCard, Guid programId, int checkNumber, int userNumber, decimal amount)
        {
            var result = _membershipService.AddRewardByEncryptedTrackData(transactionId, checkNumber, userNumber, paymentCard, programId, amount);
            // The LoyaltyTransaction only carries the request's values into Response. The card
            // number is read from the payment card after the service call returns.
            return Response(result, LoyaltyTransactionState.Authorized, new LoyaltyTransaction { TransactionId = transactionId, SessionId = sessionId, DeviceId = deviceId, CardNumber = paymentCard.CardNumber, ProgramId = programId, CheckNumber = checkNumber, UserNumber = userNumber, Amount = amount });
        }

        public LoyaltyTransactionResponse AddReward(Guid transactionId, Guid sessionId, Guid deviceId, string cardNumber, Guid programId, int checkNumber, int userNumber, decimal amount)
        {
            var result = _membershipService.AddReward(transactionId, checkNumber, userNumber, cardNumber, programId, amount);
            return Response(result, LoyaltyTransactionState.Authorized, new LoyaltyTransaction { TransactionId = transactionId, SessionId = sessionId, DeviceId = deviceId, CardNumber = cardNumber, ProgramId = programId, CheckNumber = checkNumber, UserNumber = userNumber, Amount = amount });
        }

        /// <summary>
        /// The customer and card overloads differ only in which identity goes to the service and
        /// onto the response. grossSale goes to the service but is not kept on the response.
        /// </summary>
        public LoyaltyTransactionResponse Redeem(Guid transactionId, Guid sessionId, Guid deviceId, Guid customerId, Guid programId, int checkNumber, int userNumber, decimal amount, decimal grossSale)
        {
            var result = _membershipService.RedeemReward(transactionId, checkNumber, userNumber, customerId, programId, amount, grossSale);
            return Response(result, LoyaltyTransactionState.RedeemSuccess, new LoyaltyTransaction { TransactionId = transactionId, SessionId = sessionId, DeviceId = deviceId, CustomerId = customerId, ProgramId = programId, CheckNumber = checkNumber, UserNumber = userNumber, Amount = amount });
        }

        public LoyaltyTransactionResponse Redeem(Guid transactionId, Guid sessionId, Guid deviceId, string cardNumber, Guid programId, int checkNumber, int userNumber, decimal amount, decimal grossSale)
        {
            var result = _membershipService.RedeemReward(transactionId, checkNumber, userNumber, cardNumber, programId, amount, grossSale);
            return Response(result, LoyaltyTransactionState.RedeemSuccess, new LoyaltyTransaction { TransactionId = transactionId, SessionId = sessionId, DeviceId = deviceId, CardNumber = cardNumber, ProgramId = programId, CheckNumber = checkNumber, UserNumber = userNumber, Amount = amount });
        }

        /// <summary>
        /// Takes the reference and authorization codes that the original redemption's response
        /// returned, which is how VoidRedeem(LoyaltyTransaction) calls it. Success here is reported
        /// as VoidSuccess.
        /// </summary>
        public LoyaltyTransactionResponse VoidRedeem(Guid transactionId, Guid sessionId, Guid deviceId, int checkNumber, int userNumber, Guid customerId, Guid programId, string referenceCode, string authorizationCode, decimal amount)
        {
            var result = _membershipService.VoidRedeemReward(transactionId, checkNumber, userNumber, customerId, programId, referenceCode, authorizationCode, amount);
            return Response(result, LoyaltyTransactionState.VoidSuccess, new LoyaltyTransaction { TransactionId = transactionId, SessionId = sessionId, DeviceId = deviceId, CustomerId = customerId, ProgramId = programId, CheckNumber = checkNumber, UserNumber = userNumber, Amount = amount });
        }

        public LoyaltyTransactionResponse VoidRedeem(Guid transactionId, Guid sessionId, Guid deviceId, int checkNumber, int userNumber, string cardNumber, Guid programId, string referenceCode, string authorizationCode, decimal amount)
        {
            var result = _membershipService.VoidRedeemReward(transactionId, checkNumber, userNumber, cardNumber, programId, referenceCode, authorizationCode, amount);
            return Response(result, LoyaltyTransactionState.VoidSuccess, new LoyaltyTransaction { TransactionId = transactionId, SessionId = sessionId, DeviceId = deviceId, CardNumber = cardNumber, ProgramId = programId, CheckNumber = checkNumber, UserNumber = userNumber, Amount = amount });
        }

        /// <summary>
        /// Voids a redemption as it was made: by customer when it was made for one, else by card.
        /// </summary>
        public LoyaltyTransactionResponse VoidRedeem(LoyaltyTransaction loyaltyTransaction)
        {
            var t = loyaltyTransaction;
            // The void gets a fresh transaction id, while session, device, check, user, program,
            // codes and amount come from the stored redemption. For example, a card redemption
            // stored with CustomerId Guid.Empty goes to the card overload with its CardNumber.
            return t.CustomerId != Guid.Empty
                ? VoidRedeem(Guid.NewGuid(), t.SessionId, t.DeviceId, t.CheckNumber, t.UserNumber, t.CustomerId, t.ProgramId, t.ReferenceCode, t.AuthorizationCode, t.Amount)
                : VoidRedeem(Guid.NewGuid(), t.SessionId, t.DeviceId, t.CheckNumber, t.UserNumber, t.CardNumber, t.ProgramId, t.ReferenceCode, t.AuthorizationCode, t.Amount);
        }

        /// <summary>
        /// Passed straight through; the service builds the comp card response itself.
        /// </summary>
        public CompCardTransactionResponse CompCardActivateOnly(ActivateOnlyCommand command)
        {
            return _membershipService.ActivateOnly(command);
        }

        public CouponUsage ValidateCouponUsage(Guid transactionId, Guid sessionId, Guid deviceId, int checkNumber, int userNumber, string couponCode)
        {
            return _membershipService.ValidateCouponUsage(transactionId, checkNumber, userNumber, couponCode);
        }

        public CouponUsage VoidCouponUsage(CouponTransaction couponTransaction)
        {
            // The service's answer is returned as is, with no success check or logging, unlike
            // ReportCouponUsage.
            return _membershipService.VoidCouponUsage(couponTransaction.TransactionId, couponTransaction.CheckNumber, couponTransaction.UserNumber, couponTransaction.RedemptionDate);
        }

        /// <summary>
        /// The usage counts as redeemed unless the service answers "failure" or with an error code.
        /// </summary>
        public CouponTransactionResponse ReportCouponUsage(CouponTransaction couponTransaction)
        {
            var usage = _membershipService.ReportCouponUsage(couponTransaction.TransactionId, couponTransaction.CheckNumber, couponTransaction.UserNumber, couponTransaction.CouponId, couponTransaction.PrintedCardNumber);
            // A null answer fails. Any other answer passes when its Result is not exactly
            // "failure" and its ErrorCode is null or empty. For example, Result "success" with
            // ErrorCode "E1" fails. The compare is case-sensitive, so a Result of "Failure" with
            // no error code still passes.
            var succeeded = usage != null && usage.Result != "failure" && string.IsNullOrEmpty(usage.ErrorCode);
            if (!succeeded)
            {
                // Only logs; the failure reaches the caller through Succeeded and Declined on the
                // response, never as an exception.
                Log.WarnFormat("Coupon {0} usage not reported: {1}", couponTransaction.CouponId, usage == null ? null : usage.ErrorMessage);
            }

            // Ids, amount and program come from the request, and the error fields, result and
            // wallet code come from the answer, so a declined report still says which coupon and
            // check it was for. With no answer, those answer fields come back null and WalletCode
            // comes back 0.
            return new CouponTransactionResponse
            {
                CouponId = couponTransaction.CouponId,
                TransactionId = couponTransaction.TransactionId,
                TransactionNumber = couponTransaction.TransactionNumber,
                SessionId = couponTransaction.SessionId,
                DeviceId = couponTransaction.DeviceId,
                ProgramId = couponTransaction.ProgramId,
                CheckNumber = couponTransaction.CheckNumber,
                UserNumber = couponTransaction.UserNumber,
                Amount = couponTransaction.Amount,
                Succeeded = succeeded,
                LoyaltyTransactionState = succeeded ? LoyaltyTransactionState.RedeemSuccess : LoyaltyTransactionState.Declined,
                ErrorCode = usage == null ? null : usage.ErrorCode,
                ErrorMessage = usage == null ? null : usage.ErrorMessage,
                Result = usage == null ? null : usage.Result,
                WalletCode = usage == null ? 0 : usage.WalletCode
            };
        }

        /// <summary>
        /// A card transaction without an error message that the service authorized (fully or in
        /// part) succeeded; a partial one carries the balance change of its program as the amount.
        /// </summary>
        private static LoyaltyTransactionResponse Response(CardTransaction result, LoyaltyTransactionState successState, LoyaltyTransaction request)
        {
            // Full or partial authorization alone is not enough: any non-blank error message makes
            // the transaction fail, and a null result fails too.
            var succeeded = result != null && (result.FullyAuthorized || result.PartiallyAuthorized) && string.IsNullOrWhiteSpace(result.ErrorMessage);
            // Only the enrollment change for the requested program matters. It stays null when
            // there is no result, no change list or no entry for that program.
            var change = result == null || result.ProgramEnrollmentChanges == null ? null : result.ProgramEnrollmentChanges.FirstOrDefault(p => p.ProgramId == request.ProgramId);
            if (!succeeded)
            {
                Log.WarnFormat("Loyalty transaction {0} for program {1} not authorized: {2}", request.TransactionId, request.ProgramId, result == null ? null : result.ErrorMessage);
            }

            // Amount is the requested amount, except on a succeeded partial authorization with a
            // matching change, where it is the absolute balance change. For example, a 20.00
            // request partially authorized with a BalanceChange of -12.50 reports 12.50. Declines
            // report TransactionState Declined in place of the state the caller passed.
            return new LoyaltyTransactionResponse
            {
                TransactionId = request.TransactionId,
                SessionId = request.SessionId,
                DeviceId = request.DeviceId,
                CustomerId = request.CustomerId,
                CardNumber = request.CardNumber,
                CheckNumber = request.CheckNumber,
                ProgramId = request.ProgramId,
                UserNumber = request.UserNumber,
                Succeeded = succeeded,
                TransactionState = succeeded ? successState : LoyaltyTransactionState.Declined,
                ErrorMessage = result == null ? null : result.ErrorMessage,
                Amount = succeeded && result.PartiallyAuthorized && change != null ? Math.Abs(change.BalanceChange) : request.Amount,
                AuthorizationCode = result == null ? null : result.AuthorizationCode,
                ReferenceCode = result == null ? null : result.ReferenceCode,
                ProgramEnrollments = result == null || result.CardBalances == null ? null : result.CardBalances.ProgramEnrollments
            };
        }
    }
}
