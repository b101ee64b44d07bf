/*
 * Inputs for voiding an earlier gift card redemption: the Original properties identify the
 * transaction being reversed, NewTransactionNumber numbers the void itself, and the remaining
 * properties give check, user, session, device, card and amount.
 */
using System;
using Renrotec.DAL.DTO.DataCards.GiftCards;

namespace Renrotec.PaymentProcessor
{
    public class GiftCardVoidRedeemRequest
    {
        public Guid OriginalPaymentId { get; set; }
        public int OriginalTransactionNumber { get; set; }
        public string OriginalReferenceCode { get; set; }
        public string OriginalAuthorizationCode { get; set; }
        public int NewTransactionNumber { get; set; }
        public int CheckNumber { get; set; }
        public Guid UserId { get; set; }
        public Guid SessionId { get; set; }
        public Guid DeviceId { get; set; }
        public GiftCard GiftCard { get; set; }
        public decimal Amount { get; set; }
    }
}
