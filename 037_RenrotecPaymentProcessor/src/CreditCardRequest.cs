/*
 * Pairs a payment with the credit card transaction type to run on it.
 */
using Renrotec.DAL.DTO.Payments;
using Renrotec.PaymentManagement.Enum;

namespace Renrotec.PaymentProcessor
{
    public class CreditCardRequest
    {
        public Payment PaymentInfo { get; set; }
        public CreditCardTransactionType Type { get; set; }
    }
}
