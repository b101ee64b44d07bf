/*
 * Works out a user's break state from two TimeLog lists, shifts and breaks, together with
 * BreakSettings. Shift returns ShiftList sorted by ClockInTime as a new list on each read, so
 * every Shift.Last() is the latest clock-in. NextBreak1Time and NextBreak2Time come from
 * GetNextBreakTime, which counts whole break intervals from the open shift's clock-in or from a
 * break return. The warning and alert properties move those times back by configured minutes and
 * compare them with DateTime.Now. Every value is recomputed on each read, and nothing is cached.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Renrotec.DAL;
using Renrotec.DAL.DTO.TimeClock;
using User = Renrotec.DAL.User;

namespace Renrotec.TimeClockManagement.DTO
{
    public class WorkShiftSummary
    {
        /// <summary>
        /// Kept in insertion order; the Shift property gives the clock-in order that the break
        /// logic relies on.
        /// </summary>
        public List<TimeLog> ShiftList;        

        /// <summary>
        /// Settings is dereferenced without null checks by the break-type, interval, label and
        /// warning members, so it must be set before any of them is read.
        /// </summary>
        public WorkShiftSummary(BreakSettings settings)
        {
            Settings = settings;
            ShiftList = new List<TimeLog>();            
            Breaks = new List<TimeLog>();
        }

        public BreakSettings Settings { get; set; }
        public Guid UserId { get; set; }


        #region Break (1 & 2) indexed methods /properties

        /// <summary>
        /// Any id other than 1 is treated as break 2; for example, 0 or 3 returns Break2Type.
        /// </summary>
        public BreakType GetBreakType(int breakId)
        {
            return breakId == 1 ? Break1Type : Break2Type;
        }


        private BreakType Break1Type => Settings.Break1IsPaid ? BreakType.Paid: BreakType.Unpaid;


        private BreakType Break2Type => Settings.Break2IsPaid ? BreakType.Paid : BreakType.Unpaid;


        /// <summary>
        /// True only when the job of the latest shift's clock-in punch, fetched through
        /// TimeCardManager, is listed in Settings.BreakUsers; a null list, no shifts or a missing
        /// punch give false.
        /// </summary>
        public bool IsBreakUser
        {
            get
            {
                if (Settings.BreakUsers == null || !Shift.Any())
                    return false;

                Punch clockInPunch = TimeCardManager.Instance.GetPunch(Shift.Last().ClockInPunchId);
                if (clockInPunch != null && Settings.BreakUsers.Contains(clockInPunch.JobId))
                    return true;

                return false;
            }
        }

        public DateTime BusinessDateTime { get; set; }

        /// <summary>
        /// Each read sorts and copies ShiftList through Shift only to count it.
        /// </summary>
        public int NumberOfShifts => Shift.Count;
        
        public List<TimeLog> Shift
        {
            get => ShiftList.OrderBy(s => s.ClockInTime).ToList();
            set => ShiftList = value;
        }

        public List<TimeLog> Breaks { get; set; }

        /// <summary>
        /// An open record is marked by default(DateTime): a shift with no ClockOutTime is still
        /// running, and a break with no ClockInTime has not been returned from.
        /// </summary>
        public bool IsClockedIn => Shift.Count > 0 && Shift.Last().ClockOutTime == default(DateTime);

        public bool IsOnBreak => Breaks.Count > 0 && Breaks.Last().ClockInTime == default(DateTime);

        /// <summary>
        /// Only an open latest shift yields a time; default(DateTime) otherwise means no break is
        /// due, and callers test for that value.
        /// </summary>
        public DateTime NextBreak1Time
        {
            get
            {
                if (NumberOfShifts > 0)
                {
                    if (Shift.Last().ClockOutTime == default(DateTime))
                    {
                        return GetNextBreakTime(Shift.Last().ClockInTime, 1);
                    }
                }
                return default(DateTime);
            }
        }

        /// <summary>
        /// The non-clock-out path needs at least one notification for the break, because Last() on
        /// an empty list throws.
        /// </summary>
        public DateTime GetBreakSchedule(int breakId, bool isClockOut)
        {
            if (isClockOut)
                return breakId == 1 ? NextBreak1Time : NextBreak2Time;
            return breakId == 1 ? Break1Notifications.Last().Schedule : Break2Notifications.Last().Schedule;
        }

        public DateTime NextBreak1Warning
        {
            get
            {
                if (!IsOnBreak)
                {
                    if (!NextBreak1Time.Equals(default(DateTime)))
                    {
                        // Subtracting minutes from a time closer to DateTime.MinValue than the
                        // warning span would throw, so such times are returned as they are;
                        // otherwise, with a 10-minute warning and a 12:00 break, the warning is
                        // 11:50.
                        return NextBreak1Time < DateTime.MinValue.AddMinutes(Settings.BreakViolationWarningTimeInMinutes) ? NextBreak1Time : NextBreak1Time.AddMinutes(-Settings.BreakViolationWarningTimeInMinutes);                        
                    }
                }
                return default(DateTime);
            }
        }

        public bool Break1WarningBreached
        {
            get
            {
                // Stays true from the warning moment on; for example, a warning at 11:50 and a
                // current time of 11:55 give true, while a default warning (on break or no open
                // shift) gives false.
                return (!NextBreak1Warning.Equals(default(DateTime)) && DateTime.Now >= NextBreak1Warning);
            }
        }

        /// <summary>
        /// A paid break also counts as ready when the other break is unpaid and taken; for example,
        /// with break 1 paid and break 2 unpaid and taken, IsForNextBreak(1) is true even if break
        /// 1 is not.
        /// </summary>
        public bool IsForNextBreak(int breakId)
        {
            if (!GetBreakType(breakId).Equals(BreakType.Unpaid))
            {
                bool isOtherBreakForNextBreak = false;
                int otherBreakId = breakId == 1 ? 2 : 1;
                if (GetBreakType(otherBreakId).Equals(BreakType.Unpaid) && IsBreakTaken(otherBreakId))
                {
                    isOtherBreakForNextBreak = true;
                }
                return IsBreakTaken(breakId) || isOtherBreakForNextBreak;
            }
            return IsBreakTaken(breakId);
        }

        /// <summary>
        /// Counts completed breaks for this id (both out and in times set) and compares that with
        /// the number of ClockOutWarning notifications for it; 2 and 2 give true, and so do 0 and
        /// 0.
        /// </summary>
        public bool IsBreakTaken(int breakId)
        {
            int completedBreakAlertCount =
                Breaks.Where(
                            s =>
                                s.ClockOutTime != default(DateTime) && s.ClockInTime != default(DateTime) && s.BreakId == breakId)
                        .Count();

            int breakAlertCount =
                (breakId == 1)
                    ? Break1Notifications.Where(
                            s => s.NotificationType.Equals(NotificationType.ClockOutWarning))
                        .Count()
                    : Break2Notifications.Where(
                            s => s.NotificationType.Equals(NotificationType.ClockOutWarning))
                        .Count();

            return (completedBreakAlertCount == breakAlertCount);
        }

        public bool Break1AlertBreached
        {
            get
            {
                if (NextBreak1Time.Equals(default(DateTime)))
                {
                    return false;
                }

                // The alert window opens Break1WarningMinutes before the break, with the same
                // guard against going below DateTime.MinValue as the warning properties.
                DateTime break1Window = NextBreak1Time < DateTime.MinValue.AddMinutes(Settings.Break1WarningMinutes) ? NextBreak1Time : NextBreak1Time.AddMinutes(-Settings.Break1WarningMinutes);
                
                // A break counts for this slot only if its ActualBreakStart equals NextBreak1Time
                // exactly; GetNextBreakTime drops milliseconds so that stored start times can
                // match.
                bool isBreakTaken = Breaks.Aggregate(false, (current, b) => current || (b.ActualBreakStart == NextBreak1Time && b.BreakId == 1));

                // For example, with a break at 14:00, 15 warning minutes and no matching break
                // record, this turns true at 13:45.
                return (!NextBreak1Time.Equals(default(DateTime))) && (!isBreakTaken) && (DateTime.Now >= break1Window);
            }
        }

        public DateTime NextBreak2Time
        {
            get
            {
                if (NumberOfShifts > 0)
                {
                    if (Shift.Last().ClockOutTime == default(DateTime))
                    {
                        return GetNextBreakTime(Shift.Last().ClockInTime, 2);
                    }
                }
                return default(DateTime);
            }
        }

        public DateTime NextBreak2Warning
        {
            get
            {
                if (!IsOnBreak)
                {
                    if (!NextBreak2Time.Equals(default(DateTime)))
                    {
                        return NextBreak2Time < DateTime.MinValue.AddMinutes(Settings.BreakViolationWarningTimeInMinutes) ? NextBreak2Time : NextBreak2Time.AddMinutes(-Settings.BreakViolationWarningTimeInMinutes);
                    }
                }

                return default(DateTime);
            }
        }

        public bool Break2WarningBreached
        {
            get
            {
                return (!NextBreak2Warning.Equals(default(DateTime)) && DateTime.Now >= NextBreak2Warning);
            }
        }

        public bool Break2AlertBreached
        {
            get
            {
                if (NextBreak2Time.Equals(default(DateTime)))
                {
                    return false;
                }

                // Same window rule as break 1, using Break2WarningMinutes.
                DateTime break2Window = NextBreak2Time < DateTime.MinValue.AddMinutes(Settings.Break2WarningMinutes) ? NextBreak2Time : NextBreak2Time.AddMinutes(-Settings.Break2WarningMinutes);
                
                bool isBreakTaken = Breaks.Aggregate(false, (current, b) => current || (b.ActualBreakStart == NextBreak2Time && b.BreakId == 2));

                return (!NextBreak2Time.Equals(default(DateTime))) && (!isBreakTaken) && (DateTime.Now >= break2Window);
            }
        }

        /// <summary>
        /// Flattens break-1 notifications from every shift in clock-in order into a new list;
        /// shifts with a null notification list add nothing.
        /// </summary>
        public List<BreakNotification> Break1Notifications
        {
            get
            {
                List<BreakNotification> break1Notifications = new List<BreakNotification>();
                foreach (TimeLog shift in Shift)
                {
                    break1Notifications.AddRange(shift.BreakNotifications != null
                        ? shift.BreakNotifications.Where(s => s.BreakId == 1).ToList()
                        : new List<BreakNotification>());
                }
                return break1Notifications;
            }
        }

        public List<BreakNotification> Break2Notifications
        {
            get
            {
                List<BreakNotification> break2Notifications = new List<BreakNotification>();
                foreach (TimeLog shift in Shift)
                {
                    break2Notifications.AddRange(shift.BreakNotifications != null
                        ? shift.BreakNotifications.Where(s => s.BreakId == 2).ToList()
                        : new List<BreakNotification>());
                }
                return break2Notifications;
            }
        }


        /// <summary>
        /// Any id other than 1 returns the break 2 label.
        /// </summary>
        public string GetBreakName(int breakId)
        {
            return breakId == 1 ? Settings.Break1Label : Settings.Break2Label;
        }
        #endregion


        /// <summary>
        /// Manager messages add the user name looked up from UserId, which is empty if the lookup
        /// fails. Times use the current culture's short time format, and ClockOut and any other
        /// type give an empty string.
        /// </summary>
        public string GetMessage(NotificationType breakAlertType, int breakId, bool managerMessage)
        {
            string message = string.Empty;
            
            switch (breakAlertType)
            {
                case NotificationType.ClockOutWarning:
                    if (managerMessage)
                    {
                        message = string.Format("{0} for {1} is at {2}",
                            breakId == 1 ? Settings.Break1Label : Settings.Break2Label,
                            GetUserName(UserId),
                            breakId == 1 ? NextBreak1Time.ToShortTimeString() : NextBreak2Time.ToShortTimeString());
                    }
                    else
                    {
                        message = string.Format("{0} is at {1}",
                            breakId == 1 ? Settings.Break1Label : Settings.Break2Label,
                            breakId == 1 ? NextBreak1Time.ToShortTimeString() : NextBreak2Time.ToShortTimeString());
                    }
                    break;
                case NotificationType.BreakAlert:
                    if (managerMessage)
                    {
                        message = string.Format("{0} should take a {1}",
                            GetUserName(UserId), breakId == 1 ? Settings.Break1Label : Settings.Break2Label);
                    }
                    else
                    {
                        message = string.Format("You may now take your {0}. Break is at {1}!",
                            breakId == 1 ? Settings.Break1Label : Settings.Break2Label,
                            breakId == 1 ? NextBreak1Time.ToShortTimeString() : NextBreak2Time.ToShortTimeString());
                    }
                    break;
                case NotificationType.ClockOut:
                    message = string.Format("");
                    break;
            }
            return message;
        }

        #region Private Methods

        /// <summary>
        /// The count starts at clockInTime. If breaks exist and the last one is unpaid, it starts
        /// instead at that break's return time. If the last break is paid, it starts at the latest
        /// break whose type matches the requested break's type. When no such break exists,
        /// Last(predicate) throws, the exception is swallowed, and the clock-in time stays.
        /// </summary>
        private DateTime GetNextBreakTime(DateTime clockInTime, int breakId)
        {
            if (Breaks.Count > 0)
            {
                if (GetBreakType(Breaks.Last().BreakId).Equals(BreakType.Unpaid))
                {
                    clockInTime = Breaks.Last().ClockInTime;
                }
                else
                {
                    BreakType bType = GetBreakType(breakId);
                    try
                    {
                        TimeLog paidBreak = Breaks.Last(s => s.BreakType.Equals(bType));
                        if (paidBreak != null)
                        {
                            clockInTime = paidBreak.ClockInTime;
                        }
                    }
                    catch (Exception)
                    {
                    }
                }
            }

            // Elapsed time since the chosen start is cut into whole intervals of the configured
            // length for this break.
            var clockOutTimeSpan = DateTime.Now - clockInTime;
            int frequencySetting = (breakId == 1) ? Settings.Break1IntervalInMinutes : Settings.Break2IntervalInMinutes;
            int warningSetting = (breakId == 1) ? Settings.Break1WarningMinutes : Settings.Break2WarningMinutes;

            // For example, with a clock-in at 08:00, a 120-minute interval and a 15-minute
            // warning, at 10:10 elapsed is 130 minutes, giving 1 whole interval, so previous is
            // 10:00 and next is 12:00.
            int elapsedMinutes = (int)(clockOutTimeSpan.TotalMinutes / frequencySetting);
            int previousBreakMinutes = (elapsedMinutes) * frequencySetting;
            int nextBreakMinutes = (elapsedMinutes + 1) * frequencySetting;

            DateTime previousBreakTime = clockInTime.AddMinutes(previousBreakMinutes);
            DateTime nextBreakTime = clockInTime.AddMinutes(nextBreakMinutes);

            // In the first interval previousBreakMinutes is 0, so the start time itself is never
            // returned as a break.
            if (previousBreakMinutes > 0)
            {
                // The previous slot stays current until the warning span before the next one; in
                // the example its due time is 10:00 plus 105 minutes, 11:45, so 10:10 returns
                // 10:00 and 11:50 returns 12:00.
                DateTime previousBreakDueTime = previousBreakTime.AddMinutes((nextBreakTime.Subtract(previousBreakTime).TotalMinutes) - warningSetting);
                if (previousBreakDueTime >= DateTime.Now)
                {
                    // Milliseconds are removed so the result can equal ActualBreakStart values in
                    // the alert checks.
                    return previousBreakTime.AddMilliseconds(-previousBreakTime.Millisecond);
                }
            }

            return nextBreakTime.AddMilliseconds(-nextBreakTime.Millisecond);
        }

        /// <summary>
        /// Returns an empty string when the user is not found or the lookup throws, so message text
        /// never fails on a name.
        /// </summary>
        private static string GetUserName(Guid userId)
        {
            string userName = string.Empty;
            try
            {
                User user = new UserDal().SelectRecordById(userId);
                if (user != null)
                {
                    userName = user.UserName;
                }
            }
            catch (Exception)
            {
            }
            return userName;
        }

        /// <summary>
        /// Returns the job ids from the user's job rates, or an empty list when the user is missing
        /// or the lookup throws.
        /// </summary>
        private static List<Guid> GetUserJobs(Guid userId)
        {
            List<Guid> userJobIds = new List<Guid>();
            try
            {
                User user = new UserDal().SelectRecordById(userId);
                if (user != null)
                {
                    userJobIds = user.UserJobRates.Select(s => s.JobId).ToList();
                }
            }
            catch (Exception)
            {
            }
            return userJobIds;
        }
        #endregion
    }
}
