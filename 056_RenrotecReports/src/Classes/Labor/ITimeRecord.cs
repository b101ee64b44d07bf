/*
 * Job name plus clock-in and clock-out dates and times, all kept as strings.
 */
namespace Renrotec.Reports.Classes.Labor
{
    public interface ITimeRecord
    {
        string JobName { get; set; }
        string ClockInDate { get; set; }
        string ClockInTime { get; set; }
        string ClockOutTime { get; set; }
        string ClockOutDate { get; set; }
    }
}
