/*
 * Declares one gift-card balance query that takes a header object and card number.
 */
using Renrotec.DAL.DTO.Customer;
using Renrotec.DAL.DTO.Payments;

namespace Renrotec.MemberManagement
{
    public interface ITransactionService
    {
        CardBalances GetGiftCardBalances(PaymentProcessor.DataServiceTransaction.HeaderInfo headerInfo, string cardNumber);
    }
}
