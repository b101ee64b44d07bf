/*
 * Holds one clock or break record: its in and out times, the punch and break ids it refers to, its
 * break type, timestamps and the break notifications attached to it.
 */
using System;
using System.Collections.Generic;
using Renrotec.DAL.DTO.TimeClock;

namespace Renrotec.TimeClockManagement.DTO
{
    public class TimeLog
    {
        public DateTime ClockInTime { get; set; }
        public Guid TimeInPunchId { get; set; }
        public int BreakId { get; set; }
        public Guid ClockInPunchId { get; set; }
        public DateTime ClockOutTime { get; set; }
        public BreakType BreakType { get; set; }
        public DateTime TimeStamp { get; set; }
        public DateTime ActualBreakStart { get; set; }
        public List<BreakNotification> BreakNotifications { get; set; }
    }
}
