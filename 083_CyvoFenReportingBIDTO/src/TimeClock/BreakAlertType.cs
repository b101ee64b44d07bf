/*
 * Kinds of time-clock alert and notification, numbered 0 to 6 in order and carrying no
 * serialization attributes.
 */
namespace CyvoFen.Reporting.BI.DTO.TimeClock
{
    public enum BreakAlertType
    {
        BreakTimeNotification,
        BreakTimeAlert,
        ActionTaken,
        TimeLog,
        ScheduleStartNotification,
        ScheduleEndNotification,
        UnScheduledNotification,
    }
}
