/*
 * Plain data holder for card-brand payment, total charge and tip amounts plus a quantity; it has
 * no behavior.
 */
namespace CyvoFen.Reporting.Domain.ReportBuilder
{
    public class MediaPaymentListingSummary
    {
        public string CardBrand { get; set; }
        public decimal PaymentAmount { get; set; }
        public decimal TotalChargeAmount { get; set; }
        public decimal TipAmount { get; set; }
        public int Quantity { get; set; }
    }
}
