/*
 * One week of labor built from DailyLaborRecord entries. Weekly totals are stored fields, while
 * the daily overtime figures are summed from the day list each time they are read.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace CyvoFen.Reporting.BI.DTO.Labor
{
    public class WeeklyLaborRecord
    {
        public List<DailyLaborRecord> DailyLaborRecords = new List<DailyLaborRecord>();
        public int DaysWorked;
        public decimal DoubleTime;
        public decimal EarnedTime;
        public decimal OverTime1;
        public decimal RegularTime;
        public decimal SeventhDay1;
        public decimal SeventhDay2;
        public decimal DeclaredTip;
        public int WeekNumber;
        public DateTime WeekStartDate;
        /// <summary>
        /// Seventh-day hours roll into the weekly totals: OverTime1 of 2 and SeventhDay1 of 3 give
        /// 5 overtime hours. The next property builds double time from DoubleTime and SeventhDay2
        /// in the same way.
        /// </summary>
        public decimal WeeklyOvertimeHours { get { return OverTime1 + SeventhDay1; } }
        public decimal WeeklyDoubletimeHours { get { return DoubleTime + SeventhDay2; } }
        public decimal WeeklySeventhDay1 { get { return SeventhDay1; } }
        public decimal WeeklySeventhDay2 { get { return SeventhDay2; } }
        /// <summary>
        /// Sums OverTime1 across the days through their OvertimeHours alias, and an empty list
        /// gives 0. The next property does the same with OverTime2.
        /// </summary>
        public decimal DailyOvertimeHours { get { return DailyLaborRecords.Count == 0 ? 0 : DailyLaborRecords.Sum(o => o.OvertimeHours); } }
        public decimal DailyOvertime2Hours { get { return DailyLaborRecords.Count == 0 ? 0 : DailyLaborRecords.Sum(o => o.DoubletimeHours); } }
        public decimal EarnedHours { get { return EarnedTime; } }
        /// <summary>
        /// EarnedTime is in hours, so 7.5 becomes 450 minutes.
        /// </summary>
        public decimal EarnedMinutes { get { return EarnedTime * 60M; } }
    }
}
