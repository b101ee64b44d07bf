/*
 * Regular, overtime, doubletime and total hours, held as double rather than decimal.
 */
namespace CyvoFen.Core.DTO.Reporting.Labor
{
    public interface IHoursRecord
    {
        double RegularHours { get; set; }
        double OvertimeHours { get; set; }
        double DoubletimeHours { get; set; }
        double TotalHours { get; set; }
    }
}
