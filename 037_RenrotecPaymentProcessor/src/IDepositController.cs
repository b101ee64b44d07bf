/*
 * Contract to credit or debit a deposit for a payment within a user session, each returning a
 * DepositVaultResponse.
 */
using Renrotec.DAL.DTO.Interface;
using Renrotec.DAL.DTO.Payments;
using Renrotec.Common.Session;

namespace Renrotec.PaymentProcessor
{
    public interface IDepositController
    {
        DepositVaultResponse Credit(Payment payment, UserSession userSession);
        DepositVaultResponse Debit(Payment payment, UserSession userSession);
    }
}
