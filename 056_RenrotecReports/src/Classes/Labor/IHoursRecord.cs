/*
 * Contract for regular, overtime, doubletime and total hours, each a double.
 */
namespace Renrotec.Reports.Classes.Labor
{
    public interface IHoursRecord
    {
        double RegularHours { get; set; }
        double OvertimeHours { get; set; }
        double DoubletimeHours { get; set; }
        double TotalHours { get; set; }
    }
}
