/*
 * Regular, overtime, double time and total pay, all held as decimal amounts.
 */
namespace CyvoFen.Core.DTO.Reporting.Labor
{
    public interface IPayRecord
    {
        decimal RegularPay { get; set; }
        decimal OvertimePay { get; set; }
        decimal DoubleTimePay { get; set; }
        decimal TotalPay { get; set; }
    }
}
