/*
 * Contract for regular, overtime, double-time and total pay, each a decimal.
 */
namespace Renrotec.Reports.Classes.Labor
{
    public interface IPayRecord
    {
        decimal RegularPay { get; set; }
        decimal OvertimePay { get; set; }
        decimal DoubleTimePay { get; set; }
        decimal TotalPay { get; set; }
    }
}
