/*
 * Posts a payment to a deposit vault through VaultManager.Instance, as either a credit or a debit.
 * Both methods follow one path. They reject a payment whose PaymentId or CheckId is empty, then
 * send a request for Amount + TipAmount under the payment's VaultReferenceId. Finally they copy
 * the vault's answer onto a DepositVaultResponse and onto the payment's status fields. An approved
 * answer marks the payment Completed. A declined or null answer marks the transaction failed and
 * sets PaymentStatus to Approved.
 */
namespace Renrotec.PaymentProcessor.Adapter.PhoenixDepositVault
{
    using DAL.DTO.Payments;
    using DAL.DTO.Vault;
    using TransactionType = DAL.DTO.Vault.TransactionType;
    using VaultManagement;
    using Common.Session;
    using System;

    /// <summary>
    /// Controller that handles deposit operations on payment.
    /// </summary>
    public class DepositController : IDepositController
    {
        /// <summary>
        /// Credits the specified payment.
        /// </summary>
        /// <param name="payment">The payment.</param>
        /// <param name="userSession">The user session.</param>
        /// <returns>Transaction result of the crediting operation on the payment</returns>
        public DepositVaultResponse Credit(Payment payment, UserSession userSession)
        {
            // Both checks run before any vault call. Each throws ArgumentException with the
            // property name as its message.
            if (payment.PaymentId == Guid.Empty)
            {
                throw new ArgumentException("PaymentId");
            }

            if (payment.CheckId == Guid.Empty)
            {
                throw new ArgumentException("CheckId");
            }

            // PaymentInfo is set to the payment passed in, and the status writes below go through
            // it.
            var authorizationResult = new DepositVaultResponse
            {
                Type = TransactionType.CreditVault,
                PaymentInfo = payment,
            };

            // The requested amount includes the tip: Amount 20.00 plus TipAmount 3.00 requests
            // 23.00. Each call gets its own TransactionRequestId, and ObjectId ties the request to
            // the payment.
            var creditVaultRequest = new CreditRequest
                {
                    TransactionRequestId = Guid.NewGuid(),
                    CheckId = payment.CheckId,
                    RequestedAmount = payment.Amount + payment.TipAmount,
                    ObjectId = payment.PaymentId
                };

            var response = VaultManager.Instance.Credit(payment.VaultReferenceId, creditVaultRequest, userSession);

            // There are three outcomes: approved, any other status, or no response at all.
            if (response != null)
            {
                if (response.Status == TransactionStatus.Approved)
                {
                    authorizationResult.PaymentInfo.TransactionStatus = TransactionState.CreditVaultSucceeded;
                    authorizationResult.PaymentInfo.PaymentStatus = AuthorizationStatus.Completed;

                    // The result reports the vault's TransactionId and ApprovedAmount, not the
                    // amount requested.
                    authorizationResult.ReferenceCode = response.TransactionId.ToString();
                    authorizationResult.Balance = response.Balance;
                    authorizationResult.Amount = response.ApprovedAmount;
                    authorizationResult.Message = response.Status.ToString();
                    authorizationResult.Succeeded = true;

                }
                else
                {
                    // Any status other than Approved still copies the reference, balance and
                    // amount. Message carries the status name, so the caller can tell declines
                    // apart.
                    authorizationResult.PaymentInfo.TransactionStatus = TransactionState.CreditVaultFailed;
                    authorizationResult.PaymentInfo.PaymentStatus = AuthorizationStatus.Approved;

                    authorizationResult.ReferenceCode = response.TransactionId.ToString();
                    authorizationResult.Balance = response.Balance;
                    authorizationResult.Amount = response.ApprovedAmount;
                    authorizationResult.Message = response.Status.ToString();
                    authorizationResult.Succeeded = false;

                }
            }
            else
            {
                // With no response, ReferenceCode is Guid.Empty as text, and Balance and Amount
                // stay at their defaults.
                authorizationResult.PaymentInfo.TransactionStatus = TransactionState.CreditVaultFailed;
                authorizationResult.PaymentInfo.PaymentStatus = AuthorizationStatus.Approved;

                authorizationResult.ReferenceCode = Guid.Empty.ToString();
                authorizationResult.Message = "Null response";
                authorizationResult.Succeeded = false;
            }

            return authorizationResult;
        }

        /// <summary>
        /// Debits the specified payment.
        /// </summary>
        /// <param name="payment">The payment.</param>
        /// <param name="userSession">The user session.</param>
        /// <returns>Transaction result of the debiting operation on the payment</returns>
        public DepositVaultResponse Debit(Payment payment, UserSession userSession)
        {
            if (payment.PaymentId == Guid.Empty)
            {
                throw new ArgumentException("PaymentId");
            }

            if (payment.CheckId == Guid.Empty)
            {
                throw new ArgumentException("CheckId");
            }

            var vaultResult = new DepositVaultResponse()
            {
                Type = TransactionType.DebitVault,
                PaymentInfo = payment,
            };

            // Debits the reserve 
            var debitVaultRequest = new DebitRequest
            {
                TransactionRequestId = Guid.NewGuid(),
                CheckId = payment.CheckId,
                RequestedAmount = payment.Amount + payment.TipAmount,
                ObjectId = payment.PaymentId
            };

            // Mirrors Credit but calls DebitVault, and it maps the outcomes to DebitVaultSucceeded
            // or DebitVaultFailed.
            var response = VaultManager.Instance.DebitVault(payment.VaultReferenceId, debitVaultRequest, userSession);

            if (response != null)
            {
                if (response.Status == TransactionStatus.Approved)
                {
                    vaultResult.PaymentInfo.TransactionStatus = TransactionState.DebitVaultSucceeded;
                    vaultResult.PaymentInfo.PaymentStatus = AuthorizationStatus.Completed;

                    vaultResult.ReferenceCode = response.TransactionId.ToString();
                    vaultResult.Balance = response.Balance;
                    vaultResult.Amount = response.ApprovedAmount;
                    vaultResult.Message = response.Status.ToString();
                    vaultResult.Succeeded = true;

                }
                else
                {
                    vaultResult.PaymentInfo.TransactionStatus = TransactionState.DebitVaultFailed;
                    vaultResult.PaymentInfo.PaymentStatus = AuthorizationStatus.Approved;

                    vaultResult.ReferenceCode = response.TransactionId.ToString();
                    vaultResult.Balance = response.Balance;
                    vaultResult.Amount = response.ApprovedAmount;
                    vaultResult.Message = response.Status.ToString();
                    vaultResult.Succeeded = false;

                }
            }
            else
            {
                // As in Credit, a null response leaves Balance and Amount unset, and PaymentStatus
                // is set to Approved.
                vaultResult.PaymentInfo.TransactionStatus = TransactionState.DebitVaultFailed;
                vaultResult.PaymentInfo.PaymentStatus = AuthorizationStatus.Approved;

                vaultResult.ReferenceCode = Guid.Empty.ToString();
                vaultResult.Message = "Null response";
                vaultResult.Succeeded = false;
            }


            return vaultResult;
        }
    }
}
