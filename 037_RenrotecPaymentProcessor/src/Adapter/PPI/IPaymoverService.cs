namespace Renrotec.PaymentProcessor.Adapter.PPI
{
    /// <summary>
    /// Paymover Service Proxy Object
    /// </summary>
    public interface IPaymoverService
    {
        /// <summary>
        /// Send a credit card transaction to Paymover
        /// </summary>
        /// <param name="request">Credit Card Request</param>
        /// <param name="token">Paymover authentication request</param>
        CreditCardResponse SendCreditCardTransaction(Paygateway.CreditCardRequest request, string token);

        /// <summary>
        /// Send a gift card transaction to paymover
        /// </summary>
        /// <param name="request">Gift Card Request</param>
        /// <param name="token">Paymover authentication request</param>
        /// <returns>Gift Card Response</returns>
        GiftCardResponse SendGiftCardTransaction(Paygateway.GiftCardRequest request, string token);
    }
}
