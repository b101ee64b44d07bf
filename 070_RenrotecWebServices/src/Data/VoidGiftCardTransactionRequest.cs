/*
 * Extends the gift card transaction request with the identifiers of the transaction to void.
 */
namespace Renrotec.WebServices.Data
{
    public class VoidGiftCardTransactionRequest : GiftCardTransactionRequest
    {
        public int? TransactionNumber { get; set; }
        public string AuthorizationCode { get; set; }
        public string ReferenceCode { get; set; }
    }
}
