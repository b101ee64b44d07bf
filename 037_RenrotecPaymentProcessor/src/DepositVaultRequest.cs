/*
 * Pairs a payment with the vault transaction type; the alias makes sure that Type is the Vault
 * TransactionType.
 */
using Renrotec.DAL.DTO.Payments;
using Renrotec.DAL.DTO.Vault;
using TransactionType = Renrotec.DAL.DTO.Vault.TransactionType;

namespace Renrotec.PaymentProcessor
{
    public class DepositVaultRequest
    {
        public Payment PaymentInfo { get; set; }
        public TransactionType Type { get; set; }
    }
}
