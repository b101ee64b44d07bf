/*
 * Extends IGiftCardManager with the full gift card operation set: activation, cash-out, redeem,
 * reload, refund, void, balance and phone lookup, each with a matching cancel where one exists.
 * The async operations take an OrderEntryConfiguration. The four cancel methods and ExchangeCard
 * are synchronous and take none. Most calls return a GiftCardTransactionResponse.
 */
using System;
using System.Threading.Tasks;
using Renrotec.DAL.Configuration;
using Renrotec.DAL.DTO.DataCards.GiftCards;
using Renrotec.DAL.DTO.Payments;

namespace Renrotec.PaymentManagement
{
    public interface IGiftCardManagerLegacyMethods : IGiftCardManager
    {
        Task<GiftCardTransactionResponse> ActivateAsync(OrderEntryConfiguration configuration,
            Guid deviceId,
            Payment payment,
            GiftCard giftCard);

        /// <summary>
        /// Each cancel method identifies the transaction it reverses by the previous transaction
        /// number, the authorization code, the reference code and the amount, so callers must keep
        /// all four from the original response.
        /// </summary>
        GiftCardTransactionResponse CancelActivation(Guid sessionId,
            Guid userId,
            Guid deviceId,
            GiftCard giftCard,
            int previousTransactionNumber,
            string authorizationCode,
            string referenceCode,
            decimal amount);

        GiftCardTransactionResponse CancelCashout(Guid sessionId,
            Guid userId,
            Guid deviceId,
            GiftCard giftCard,
            int previousTransactionNumber,
            string authorizationCode,
            string referenceCode,
            decimal amount);

        /// <summary>
        /// Only CancelRedeem takes a check number, and it is optional with a default of 0.
        /// </summary>
        GiftCardTransactionResponse CancelRedeem(Guid sessionId,
            Guid userId,
            Guid deviceId,
            GiftCard giftCard,
            int previousTransactionNumber,
            string authorizationCode,
            string referenceCode,
            decimal amount,
            int checkNumber = 0);

        GiftCardTransactionResponse CancelReload(Guid sessionId,
            Guid userId,
            Guid deviceId,
            GiftCard giftCard,
            int previousTransactionNumber,
            string authorizationCode,
            string referenceCode,
            decimal amount);

        Task<GiftCardTransactionResponse> CashoutAsync(OrderEntryConfiguration configuration,
            Guid deviceId,
            Payment payment,
            GiftCard giftCard);

        Task<GiftCardTransactionResponse> BalanceInquiryAsync(OrderEntryConfiguration configuration,
            Guid sessionId,
            Guid userId,
            Guid deviceId,
            GiftCard giftCard);

        /// <summary>
        /// Unlike the other lookups, this returns only a string, not a transaction response.
        /// </summary>
        Task<string> GetPhoneNumberAsync(OrderEntryConfiguration configuration,
            Guid sessionId,
            Guid userId,
            Guid deviceId,
            GiftCard giftCard);

        /// <summary>
        /// Redeem, refund and void take just the configuration, the Payment and a user id. No
        /// separate session or device id is passed.
        /// </summary>
        Task<GiftCardTransactionResponse> RedeemAsync(OrderEntryConfiguration configuration,
            Payment pmt,
            Guid userId);

        Task<GiftCardTransactionResponse> RefundAsync(OrderEntryConfiguration configuration,
            Payment pmt,
            Guid userId);

        Task<GiftCardTransactionResponse> ReloadAsync(OrderEntryConfiguration configuration,
            Guid sessionId,
            Guid userId,
            Guid deviceId,
            GiftCard giftCard,
            int checkNumber,
            decimal amount);

        Task<GiftCardTransactionResponse> VoidPaymentAsync(OrderEntryConfiguration configuration,
            Payment request,
            Guid userId);

        /// <summary>
        /// The old card is named only by its number string, while the replacement is passed as a
        /// full GiftCard.
        /// </summary>
        GiftCardTransactionResponse ExchangeCard(Guid userId,
            Guid deviceId,
            string oldCardNumber,
            GiftCard newCard);
    }
}
