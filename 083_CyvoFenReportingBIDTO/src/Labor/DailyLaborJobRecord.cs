/*
 * One job's shift on a business day. It inherits the hour and pay fields of TimeAndPay and adds
 * clock-in and clock-out data, break logs and a keyed set of TimeAndPay splits. It works out
 * worked hours from the clock times.
 */
using System;
using System.Collections.Generic;
using CyvoFen.Reporting.BI.DTO.TimeClock;

namespace CyvoFen.Reporting.BI.DTO.Labor
{
    public class DailyLaborJobRecord : TimeAndPay
    {
        public DateTime BusinessDate;
        public int DayNumber;
        public Guid JobId;
        public decimal Rate;
        public DateTime InTime;
        public DateTime OutTime;
        public decimal DeclaredTip;
        public bool StillOnClock;
        public Dictionary<int, TimeAndPay> HourlyTimeAndPay = new Dictionary<int, TimeAndPay>();
        public Guid ClockInId;
        public Guid ClockOutId;
        public List<BreakNotification> BreakLogs = new List<BreakNotification>();
        public int UnpaidBreaks;
        /// <summary>
        /// Hours between InTime and OutTime; when IsForTimeKeeping is set, UnpaidBreakTimespan is
        /// subtracted first. Example: 09:00 to 17:00 with a 30-minute unpaid break gives 7.5 with
        /// the flag set, or 8 without it.
        /// </summary>
        public decimal EarnedTime
        {
            get
            {
                if (IsForTimeKeeping)
                    return (decimal)(OutTime.Subtract(InTime).TotalDays - UnpaidBreakTimespan.TotalDays) * 24;
                return (decimal)((OutTime - InTime).TotalDays * 24); // hours
            }
        }
        public TimeSpan UnpaidBreakTimespan = new TimeSpan();
        public bool IsForTimeKeeping;
    }
}
