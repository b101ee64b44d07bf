/*
 * Plain holders for printed employee schedules: one break notification record, a user's
 * notifications over a period grouped by business date, and a user's shift schedules over a
 * period. Both user-level constructors create empty collections so callers can add entries without
 * null checks.
 */
using System;
using System.Collections.Generic;
using CyvoFen.Core.DTO.Reporting.Labor;

namespace CyvoFen.Core.DTO.Printing
{
    public class BreakNotification
    {

        public DateTime BusinessDate { get; set; }
        
        public string NotificationType { get; set; }
        
        public int BreakType { get; set; }
        
        public DateTime NotificationDateTime { get; set; }
        
        public String AcknowledgedBy { get; set; }
        
        public String BreakLabel { get; set; }

    }

     
    public class UserBreakNotifications
    {

        public UserBreakNotifications()
        {
            BreakNotifsByBusinessDate = new Dictionary<DateTime, List<BreakNotification>>();
        }

   

        public string UserName { get; set; }

        public string UserNumber { get; set; }

        public DateTime PeriodStartDate { get; set; }

        public DateTime PeriodEndDate { get; set; }

        /// <summary>
        /// Dictionary keys compare by exact DateTime ticks, so a business date carrying a time of
        /// day is a different key from the same day at midnight.
        /// </summary>
        public Dictionary<DateTime, List<BreakNotification>> BreakNotifsByBusinessDate { get; set; }

    }


    public class UserShiftSchedule
    {

        public UserShiftSchedule()
        {
            ShiftSchedules = new List<ShiftSchedule>();
        }

        public string UserName { get; set; }

        public string UserNumber { get; set; }

        public DateTime PeriodStartDate { get; set; }

        public DateTime PeriodEndDate { get; set; }

        public List<ShiftSchedule> ShiftSchedules { get; set; }


    }


}
