/*
 * Declares the minimal gift card contract: one async adjustment of a Payment, scoped by
 * configuration, session, device and user.
 */
using System;
using System.Threading.Tasks;
using Renrotec.DAL.Configuration;
using Renrotec.DAL.DTO.DataCards.GiftCards;
using Renrotec.DAL.DTO.Payments;

namespace Renrotec.PaymentManagement
{
    public interface IGiftCardManager
    {
        Task<GiftCardTransactionResponse> AdjustPaymentAsync(OrderEntryConfiguration configuration,
            Guid sessionId,
            Guid deviceId,
            Guid userId,
            Payment request);
    }
}
