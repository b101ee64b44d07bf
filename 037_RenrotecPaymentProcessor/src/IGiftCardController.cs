/*
 * Contract for gift card operations, each returning a GiftCardTransactionResponse. Most take the
 * payment and card; Cancel, BalanceInquiry, VoidRedeem and ExchangeCard take explicit identifiers
 * or a request object instead.
 */
using Renrotec.DAL.DTO.DataCards.GiftCards;
using Renrotec.DAL.DTO.Payments;
using System;

namespace Renrotec.PaymentProcessor
{
    public interface IGiftCardController
    {
        GiftCardTransactionResponse Activate(Payment payment, GiftCard giftCard);

        GiftCardTransactionResponse Redeem(Payment payment, GiftCard giftCard);

        GiftCardTransactionResponse Reload(Payment payment, GiftCard giftCard);

        GiftCardTransactionResponse Cashout(Payment payment, GiftCard giftCard);

        /// <summary>
        /// Identifies the earlier transaction by number, authorization and reference codes; check
        /// is the only nullable identifier.
        /// </summary>
        GiftCardTransactionResponse Cancel(GiftCardTransactionType type, int previousTransactionNumber, string authorizationCode, string referenceCode, Guid id, int? check, Guid userId, Guid sessionId, Guid deviceId, GiftCard giftCard, decimal amount);

        GiftCardTransactionResponse BalanceInquiry(Guid sessionId, Guid userId, Guid deviceId, GiftCard giftCard);

        GiftCardTransactionResponse VoidActivate(Payment payment, GiftCard giftCard);

        GiftCardTransactionResponse VoidAddValue(Payment payment, GiftCard giftCard);

        GiftCardTransactionResponse VoidRedeem(GiftCardVoidRedeemRequest request);

        /// <summary>
        /// The old card is passed as a number string, the new one as a GiftCard.
        /// </summary>
        GiftCardTransactionResponse ExchangeCard(Guid id, int transactionNumber, Guid userId, Guid deviceId, string oldCardNumber, GiftCard newCard);
    }
}
