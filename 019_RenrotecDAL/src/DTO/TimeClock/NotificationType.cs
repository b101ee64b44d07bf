/*
 * Time clock notification kinds, without serialization attributes.
 */
using System.Xml.Serialization;

namespace Renrotec.DAL.DTO.TimeClock
{
    public enum NotificationType
    {
        Warning,       
        Alert,        
        ActionTaken,
        /// <summary>
        /// Explicit numbering starts at 3, right after ActionTaken's implicit 2, so no two members
        /// share a value.
        /// </summary>
        Accountable = 3,
        BreakAlert = 4,
        BreakSkipped = 5,
        BreakTimeExpired = 6,
        ClockOut = 7,
        ClockOutWarning = 8,
        Logging = 9,
        Reminder = 10,
        ScheduleStartNotification = 11,
        ScheduleEndNotification = 12,
        UnScheduledNotification = 13
    }
}
