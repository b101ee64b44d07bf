/*
 * Inputs for loading an amount onto a gift card, together with the transaction number, check
 * number and the user, session and device ids.
 */
using System;
using Renrotec.DAL.DTO.DataCards.GiftCards;

namespace Renrotec.PaymentProcessor
{
    public class GiftCardReloadRequest
    {
        public int TransactionNumber { get; set; }
        public int CheckNumber { get; set; }
        public Guid UserId { get; set; }
        public Guid SessionId { get; set; }
        public Guid DeviceId { get; set; }
        public GiftCard GiftCard { get; set; }
        public decimal Amount { get; set; }
    }
}
