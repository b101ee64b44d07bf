
/*
 * Returns the receipt with a flag that tells whether adding it succeeded.
 */
namespace Renrotec.OrderManagement.Data.WebOrdering
{
    using DAL.DTO.Payments;
    public class WebOrderingAddPaymentReceiptResponse
    {
        public Receipt Receipt { get; set; }
        public bool Succeeded { get; set; }
    }
}
