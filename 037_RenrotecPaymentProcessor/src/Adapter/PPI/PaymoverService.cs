using Paygateway;

namespace Renrotec.PaymentProcessor.Adapter.PPI
{
    /// <summary>
    /// The live implementation. Every field is copied from the gateway response, so a field added
    /// here must also be set in PaymoverSimulator or it stays at its default in simulator mode.
    /// </summary>
    public class PaymoverService : IPaymoverService
    {
        /// <summary>
        /// Sends CreditCardRequest Transaction
        /// </summary>
        /// <param name="request">The CreditCardRequest</param>
        /// <param name="token">The account token</param>
        /// <returns>CreditCardResponse</returns>
        public CreditCardResponse SendCreditCardTransaction(Paygateway.CreditCardRequest request, string token)
        {       
            // The cast assumes doTransaction returns the Paygateway credit card type for a credit
            // card request; a different type throws InvalidCastException to the caller.
            var mapper = (Paygateway.CreditCardResponse)TransactionClient.doTransaction(request, token);
 
            return new CreditCardResponse
                       {
                           ResponseCode = mapper.getResponseCode(),
                           ResponseCodeText = mapper.getResponseCodeText(),
                           RetryRecommended = mapper.getRetryRecommended(),
                           SecondaryResponseCode = mapper.getSecondaryResponseCode(),
                           TimeStamp = mapper.getTimeStamp(),
                           AuthorizedAmount = mapper.getAuthorizedAmount(),
                           AvsCode = mapper.getAvsCode(),
                           BankApprovalCode = mapper.getBankApprovalCode(),
                           BankTransactionId = mapper.getBankTransactionId(),
                           BatchId = mapper.getBatchId(),
                           CapturedAmount = mapper.getCapturedAmount(),
                           CaptureReferenceId = mapper.getCaptureReferenceId(),
                           CreditCardVerificationResponse = mapper.getCreditCardVerificationResponse(),
                           CreditedAmount = mapper.getCreditedAmount(),
                           IsoCode = mapper.getIsoCode(),
                           ManageUntil = mapper.getManageUntil(),
                           MpdResponseCode = mapper.getMpdResponseCode(),
                           MpdResponseCodeText = mapper.getMpdResponseCodeText(),
                           OrderId = mapper.getOrderId(),
                           OriginalAuthorizedAmount = mapper.getOriginalAuthorizedAmount(),
                           PayerAuthenticationResponse = mapper.getPayerAuthenticationResponse(),
                           PayerIdentifier = mapper.getPayerIdentifier(),
                           ReferenceId = mapper.getReferenceId(),
                           RemainingBalance = mapper.getRemainingBalance(),
                           RequestedAmount = mapper.getRequestedAmount(),
                           State = mapper.getState(),
                           TimeStampCreated = mapper.getTimeStampCreated()
                       };
        }

        /// <summary>
        /// Sends GiftCardRequest Transaction
        /// 
        /// ChargeType – The type of transaction to be submitted. Valid values include these:
        /// 
        /// Balance Inquiry - SVC_GET_BALANCE
        /// Activation - SVC_ACTIVATE
        /// Redemption - SVC_REDEEM
        /// Reload - SVC_RELOAD
        /// Pan – The gift card number.
        /// 
        /// PersonalIdentificationNumber –The PIN number associated with the gift card.
        /// 
        /// ChargeTotal – Enter a request amount if the ChargeType is either SVC_ACTIVATE, SVC_RELOAD, or SVC_REDEEM. If the ChargeType is SVC_GET_BALANCE, then pass 0.
        /// </summary>
        /// <param name="request">The GiftCardRequest</param>
        /// <param name="token">The account token</param>
        /// <returns>GiftCardResponse</returns>
        public GiftCardResponse SendGiftCardTransaction(GiftCardRequest request, string token)
        {
            // Same cast assumption as the credit card path. This method does not catch errors;
            // GiftCardGateway catches them.
            var mapper = (Paygateway.GiftCardResponse)TransactionClient.doTransaction(request, token);

            return new GiftCardResponse
            {
                ResponseCode = mapper.getResponseCode(),
                ResponseCodeText = mapper.getResponseCodeText(),
                RetryRecommended = mapper.getRetryRecommended(),
                SecondaryResponseCode = mapper.getSecondaryResponseCode(),
                TimeStamp = mapper.getTimeStamp(),
                AccountCurrency = mapper.AccountCurrency,
                ApprovedAmount = mapper.ApprovedAmount,
                Pan = mapper.Pan,
                PersonalIdentificationNumber = mapper.PersonalIdentificationNumber,
                RemainingBalance = mapper.RemainingBalance,
                TransactionState = mapper.TransactionState
            };
        }
    }
}
