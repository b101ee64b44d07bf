/*
 * Contract for asynchronous adjust, authorize-by-card-number, post and void operations, each given
 * the payment, its check and a payment option, returning a Task without result.
 */
using System.Threading.Tasks;
using Renrotec.DAL.DTO.Payments;
namespace Renrotec.PaymentProcessor
{
    public interface IAlternatePaymentController
    {
        Task AdjustPaymentAsync(Payment payment, Check check, PaymentOption paymentOptions);
        Task AuthorizeByCardNumberAsync(Payment payment, Check check, PaymentOption paymentOptions);
        Task PostPaymentAsync(Payment payment, Check check, PaymentOption paymentOption);
        Task VoidPaymentAsync(Payment payment, Check check, PaymentOption paymentOption);
    }
}
