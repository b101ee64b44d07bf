/*
 * Contract for an external reader that asynchronously supplies a gift card, a phone number, and a
 * tip for a given payment.
 */
using Renrotec.DAL.DTO.DataCards.GiftCards;
using Renrotec.DAL.DTO.Payments;
using System.Threading.Tasks;

namespace Renrotec.PaymentProcessor
{
    public interface IExternalCardReader
    {
        Task<GiftCardData> GetGiftCardNumberAsync();

        Task<string> GetPhoneNumberAsync();

        bool GCTipOnDevice { get; set; }

        Task<decimal> GetTipAsync(Payment payment);
    }
}
