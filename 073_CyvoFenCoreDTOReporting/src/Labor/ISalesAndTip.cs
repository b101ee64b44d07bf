/*
 * Credit card, gift card and declared tips, plus net sales, all held as decimals.
 */
namespace CyvoFen.Core.DTO.Reporting.Labor
{
    public interface ISalesAndTip
    {
        decimal CreditCardTips { get; set; }
        decimal GiftCardTips { get; set; }
        decimal DeclaredTips { get; set; }
        decimal NetSales { get; set; }
    }
}
