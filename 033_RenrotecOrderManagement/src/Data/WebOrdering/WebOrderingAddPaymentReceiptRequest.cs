/*
 * Request body that carries one payment receipt to add.
 */
namespace Renrotec.OrderManagement.Data.WebOrdering
{
    using DAL.DTO.Payments;
    public class WebOrderingAddPaymentReceiptRequest
    {
        public Receipt Receipt { get; set; }
    }
}
