/*
 * One business day's labor, grouping its DailyLaborJobRecord entries with stored regular,
 * overtime, weekly and seventh-day hour fields; nothing here sums the job records into those
 * fields.
 */
using System;
using System.Collections.Generic;

namespace CyvoFen.Reporting.BI.DTO.Labor
{
    public class DailyLaborRecord
    {
        public DateTime BusinessDate;
        public List<DailyLaborJobRecord> DailyLaborJobRecords = new List<DailyLaborJobRecord>();
        public int DayNumber;
        public decimal RegularTime;
        public decimal OverTime1;
        public decimal OverTime2;
        public decimal WeeklyOverTime;
        public decimal WeeklyDoubleTime;
        public decimal SeventhDay1;
        public decimal SeventhDay2;
        /// <summary>
        /// These are read-only aliases: OvertimeHours returns OverTime1 and DoubletimeHours returns
        /// OverTime2.
        /// </summary>
        public decimal RegularHours { get { return RegularTime; } }
        public decimal OvertimeHours { get { return OverTime1; } }
        public decimal DoubletimeHours { get { return OverTime2; } }
        /// <summary>
        /// Only the three daily fields count, and weekly and seventh-day hours are left out.
        /// Example: 8 regular + 2 overtime + 1 double time gives 11.
        /// </summary>
        public decimal EarnedHours { get { return RegularTime + OverTime1 + OverTime2; } }
        public decimal DeclaredTip;
    }
}
