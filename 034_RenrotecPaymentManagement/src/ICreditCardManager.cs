/*
 * Declares the contract for the credit card manager. It exposes the configured card controller and
 * gateway, plus async pre-authorize, authorize, capture, sale, refund, void and cancel operations
 * that take a Payment. It also declares cash and no-sale notifications, vault storage for card
 * files, and fire-and-forget publishing of payment lists.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Renrotec.DAL.DTO.DataCards.CreditCards;
using Renrotec.DAL.DTO.Payments;
using Renrotec.PaymentManagement.Objects;
using Renrotec.PaymentProcessor;

namespace Renrotec.PaymentManagement
{
    public interface ICreditCardManager
    {
        ICreditCardWebServices ConfiguredCreditCardController { get; }

        /// <summary>
        /// OfflinePaymentThread calls this before replaying queued requests, and only then reads
        /// ConfiguredCreditCardController and its PaymentNetworkAvailable flag.
        /// </summary>
        bool IsActionableCreditCardController();

        Task<CreditCardResponse> PreAuthorizePaymentAsync(Payment request);

        Task<CreditCardResponse> AuthorizePaymentAsync(Payment request);

        Task<CreditCardResponse> CapturePaymentAsync(Payment request);

        Task<CreditCardResponse> ProcessCreditCardSaleAsync(Payment payment);

        Task<CreditCardResponse> RefundPaymentAsync(Guid sessionId, Guid deviceId, Payment request);

        Task<CreditCardResponse> VoidPaymentAsync(Guid sessionId, Guid deviceId, Payment request);

        Task<Payment> CancelPreAuthorizationAsync(Payment request);

        bool CashPaymentRequest(Guid sessionId, Guid deviceId, Guid locationId, decimal sessionSubTotal);

        bool SendNoSaleMessage(Guid sessionId, Guid deviceId, Guid locationId);

        /// <summary>
        /// The session-based card file pair is marked obsolete. The vault methods below take the
        /// same session and device ids.
        /// </summary>
        [Obsolete]
        CreditCardFile CreateCreditCardFileOnUserSession(Guid sessionId, Guid deviceId, PaymentCard paymentCard);

        [Obsolete]
        bool RemoveCreditCardFromUserSession(Guid sessionId, Guid deviceId);

        CreditCardFile SaveCreditCardFileToVault(Guid sessionId, Guid deviceId, PaymentCard creditCard);

        bool RemoveCreditCardFromVault(Guid sessionId, Guid deviceId, CreditCardFileQuerySpec querySpec);

        /// <summary>
        /// The four publish methods take a payment list plus device and location ids, and return
        /// nothing to report success.
        /// </summary>
        void PublishPendingPaymentAdditions(List<Payment> payments, Guid deviceId, Guid locationId);

        void PublishPendingPaymentUpdates(List<Payment> payments, Guid deviceId, Guid locationId);

        void PublishPendingPaymentRemovals(List<Payment> payments, Guid deviceId, Guid locationId);

        void PublishTipsUpdated(List<Payment> payments, Guid deviceId, Guid locationId);

        PaymentControllerFactory.CreditGateway Gateway { get; }
    }
}
