/*
 * A printable time card: a user's identity and pay period plus clock punches grouped in a
 * dictionary by business date, which the constructor creates empty.
 */
using System;
using System.Collections.Generic;

namespace CyvoFen.Core.DTO.Printing
{
    public class TimeCard
    {
        public TimeCard()
        {
            PunchesByBusinessDate = new Dictionary<DateTime, List<TimeClockPunch>>();
        }
        
        public string UserName { get; set; }

        public string UserNumber { get; set; }

        public DateTime PeriodStartDate { get; set; }

        public DateTime PeriodEndDate { get; set; }

        public Dictionary<DateTime, List<TimeClockPunch>> PunchesByBusinessDate { get; set; }
    }

    public class TimeClockPunch
    {
        public DateTime BusinessDate { get; set; }
        public string JobName { get;  set; }
        public DateTime TimeIn { get;  set; }
        /// <summary>
        /// Null when the punch has no time out; PunchTotalHours is stored as given, not computed
        /// from TimeIn and TimeOut here.
        /// </summary>
        public DateTime? TimeOut { get;  set; }
        public decimal DeclaredTip { get; set; }
        public double PunchTotalHours { get; set; }
        public bool IsAdjustment { get; set; }
        public bool IsDeleted { get; set; }
    }
}
