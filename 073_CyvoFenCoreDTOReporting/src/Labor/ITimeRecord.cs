/*
 * Job name plus clock-in and clock-out dates and times, each held in a separate string.
 */
namespace CyvoFen.Core.DTO.Reporting.Labor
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
