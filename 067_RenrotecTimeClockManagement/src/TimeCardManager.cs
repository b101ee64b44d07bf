/*
 * Records and reads employee time-clock punches for one site server through PunchDal, storing each
 * punch as XML PunchData on a row and announcing each write with an UpdateClock command on
 * DataServiceBus. A process-wide singleton is built on first use of Instance; that step copies
 * site settings, migrates timecard files and active TimeCardSession rows into punch rows, then
 * starts a one-shot timer whose callback writes break reminder and accountable notifications and
 * schedules its next run. Pay-period time cards are assembled from punches, adding generated
 * read-only punches when a shift spans the period start. Schedule checks and break status read the
 * cache manager that StartBreakChecker stores, so that call must come before them.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.Threading;
using System.Threading.Tasks;
using Renrotec.Common;
using Renrotec.Common.Exceptions;
using Renrotec.Common.Utilities;
using Renrotec.Common.Utils;
using Renrotec.DAL.DTO;
using Renrotec.DAL.DTO.LaborSchedules;
using Renrotec.DAL.DTO.Roles;
using Renrotec.DAL.DTO.TimeClock;
using Renrotec.DAL.EntityFramework;
using Renrotec.DAL.EntityFramework.LocalDatabase;
using Renrotec.MoneyManagement;
using Renrotec.PrintEngine.PrintManagement;
using Renrotec.TimeClockManagement.DTO;
using log4net;
using System.Reactive.Disposables;
using Renrotec.CacheManagement;
using Renrotec.DAL.DTO.Sites;
using Renrotec.SessionManagement;
using Renrotec.SocketManagement;
using Renrotec.DataService.ServiceBus.Data.Labor;
using Renrotec.Common.Events;
using Punch = Renrotec.DAL.DTO.TimeClock.Punch;

namespace Renrotec.TimeClockManagement
{
    /// <summary>
    /// Serializable together with ISerializable lets BinaryFormatter rebuild a TimeCardManager from
    /// a timecard file during migration; the serialization constructor and GetObjectData below move
    /// the static singleton and _timeCards values rather than instance fields, so deserializing
    /// overwrites process-wide state.
    /// </summary>
    [Serializable]
    public sealed class TimeCardManager : ITimeCardManager, ISerializable
    {
        /// <summary>
        /// One logger shared by all static and instance members, named after this class.
        /// </summary>
        private static readonly ILog Log =
            LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// Maps an object id to a time stamp for LockObjectId. It is static, so every caller in the
        /// process shares one table, and the dictionary itself serves as the lock object, so reads
        /// and writes of it belong inside lock (_objectLocks).
        /// </summary>
        static Dictionary<Guid, DateTime> _objectLocks = new Dictionary<Guid, DateTime>();

        #region TimeCardManager member variables

        /// <summary>
        /// Per-user time cards keyed by user id; in this class it is filled only by the
        /// serialization constructor while a timecard file is deserialized, and then handed to
        /// InsertTimeCardPunches for migration.
        /// </summary>
        static Dictionary<Guid, TimeCard> _timeCards = new Dictionary<Guid, TimeCard>();

        /// <summary>
        /// Singleton reference returned by Instance. CreateInstance sets it, and a successful file
        /// migration replaces it with the object BinaryFormatter returns.
        /// </summary>
        private static TimeCardManager _timecardmanager;

        /// <summary>
        /// Taken by CreateInstance while Instance already holds SyncLock, so construction,
        /// migration and timer start run as one locked block.
        /// </summary>
        private static readonly object KeyTimeCardManager = new object();

        /// <summary>
        /// Site identifiers copied from ApplicationSettings in Initialize and stamped onto punch
        /// rows written by the create methods and by file migration; session-row migration uses the
        /// ids stored on each session instead.
        /// </summary>
        private static Guid _siteId;
        private static Guid _siteServerId;
        /// <summary>
        /// Read by GetDefaultAcknowledgmentStatus. As a static copied in Initialize, a later change
        /// to the server setting is not seen until a new instance is constructed.
        /// </summary>
        private static bool _requireStaffToAcknowledgeAdjustments;
        private static bool _reportsExcludeUnacknowledgedAdjustments;


        /// <summary>
        /// One-shot timer for CheckEmployeeBreakSchedule, created with period -1 and re-armed from
        /// the callback's finally block. A non-null value also tells StartBreakChecker that the
        /// checker already exists.
        /// </summary>
        static Timer _breakChecker;
        /// <summary>
        /// Milliseconds: 60 * 1000 = 60000, one minute, used as the first due time and as each
        /// re-arm delay.
        /// </summary>
        static int interval = 60 * 1000;
        private static ISessionManager _sessionManager;
        private static ISocketManager _socketManager;
        /// <summary>
        /// Source of BreakSettings, jobs, users and labor schedules. It is assigned only in
        /// StartBreakChecker, so any member that reads it before that call dereferences null.
        /// </summary>
        private static ICacheManager _cacheManager;
        private static TimeCardNotificationSubscription _timeCardNotifier;

        /// <summary>
        /// Read through the cache manager on each access, so a settings refresh in the cache is
        /// seen by the next break check without a restart.
        /// </summary>
        static BreakSettings BreakSettings => _cacheManager.BreakSettings;

        #endregion

        #region TimeCardManager Singleton

        /// <summary>
        /// Guards the double-checked creation in Instance.
        /// </summary>
        private static readonly object SyncLock = new object();

        public static TimeCardManager Instance
        {
            // Double-checked locking: the outer null test skips the lock once the singleton
            // exists, and the inner test stops a second thread that waited on the lock from
            // running CreateInstance again.
            get
            {
                // we want to lock the least amount possible
                if (_timecardmanager == null)
                {
                    lock (SyncLock)
                    {
                        if (_timecardmanager == null)
                        {
                            CreateInstance();
                        }
                    }
                }

                return _timecardmanager;
            }
        }

        /// <summary>
        ///     Initializes a new instance of the <see cref="TimeCardManager" /> class.
        /// </summary>
        private TimeCardManager()
        {
            // Only this private constructor calls Initialize; the serialization constructor does
            // not, so the statics it relies on keep the values loaded here.
            Initialize();
        }

        /// <summary>
        /// Loads site ids and adjustment settings into static fields; running again on a new
        /// instance overwrites them for the whole process.
        /// </summary>
        private void Initialize()
        {
            Log.Debug("TimeCard Manager:  Initialize called");
            _siteId = ApplicationSettings.ServerSite.SiteId;
            _siteServerId = ApplicationSettings.SiteServerId;
            _requireStaffToAcknowledgeAdjustments = ServerSystemSetting.RequireStaffToAcknowledgeAdjustments;
            _reportsExcludeUnacknowledgedAdjustments = ServerSystemSetting.ReportsExcludeUnacknowledgedAdjustments;
        }

        /// <summary>
        /// Runs under both locks. Order matters: the constructor loads _siteId and _siteServerId
        /// before the file migration stamps them on inserted rows, both migrations write punches
        /// before the break timer starts reading them, and an exception from a migration leaves the
        /// break timer unstarted and propagates out of Instance.
        /// </summary>
        private static void CreateInstance()
        {
            lock (KeyTimeCardManager)
            {
                _timecardmanager = new TimeCardManager();

                Log.Debug("TimeCard Manager: create instance");

                // May replace _timecardmanager with the deserialized object; the later steps use
                // only statics, so they do not depend on which object ends up as the singleton.
                UpgradeTimeCardSessionFileToPunchData();
                // Counts active TimeCardSession rows; zero skips the session migration.
                if (TimeCardSessionDataExists)
                {
                    Log.DebugFormat("TimeCardsSessionData found, upgrading data to PunchData");
                    UpgradeTimeCardSessionDataToPunchData();
                }

                // Passes whatever managers are already stored. If StartBreakChecker was called
                // earlier the timer exists and this call does nothing; otherwise the stored values
                // are used as they are, possibly null.
                StartBreakChecker(_sessionManager, _timeCardNotifier, _socketManager, _cacheManager);
            }
        }

        #endregion


        /// <summary>
        /// Stores the managers and starts the break timer on the first call only; later calls
        /// ignore all four arguments, so the managers cannot be replaced once the timer exists.
        /// </summary>
        public static void StartBreakChecker(ISessionManager sessionManager, TimeCardNotificationSubscription timeCardNotifier,
            ISocketManager socketManager, ICacheManager cacheManager)
        {
            if (_breakChecker == null)
            {
                _sessionManager = sessionManager;
                _timeCardNotifier = timeCardNotifier;
                _cacheManager = cacheManager;
                _socketManager = socketManager;
                // Due time 60000 ms and period -1: the callback fires once, and
                // CheckEmployeeBreakSchedule schedules each following run itself through Change.
                _breakChecker = new Timer(CheckEmployeeBreakSchedule, null, interval, -1);

                Log.Debug("Break service started.");
            }
        }

        /// <summary>
        /// Writes at most one notification of a given type per break schedule: it searches the last
        /// shift's clock-in notifications for one with the same type, break id and scheduled time,
        /// and inserts a new one only when none matches. Example: break 1 scheduled at 14:00 gets a
        /// Reminder on the first tick after the warning threshold; later ticks find that Reminder
        /// and write nothing, and once NextBreak1Time moves to a new time the next tick writes a
        /// fresh Reminder.
        /// </summary>
        private static void ProcessBreakNotification(NotificationType notificationType, WorkShiftSummary summary, int breakId, DateTime timeStamp)
        {
            // breakId 1 selects the first break's schedule; any other id selects the second.
            var breakSchedule = breakId == 1 ? summary.NextBreak1Time : summary.NextBreak2Time;
            // The newest-first ordering only decides which match is returned; a null
            // BreakNotifications list counts as no match, so a notification is created.
            var notification = (summary.Shift.Count > 0 && summary.Shift.Last().BreakNotifications != null)
                ? summary.Shift.Last().BreakNotifications.OrderByDescending(s => s.TimeStamp).Where(s =>
                    {
                        if (s.NotificationType.Equals(notificationType))
                        {
                            return s.Schedule.Equals(breakSchedule) && s.BreakId == breakId;
                        }
                        return false;
                    })
                    .FirstOrDefault()
                : null;

            if (notification == null)
            {
                notification = new BreakNotification()
                {
                    BreakName = summary.GetBreakName(breakId),
                    PunchId = summary.Shift.Last().TimeInPunchId,
                    Schedule = summary.NextBreak1Time
                };
                notification.Message = summary.GetMessage(notificationType, breakId, false);
                notification.UserId = summary.UserId;
                notification.BreakId = breakId;
                notification.NotificationType = notificationType;
                // This overwrites the NextBreak1Time set in the initializer. It has to equal the
                // schedule matched in the search above, otherwise the next tick would not find
                // this notification and would insert another.
                notification.Schedule = breakSchedule;
                notification.TimeStamp = timeStamp;
                notification.BreakType = summary.GetBreakType(breakId);

                // save it
                InsertNotificationToPunchData(summary.Shift.Last().TimeInPunchId, notification);
            }
        }

        /// <summary>
        /// True when at least one of the two configured breaks is active; callers use it to skip
        /// all break work otherwise.
        /// </summary>
        private static bool BreaksAreActive()
        {
            return BreakSettings.Break1IsActive || BreakSettings.Break2IsActive;
        }

        /// <summary>
        /// Returns an empty BreakStatus when breaks are off or the user has no open shift;
        /// otherwise builds the status from the current shift and trims notifications left over
        /// from earlier breaks.
        /// </summary>
        public BreakStatus GetBreakStatus(Guid userId, Guid deviceId)
        {
            if (!BreaksAreActive())
            {
                return new BreakStatus();
            }

            // An empty ShiftList means the summary came from the not-clocked-in branch of
            // GetWorkShiftSummaryByUser.
            var summary = GetWorkShiftSummaryByUser(userId);
            if (summary.ShiftList.Count == 0)
            {
                return new BreakStatus();
            }
            
            var breakStatus = GetBreakStatusFromShiftSummary(summary);

            // Handle active notifications.
            foreach (var ub in breakStatus.UserBreaks)
            {
                // Drops notifications scheduled before the next break, so earlier breaks in the
                // same shift stop showing. Example: a Reminder with schedule 12:00 and
                // NextBreakSchedule 16:00 is removed; one scheduled at 16:00 stays.
                ub.BreakNotifications = ub.BreakNotifications.Where(s => s.Schedule >= ub.NextBreakSchedule).ToList();
            }
            
            return breakStatus;
        }

        /// <summary>
        /// Produces zero, one or two UserBreak entries, one per active break setting, copying
        /// thresholds and schedules from the summary. Logging notifications, which LogBreakPunch
        /// writes on break punches, are left out so only reminders and accountable notices reach
        /// the caller.
        /// </summary>
        private BreakStatus GetBreakStatusFromShiftSummary(WorkShiftSummary summary)
        {
            var breakStatus = new BreakStatus() {UserId = summary.UserId};

            if (BreakSettings.Break1IsActive)
            {
                var break1 = new UserBreak
                {
                    BreakId = 1,
                    BreakType = BreakSettings.Break1IsPaid ? BreakType.Paid : BreakType.Unpaid,
                    IsEnabled = summary.IsBreakUser,
                    BreakAlertBreached = summary.Break1AlertBreached,
                    BreakViolationWarningBreached = summary.Break1WarningBreached,
                    NextBreakSchedule = summary.NextBreak1Time,
                    BreakNotifications = summary.Break1Notifications.Where(s => s.NotificationType != NotificationType.Logging).ToList()
                };
                // Replaces the paid or unpaid type set in the initializer with the type from the
                // summary's own settings, so the initializer value is not what callers see.
                break1.BreakType = summary.Settings.GetBreakType(1);
                break1.BreakLabel = summary.Settings.Break1Label;
                breakStatus.UserBreaks.Add(break1);
            }

            if (BreakSettings.Break2IsActive)
            {
                var break2 = new UserBreak
                {
                    BreakId = 2,
                    BreakType = BreakSettings.Break2IsPaid ? BreakType.Paid : BreakType.Unpaid,
                    IsEnabled = summary.IsBreakUser,
                    BreakAlertBreached = summary.Break2AlertBreached,
                    BreakViolationWarningBreached = summary.Break2WarningBreached,
                    NextBreakSchedule = summary.NextBreak2Time,
                    BreakNotifications = summary.Break2Notifications.Where(s => s.NotificationType != NotificationType.Logging).ToList()
                };
                break2.BreakType = summary.Settings.GetBreakType(2);
                break2.BreakLabel = summary.Settings.Break2Label;
                breakStatus.UserBreaks.Add(break2);
            }

            return breakStatus;
        }

        /// <summary>
        /// Builds one BreakStatus per user who has a shift clock-in within the day range; null
        /// dates mean today. Unlike GetBreakStatus, notifications here are not trimmed to the next
        /// schedule.
        /// </summary>
        public List<BreakStatus> GetBreakList(DateTime? startDate, DateTime? endDate)
        {
            var breakStatuses = new List<BreakStatus>();

            if (!BreaksAreActive())
            {
                return breakStatuses;
            }

            var userWorkShiftSummary = GetWorkShiftSummary(startDate, endDate);
            foreach (var summary in userWorkShiftSummary)
            {
                breakStatuses.Add(GetBreakStatusFromShiftSummary(summary));
            }

            return breakStatuses;
        }

        /// <summary>
        /// Turns a nullable date into a day boundary, with null standing for the current day. A
        /// start value at 15:42 becomes 00:00:00 of that day and an end value becomes 23:59:59 of
        /// that day, so the pair spans whole days.
        /// </summary>
        private static DateTime RewriteDate(DateTime? rawDate, bool isStartDate)
        {
            var workingDate = DateTime.Now;

            if (rawDate != null)
            {
                workingDate = rawDate.Value;
            }

            return isStartDate
                ? new DateTime(workingDate.Year, workingDate.Month, workingDate.Day, 0, 0, 0)
                : new DateTime(workingDate.Year, workingDate.Month, workingDate.Day, 23, 59, 59);
        }

        /// <summary>
        /// Timer callback. It summarises today's punches per user and, for users who are break
        /// users, clocked in and not on break, writes a Reminder once the warning threshold has
        /// passed and an Accountable notice once the alert threshold has also passed;
        /// ProcessBreakNotification keeps these from repeating on later ticks. An alert without a
        /// warning writes nothing, because the alert test is nested inside the warning test.
        /// </summary>
        private static void CheckEmployeeBreakSchedule(object state)
        {
            // This return comes before the try, so the finally block does not run and the timer is
            // not re-armed; since StartBreakChecker creates a timer only when none exists, checks
            // do not resume within this process.
            if (!BreaksAreActive())
            {
                return;
            }
            try
            {
                // Null dates make GetWorkShiftSummary read punches from midnight to 23:59:59 of
                // the current day.
                var userWorkShiftSummary = GetWorkShiftSummary(null, null);
                Log.DebugFormat("{0} user summaries.", userWorkShiftSummary.Count);

                // we have a summary of each user's time clock activity, including active breaks. Just process them here.
                foreach (var summary in userWorkShiftSummary)
                {
                    // Users who are on break, clocked out or not break users get no notifications
                    // on this tick.
                    if (summary.IsBreakUser && summary.IsClockedIn && !summary.IsOnBreak)
                    {
                        // One time stamp per user per tick, so a Reminder and an Accountable
                        // notice written together carry the same time.
                        var timeStamp = DateTime.Now;

                        if (BreakSettings.Break1IsActive && summary.Break1WarningBreached)
                        {
                            Log.DebugFormat("Upcoming break for user {0}.", summary.UserId);
                            ProcessBreakNotification(NotificationType.Reminder, summary, 1, timeStamp);

                            if (summary.Break1AlertBreached)
                            {
                                Log.DebugFormat("Break time for user {0}.", summary.UserId);
                                ProcessBreakNotification(NotificationType.Accountable, summary, 1, timeStamp);
                            }
                        }

                        if (BreakSettings.Break2IsActive && summary.Break2WarningBreached)
                        {
                            Log.DebugFormat("Upcoming break for user {0}.", summary.UserId);
                            ProcessBreakNotification(NotificationType.Reminder, summary, 2, timeStamp);


                            if (summary.Break2AlertBreached)
                            {
                                Log.DebugFormat("Break time for user {0}.", summary.UserId);
                                ProcessBreakNotification(NotificationType.Accountable, summary, 2, timeStamp);
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                Log.Error(e);
            }
            finally
            {
                // The timer is re-armed after the users are processed, even if processing fails.
                // The next run therefore starts a full minute after this one ends.
                _breakChecker.Change(interval, -1);
            }
        }
        /// <summary>
        /// Returns an empty summary unless the user's latest non-break punch is a clock-in;
        /// otherwise summarises the punches from that clock-in up to now.
        /// </summary>
        private WorkShiftSummary GetWorkShiftSummaryByUser(Guid userId)
        {
            var lastPunch = GetLastNonBreakPunch(userId);
            if (lastPunch == null || lastPunch.PunchType != PunchType.In)
            {
                return new WorkShiftSummary(BreakSettings);
            }
            // Starting at the last clock-in keeps earlier shifts out, so ShiftList holds the open
            // shift.
            var punches = new PunchDal().GetPunchesBetweenTimePeriod(userId, lastPunch.PunchDateTime, DateTime.Now);
            return ProcessPunches(punches);
        }
        /// <summary>
        /// Turns one user's punches into shifts and breaks in two passes. Shift punches (no break
        /// type, break id 0) in time order open a ShiftList entry on In and close the latest entry
        /// on Out. Break punches after the latest shift clock-in then open a Breaks entry on Out
        /// and set its return time on In. Example: shift In 09:00, break 1 Out 12:00, break 1 In
        /// 12:30 gives one shift from 09:00 and one break from 12:00 to 12:30 linked to the 09:00
        /// punch id.
        /// </summary>
        private static WorkShiftSummary ProcessPunches(List<Punch> punches)
        {
            var summary = new WorkShiftSummary(BreakSettings);
            var breakLogs = punches.Where(p => p.BreakType == BreakType.None && p.BreakId == 0)
                                                              .OrderBy(s => s.PunchDateTime).ToList();

            if (punches.Count > 0)
            {
                // All punches passed in belong to one user, so the first one supplies the id; an
                // empty list leaves UserId unset.
                summary.UserId = punches[0].UserId;
            }

            // Shift times are different from breaks
            // (One clockin, One clockout)
            for (int i = 0; i < breakLogs.Count; i++)
            {
                Punch punch = breakLogs[i];
                if (punch.PunchType.Equals(PunchType.In))
                {
                    summary.ShiftList.Add(new TimeLog() { ClockInTime = punch.PunchDateTime, ClockInPunchId = punch.PunchId, BreakNotifications = punch.BreakNotifications, TimeInPunchId = punch.PunchId });
                }
                else
                {
                    // An Out with no earlier In in the list is ignored.
                    if (summary.ShiftList.Count > 0)
                    {
                        summary.ShiftList.Last().ClockOutTime = punch.PunchDateTime;
                    }
                }
            }

            // Breaks
            var punchesWithBreaks = punches.Where(s => s.BreakId > 0)
                .OrderBy(s => s.PunchDateTime).ToList();
            // Last() throws when the list held no shift clock-in, so callers must pass punches
            // that include one.
            var timeLog = summary.ShiftList.Last();

            // Breaks taken before the latest shift's clock-in are skipped, so only the current
            // shift's breaks are counted.
            foreach (var s in punchesWithBreaks.Where(s => s.PunchDateTime > timeLog.ClockInTime).ToList())
            {
                if (s.PunchType.Equals(PunchType.Out))
                {
                    // A break-id Out with no break type opens nothing.
                    if (s.BreakType != BreakType.None)
                    {
                        summary.Breaks.Add(new TimeLog() { BreakId = s.BreakId, BreakType = s.BreakType, ClockOutTime = s.PunchDateTime, TimeInPunchId = timeLog.ClockInPunchId });
                    }
                }
                else // "IN"
                {
                    // An In with no open break entry is ignored; otherwise it sets the return time
                    // on the most recent break.
                    if (summary.Breaks.Count > 0)
                    {
                        summary.Breaks.Last().ClockInTime = s.PunchDateTime;
                    }
                }
            }

            return summary;
        }
        /// <summary>
        /// Loads all punches in the day range once, then for each user with at least one shift
        /// clock-in in that range passes that user's full punch list to ProcessPunches. The grouped
        /// latest clock-in only picks which users to summarise. Users whose punches in range are
        /// all breaks or clock-outs get no summary.
        /// </summary>
        private static List<WorkShiftSummary> GetWorkShiftSummary(DateTime? startDate, DateTime? endDate)
        {
            var punchDal = new PunchDal();
            var summaries = new List<WorkShiftSummary>();
            var punches = punchDal.GetAllPunchesByDate(RewriteDate(startDate, true), RewriteDate(endDate, false));

            foreach (var punch in punches.Where(p => p.BreakType == BreakType.None 
                                                    && p.PunchType == PunchType.In 
                                                    && p.BreakId == 0)
                                                    .GroupBy(p => p.UserId)
                                                    .Select(groups => groups.OrderByDescending(s => s.PunchDateTime).First()))
            {
                // Extract all punches for user in question
                var userPunches = punches.Where(s => s.UserId.Equals(punch.UserId)).ToList();
                summaries.Add(ProcessPunches(userPunches));
            }

            return summaries;
        }

        /// <summary>
        /// Builds break entries for a time card: ids 1 and 2, plus any other break id seen. It
        /// finds the latest non-deleted shift clock-in, collects notifications from shift clock-ins
        /// on its business date, enables breaks when that clock-in's job is in BreakUsers, and
        /// walks forward from it to find an open break. When one is open, only that break can stay
        /// enabled, and only after its configured duration has elapsed since the latest break
        /// start.
        /// </summary>
        private List<UserBreak> GetUserBreakStatus(List<Punch> punches)
        {
            if (!BreaksAreActive())
            {
                return new List<UserBreak>();
            }

            // Sorting newest first before FirstOrDefault picks the latest non-deleted shift
            // clock-in.
            var lastInPunch = punches.OrderByDescending(s => s.PunchDateTime)
                .Where(s => s.BreakType == BreakType.None && s.PunchType == PunchType.In && !s.Deleted)
                .FirstOrDefault();

            var summary = new WorkShiftSummary(BreakSettings);

            DateTime dateFilter = DateTime.Now;
            // Without a shift clock-in, the date filter falls back to the time of the latest In
            // punch of any kind, and stays at now if there is none.
            if (lastInPunch == null)
            {
                Punch quickFilter = punches.Where(s => s.PunchType.Equals(PunchType.In)).OrderBy(s => s.PunchDateTime).LastOrDefault();
                if(quickFilter != null)
                {
                    dateFilter = quickFilter.PunchDateTime;
                }
            }
            else
            {
                dateFilter = lastInPunch.PunchBusinessDate;
            }

            // Equals compares the full DateTime, so only clock-ins whose business date value
            // matches exactly contribute notifications.
            var punchesForCurrentBusinessDate = punches.Where(s => s.PunchBusinessDate.Equals(dateFilter)
                                                                   && s.BreakType == BreakType.None && s.PunchType == PunchType.In && !s.Deleted).ToList();

            var breakNotifications = new List<BreakNotification>();

            foreach (var punch in punchesForCurrentBusinessDate)
            {
                if (punch?.BreakNotifications != null)
                {
                    breakNotifications.AddRange(punch.BreakNotifications);
                }
            }

            // Defaults: both breaks enabled. They stay enabled when no shift clock-in was found,
            // because IsEnabled is set from the job only for a found clock-in.
            var breaks = new List<UserBreak>()
            {
                new UserBreak {BreakId = 1, IsEnabled = true},
                new UserBreak {BreakId = 2, IsEnabled = true}
            };

            if (lastInPunch != null)
            {
                foreach (var userBreak in breaks)
                {
                    // Enabled only if the clock-in's job is listed in BreakUsers; a null list
                    // counts as not listed.
                    userBreak.IsEnabled = summary.Settings.BreakUsers?.Contains(lastInPunch.JobId) ?? false;
                }

                // Walks from the clock-in to the end of the list, so the list must be in time
                // order for the later punches of the shift to be seen.
                for (var index = punches.IndexOf(lastInPunch); index < punches.Count; index++)
                {
                    var thisPunch = punches[index];
                    if (thisPunch.BreakType != BreakType.None)
                    {
                        // A break id other than 1 or 2 gets a fresh entry, which is appended
                        // further down.
                        var userBreak = breaks.FirstOrDefault(s => s.BreakId == thisPunch.BreakId);
                        if (userBreak == null)
                        {
                            userBreak = new UserBreak {BreakId = thisPunch.BreakId};
                        }
                        if (thisPunch.PunchType == PunchType.Out)
                        {
                            // A break start is an Out punch; the entry records when the break
                            // began and its type from the global break settings.
                            summary.Breaks.Add(new TimeLog {ClockOutTime = thisPunch.PunchDateTime, BreakId = thisPunch.BreakId, BreakType = BreakSettings.GetBreakType(thisPunch.BreakId)});
                            // A deleted break start still adds the TimeLog but does not mark the
                            // user as on break.
                            if (!thisPunch.Deleted)
                            {
                                userBreak.UserOnBreak = true;
                            }
                        }
                        else
                        {
                            var summaryBreak = summary.Breaks.FirstOrDefault(s => s.BreakId == thisPunch.BreakId);
                            if (summaryBreak != null)
                            {
                                var summaryBreakIndex = summary.Breaks.IndexOf(summaryBreak);
                                summaryBreak.ClockInTime = thisPunch.PunchDateTime;
                                summary.Breaks[summaryBreakIndex] = summaryBreak;
                            }
                    
                            // A return from break clears the on-break flag for that break id.
                            userBreak.UserOnBreak = false;
                        }

                        // Writes the entry back by break id, appending it when the id was new.
                        var breakIndex = breaks.IndexOf(breaks.FirstOrDefault(s => s.BreakId == thisPunch.BreakId));
                        if (breakIndex < 0)
                        {
                            breaks.Add(userBreak);
                        }
                        else
                        {
                            breaks[breakIndex] = userBreak;
                        }
                    }
                    else if (thisPunch.PunchType == PunchType.In)
                    {
                        // Shift clock-ins inside the walk carry every notification gathered for
                        // the business date.
                        summary.ShiftList.Add(new TimeLog { ClockInTime = thisPunch.PunchDateTime, BreakType = BreakType.None, TimeInPunchId = thisPunch.PunchId, BreakNotifications = breakNotifications });
                    }
                }
            }

            // The first break marked open decides which break may stay enabled.
            var isUserOnBreak = breaks.FirstOrDefault(s => s.UserOnBreak);
            if (isUserOnBreak != null)
            {
                for (var index = 0; index < breaks.Count; index++)
                {
                    var userBreak = breaks[index];
                    if (userBreak.UserOnBreak)
                    {
                        var durationMinutes = userBreak.BreakId == 1 ? BreakSettings.Break1DurationMinutes : BreakSettings.Break2DurationMinutes;
                        // The open break becomes enabled once its duration has elapsed since the
                        // latest break start. Example: Break1DurationMinutes 30 and a start at
                        // 12:00 give false until 12:30 and true after it.
                        userBreak.IsEnabled = summary.Breaks.Last().ClockOutTime.AddMinutes(durationMinutes) < DateTime.Now;
                    }
                    else
                    {
                        userBreak.IsEnabled = userBreak.BreakId == 1 ? summary.Break1AlertBreached : summary.Break2AlertBreached;
                    }

                    // Every other break is disabled while one is open.
                    if (userBreak.BreakId != isUserOnBreak.BreakId)
                    {
                        userBreak.IsEnabled = false;
                    }

                    breaks[index] = userBreak;
                }
            }

            return breaks;
        }

        private int GetNextBreakId(List<TimeLog> breakLogs)
        {
            int breakIdMax = 2;
            int breakId = 1;
            try
            {
                var lastBreak = breakLogs[breakLogs.Count - 1];
                var justClockedOut = lastBreak.ClockInTime;
                if (justClockedOut.Equals(new DateTime()))
                {
                    return lastBreak.BreakId;
                }

                breakId = lastBreak.BreakId + 1;
                if (breakId > breakIdMax)
                {
                    breakId = 1;
                }
            }
            catch
            {
            }
            return breakId;
        }

        /// <summary>
        /// Migrates the newest readable timecard file into punch rows. Files sit in TimeCardsFolder
        /// under the assembly's directory and are matched by the TimeCardManagerId followed by a
        /// dot. They are tried newest first by last write time; the first that deserializes and
        /// inserts is renamed with an imported- prefix, every other matching file gets a skipped-
        /// prefix, and the method returns. A file that throws is logged and the next older one is
        /// tried. Nothing happens when the id is empty or the folder is missing.
        /// </summary>
        private static void UpgradeTimeCardSessionFileToPunchData()
        {
            Log.DebugFormat("UpgradeTimeCardSessionFileToPunchData called");

            var exeName = Assembly.GetExecutingAssembly().Location;
            var serverPath = Path.GetDirectoryName(exeName);

            if (serverPath != null)
            {
                var timeCardFolder = Path.GetFullPath(Path.Combine(serverPath, ApplicationSettings.TimeCardsFolder));
                Guid userName = SystemSettings.RenrotecSystemUserId;
                Guid activeTimeCardsId = ApplicationSettings.TimeCardManagerId;

                Log.DebugFormat("TimeCardManager TimeCardManagerid:{0}", activeTimeCardsId.ToString());

                if (!ObjUtils.IsEmpty(activeTimeCardsId) && Directory.Exists(timeCardFolder))
                {
                    //grab all files in timecard folder with activetimecards.tmp.* and find the newest one (based on last modified date)


                    var sortedFi = new SortedList<DateTime, string>();


                    Log.DebugFormat("TimeCardManager Checking Directory For Rehyrdrating:  {0}", timeCardFolder);
                    Log.DebugFormat("TimeCardManager ActiveTimeCardsId:{0}", activeTimeCardsId.ToString());

                    var lsFiles = new List<string>();
                    // TopDirectoryOnly leaves subfolders out. Renamed files begin with imported-
                    // or skipped-, so they no longer match this pattern on the next start.
                    lsFiles.AddRange(Directory.EnumerateFiles(timeCardFolder, $"{activeTimeCardsId.ToString()}.*",
                        SearchOption.TopDirectoryOnly));

                    Log.DebugFormat("TimeCardManager lsFilesByGuid Count:{0}", lsFiles.Count);

                    try
                    {
                        foreach (var file in lsFiles)
                        {
                            var fi = new FileInfo(file);
                            if (fi.Exists)
                            {
                                // SortedList rejects duplicate keys, so when two files share a
                                // last write time the one enumerated first is kept and the other
                                // is never tried, though it is still renamed below.
                                if (!sortedFi.ContainsKey(fi.LastWriteTime))
                                {
                                    sortedFi.Add(fi.LastWriteTime, fi.FullName);
                                }
                                else
                                {
                                    Log.DebugFormat(
                                        "TimeCardManager Duplicate DateTime Detected, file was ignored filename={0}",
                                        fi.FullName);
                                }
                            }
                        }
                    }
                    catch (Exception e)
                    {
                        Log.Error(e);
                        // A failure while reading file times ends migration and propagates out of
                        // CreateInstance.
                        throw;
                    }

                    // SortedList is ascending by time; reversing it makes the newest file the
                    // first attempt.
                    foreach (var item in sortedFi.OrderByDescending(f => f.Key))
                    {
                        var filename = item.Value;
                        Log.DebugFormat("TimeCardManager file winner: {0}", filename);
                        if (!string.IsNullOrWhiteSpace(filename))
                        {
                            var stream = new FileStream(filename, FileMode.Open, FileAccess.Read);
                            try
                            {
                                Log.DebugFormat("TimeCardManager Attempt Rehyrdration from File:  {0}", filename);
                                IFormatter formatter = new BinaryFormatter();
                                // Deserializing runs the serialization constructor, which loads
                                // _timeCards from the file; the returned object then becomes the
                                // singleton.
                                _timecardmanager = (TimeCardManager) formatter.Deserialize(stream);

                                if (_timecardmanager != null)
                                {
                                    Log.DebugFormat("Migrating timecards from file to punch data");
                                    // userName holds the system user id, recorded as the editor of
                                    // each migrated row.
                                    InsertTimeCardPunches(_timeCards, _siteId, _siteServerId, userName);
                                }

                                stream.Close();

                                // Rename processed files to avoid reprocessing next restart.
                                foreach (var file in lsFiles)
                                {
                                    // substring removes directory and backslash
                                    var nameInFolder = file.Substring(timeCardFolder.Length + 1);

                                    Log.DebugFormat("Renaming timecard file from:{0} to:{1}", nameInFolder, "imported-" + nameInFolder);
                                    // Directory.Move also renames files. The file just migrated
                                    // gets the imported- prefix and every other file found gets
                                    // skipped-, including files that were never tried.
                                    Directory.Move(file, file == filename
                                        ? Path.Combine(timeCardFolder, "imported-" + nameInFolder)
                                        : Path.Combine(timeCardFolder, "skipped-" + nameInFolder));
                                }

                                // Returning after the first success leaves older files unprocessed
                                // apart from the rename.
                                return;
                            }
                            catch (Exception ex)
                            {
                                // Caught here so an unreadable file does not block older ones; the
                                // loop moves on.
                                Log.ErrorFormat(
                                    "Error {0} processing timecard manager file: {1}.  Continuing to next file.",
                                    ex.Message, filename);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Migrates active TimeCardSession rows: each row's serialized dictionary of time cards is
        /// inserted as punch rows under the row's own site ids, then the row is flagged Deleted and
        /// saved so it no longer counts as active. Any exception is logged and rethrown, stopping
        /// the rest; rows finished before the failure stay migrated.
        /// </summary>
        private static void UpgradeTimeCardSessionDataToPunchData()
        {
            try
            {
                Log.DebugFormat("UpgradeTimeCardSessionDataToPunchData called");

                var timeCardSessionDal = new TimeCardSessionDal();
                Log.DebugFormat("Getting TimeCardSessions");
                var activeTimeCardSessions = timeCardSessionDal.SelectRecordActive();

                if (activeTimeCardSessions.Count > 0)
                {
                    Log.DebugFormat($"Active TimeCardSessions found. Attempting to migrate data to PunchData, TimeCountSessions.count: {activeTimeCardSessions.Count}");
                }
                else
                {
                    Log.DebugFormat($"No Active TimeCardSessions found. Exiting");
                    return;
                }

                foreach (var timeCardSession in activeTimeCardSessions.ToList())
                {
                    // Insert into Punch data.
                    var userName = SystemSettings.RenrotecSystemUserId;

                    // The as cast yields null for data of another type; InsertTimeCardPunches then
                    // inserts nothing, and the row is still flagged Deleted below.
                    InsertTimeCardPunches(ObjUtils.Deserialize(timeCardSession.TimeCardData) as Dictionary<Guid, TimeCard>, timeCardSession.SiteId, timeCardSession.SiteServerId, userName);

                    // Flagged only after its punches are inserted, so a failure during insertion
                    // leaves the row active.
                    timeCardSession.Deleted = true;
                    timeCardSessionDal.UpdateRecord(timeCardSession, userName);     
                    Log.DebugFormat("TimeCardSession migrated to punches, timeCardSession.Deleted set to true, TimeCardSession updated in database.");
                }
            }
            catch (Exception e)
            {
                Log.Error(e);
                throw;
            }
        }
        /// <summary>
        /// Inserts each punch of each card; the dictionary key, not the punch's own UserId, becomes
        /// the row's user id.
        /// </summary>
        private static void InsertTimeCardPunches(Dictionary<Guid, TimeCard> timeCards, Guid siteId, Guid siteServerId, Guid editedByUserId)
        {
            Log.DebugFormat("Attempting to migrate TimeCardSession data to punches.");
            if (timeCards != null)
            {

                // For every user timecard
                foreach (Guid userId in timeCards.Keys.ToList())
                {
                    Log.DebugFormat($"Migrating punches for userId:{timeCards[userId].UserId}, userName:{timeCards[userId].UserName}");
                    // ToList takes a snapshot of the punches before inserting.
                    foreach (Punch punch in timeCards[userId].Punches.ToList())
                    {
                        TimeCardManager.InsertPunchData(userId, punch, siteId, siteServerId, editedByUserId);
                    }
                }
            }
        }
        /// <summary>
        /// Writes one new punch row. The punch gets the given user id, is wrapped in PunchData and
        /// serialized to XML for the PunchData column, and its time, id and adjustment flags are
        /// also copied into columns for querying. The row is inserted before the UpdateClock
        /// command is sent, so a failed insert sends nothing. Errors are logged and rethrown.
        /// </summary>
        private static void InsertPunchData(Guid userId, Punch punch, Guid siteId, Guid siteServerId, Guid editedByUserId)
        {
            Log.DebugFormat("InserPunchData called userId:{0}", userId);

            try
            {
                // Get Punch dal
                var punchDal = new PunchDal();


                // Assign proper userId
                punch.UserId = userId;

                // Update record
                var pd = new PunchData() { Punch = punch };

                // The row's PunchId equals the punch's own id, so later SelectRecordById calls
                // with a punch id find this row.
                var dbPunch = new Renrotec.DAL.EntityFramework.Punch()
                {
                    UserId = userId,
                    PunchDateTime = punch.PunchDateTime,
                    PunchId = punch.PunchId,
                    SiteId = siteId,
                    SiteServerId = siteServerId,
                    LastModifiedDateTime = DateTime.Now,
                    HasAdjustmentsDeclined = punch.HasAdjustmentsDeclined,
                    HasAdjustmentsUnacknowledged = punch.HasAdjustmentsUnacknowledged,
                    PunchData = ObjUtils.Serialize(pd, FormatterType.Xml)
                };

                punchDal.InsertRecord(dbPunch, editedByUserId);

                DataServiceBus.SendCommand(punch, LaborDataCommandType.UpdateClock, punch.PunchId);
            }
            catch (Exception e)
            {
                Log.Error(e);
                throw;
            }
        }

        /// <summary>
        /// Adds a creation adjustment to the punch when adjustmentReasonId is given, then inserts
        /// it. punchAdjustmentId must then also be set, since .Value on a null Guid? throws
        /// InvalidOperationException. Before and after times are equal because nothing was moved;
        /// the related ids optionally link the adjustment to another adjustment and another punch.
        /// </summary>
        private static void InsertPunchDataShared(Guid userId, Punch punch, Guid siteId, Guid siteServerId, Guid editedByUserId, Guid? adjustmentReasonId, Guid? punchAdjustmentId = null, Guid? relatedPunchAdjustmentId = null, Guid? relatedPunchId = null)
        {
            if (adjustmentReasonId != null)
            {
                var punchAdjustment = new PunchAdjustment(punchAdjustmentId.Value)
                {
                    PunchDateTimeBeforeAdjustment = punch.PunchDateTime,
                    PunchDateTimeAfterAdjustment = punch.PunchDateTime,
                    DateTimeStamp = DateTime.Now,
                    AdjustedByUserId = editedByUserId,
                    AdjustmentReasonId = adjustmentReasonId.Value,
                    AdjustmentType = AdjustmentType.PunchDelete,
                    PunchAdjustmentType = PunchAdjustmentType.Create,
                    PunchId = punch.PunchId,
                    AcknowledgmentStatus = GetDefaultAcknowledgmentStatus()
                };

                if (relatedPunchAdjustmentId.HasValue)
                {
                    punchAdjustment.RelatedPunchAdjustmentId.Add(relatedPunchAdjustmentId.Value);
                }
                if (relatedPunchId.HasValue)
                {
                    punchAdjustment.RelatedPunchId.Add(relatedPunchId.Value);
                }
                punch.Adjustments.Add(punchAdjustment);
            }

            InsertPunchData(userId, punch, siteId, siteServerId, editedByUserId);
        }

        /// <summary>
        /// Requested when staff must acknowledge adjustments, NA otherwise, based on the setting
        /// copied in Initialize.
        /// </summary>
        public static PunchAdjustmentAcknowledgmentStatus GetDefaultAcknowledgmentStatus()
        {
            if (_requireStaffToAcknowledgeAdjustments)
            {
                return PunchAdjustmentAcknowledgmentStatus.Requested;
            }
            return PunchAdjustmentAcknowledgmentStatus.NA;
        }

        /// <summary>
        /// Adds a Logging notification to the current shift's clock-in punch for a break punch,
        /// with the message clockout or clockin. GetBreakStatusFromShiftSummary filters Logging
        /// entries out, so these stay in stored punch data without reaching break status. The user
        /// needs an open shift: with none, the summary's Shift list is empty and Last() throws.
        /// </summary>
        private void LogBreakPunch(Punch punch, bool isClockOut)
        {
            var lastNonBreakPunch = GetLastNonBreakPunch(punch.UserId);
            var summary = GetWorkShiftSummaryByUser(punch.UserId);
            var notification = new BreakNotification
            {
                BreakName = summary.GetBreakName(punch.BreakId),
                PunchId = summary.Shift.Last().TimeInPunchId
            };
            notification.Message = isClockOut ? "clockout" : "clockin";
            notification.UserId = summary.UserId;
            notification.BreakId = punch.BreakId;
            notification.NotificationType = NotificationType.Logging;
            // The schedule comes from the summary for this break id, chosen by whether this punch
            // starts or ends the break.
            notification.Schedule = summary.GetBreakSchedule(punch.BreakId, isClockOut);
            notification.TimeStamp = DateTime.Now;
            notification.BreakType = summary.GetBreakType(punch.BreakId);

            // save it
            InsertNotificationToPunchData(summary.Shift.Last().TimeInPunchId, notification);
        }

        /// <summary>
        ///     Inserts a break notification into the PunchData column of a punch.
        /// </summary>
        /// <param name="punchId"></param>
        /// <param name="notification"></param>
        public static void InsertNotificationToPunchData(Guid punchId, BreakNotification notification)
        {
            try
            {
                var punchDal = new PunchDal();
                // Read-modify-write of one row: load it, deserialize the XML PunchData, append the
                // notification, serialize back and save as the system user; the bus then receives
                // the updated punch. SelectRecordById must find the row.
                var dbPunch = punchDal.SelectRecordById(punchId);
                dbPunch.LastModifiedDateTime = DateTime.Now;
                var pd = (PunchData)ObjUtils.Deserialize(dbPunch.PunchData, FormatterType.Xml);
                pd.Punch.BreakNotifications.Add(notification);
                dbPunch.PunchData = ObjUtils.Serialize(pd, FormatterType.Xml);
                punchDal.UpdateRecord(dbPunch, SystemSettings.RenrotecSystemUserId);

                DataServiceBus.SendCommand(pd.Punch, LaborDataCommandType.UpdateClock, punchId);
            }
            catch (Exception e)
            {
                Log.Error(e);
                throw;
            }
        }

        /// <summary>
        /// Overwrites a stored punch from the given object: increments ModifiedCount on the
        /// caller's object, recomputes the business date from PunchDateTime, copies time and
        /// adjustment flags into columns, replaces the whole PunchData XML, saves under
        /// editedByUserId and resends the punch. The Deleted column is left as it is.
        /// </summary>
        public void UpdatePunch(Punch punch, Guid editedByUserId)
        {
            try
            {
                punch.ModifiedCount = punch.ModifiedCount + 1;
                // Recomputed so that a changed punch time moves the punch to the matching business
                // date.
                punch.PunchBusinessDate = ApplicationSettings.GetConfiguredBusinessDateLegacy(punch.PunchDateTime);
                var punchDal = new PunchDal();
                var dbPunch = punchDal.SelectRecordById(punch.PunchId);
                dbPunch.LastModifiedDateTime = DateTime.Now;
                dbPunch.PunchDateTime = punch.PunchDateTime;
                dbPunch.HasAdjustmentsDeclined = punch.HasAdjustmentsDeclined;
                dbPunch.HasAdjustmentsUnacknowledged = punch.HasAdjustmentsUnacknowledged;
                var pd = new PunchData { Punch = punch };
                dbPunch.PunchData = ObjUtils.Serialize(pd, FormatterType.Xml);
                punchDal.UpdateRecord(dbPunch, editedByUserId);

                DataServiceBus.SendCommand(punch, LaborDataCommandType.UpdateClock, punch.PunchId);
            }
            catch (Exception e)
            {
                Log.Error(e);
                throw;
            }
        }

        /// <summary>
        /// Resends each stored punch of one pay period to the data service, oldest first. The
        /// window ends at periodEndDateTime and starts 7 or 14 days earlier depending on
        /// OneWeekPayPeriod; an empty window throws, and that exception is logged and rethrown.
        /// </summary>
        public void SendPunchesToDataServiceForUserByPayPeriod(Guid userId, DateTime periodEndDateTime)
        {
            try
            {
                var punchDal = new PunchDal();
                var punches = punchDal.SelectRecordByUserIdPunchDateTimeRange(userId,ApplicationSettings.ServerSite.OneWeekPayPeriod ? periodEndDateTime.AddDays(-7) : periodEndDateTime.AddDays(-14), periodEndDateTime)
                    .OrderBy(o => o.PunchDateTime);
                if (punches.Any())
                {
                    foreach (var punch in punches)
                    {
                        DataServiceBus.SendCommand(punch, LaborDataCommandType.UpdateClock, punch.PunchId);
                    }
                }
                else
                {
                    throw new Exception($"Punch Data Not Found for userId:{userId} payPeriodEndDateTime:{periodEndDateTime}");
                }
            }
            catch (Exception e)
            {
                Log.Error(e);
                throw;
            }
        }

        /// <summary>
        /// True when at least one TimeCardSession row is still active, meaning session migration
        /// has work to do.
        /// </summary>
        private static bool TimeCardSessionDataExists => new TimeCardSessionDal().ActiveRecordsCount != 0;

        #region ITimeCard

        /// <summary>
        /// Creates and stores a clock-in punch. A fresh PunchPairId is set here; the matching
        /// clock-out receives it through its punchPairId argument, which is how GetPunchPair links
        /// the two. The punch is inserted before LogBreakPunch runs, so the break log reads it from
        /// the database. Returns the stored object so the caller can read the pair id.
        /// </summary>
        public Punch CreateClockInPunch(Guid userId, Guid punchId, Guid jobId, DateTime clockInTime, DateTime clockInTimeBeforeRounding, Guid requestedByUserId, bool overrideSchedule, Guid overrideScheduleByUserId, int breakId, BreakType breakType = BreakType.None, Guid? adjustmentReasonId = null, Guid? punchAdjustmentId = null, Guid? relatedPunchAdjustmentId = null, Guid? relatedPunchId = null)
        {
            var clockInPunch = new Punch(punchId)
            {
                PunchType = PunchType.In,
                BreakType = breakType,
                JobId = jobId,
                PunchDateTime = clockInTime,
                PunchDateTimeBeforeRounding = clockInTimeBeforeRounding,
                PunchBusinessDate = ApplicationSettings.GetConfiguredBusinessDateLegacy(clockInTime),
                PunchByUserId = requestedByUserId,
                BreakId = breakId,
                OverrideSchedule = overrideSchedule,
                OverrideScheduleByUserId = overrideScheduleByUserId,
                PunchPairId = Guid.NewGuid(),
                ModifiedCount = 0
            };

            InsertPunchDataShared(userId, clockInPunch, _siteId, _siteServerId, requestedByUserId, adjustmentReasonId,
                punchAdjustmentId, relatedPunchAdjustmentId, relatedPunchId);
            if (breakId > 0)
            {
                LogBreakPunch(clockInPunch, false);
            }
            return clockInPunch;
        }

        /// <summary>
        /// Creates and stores a clock-out punch with a declared tip. The tip is built and attached
        /// before insertion, so it is serialized into PunchData with the punch; a zero declaredTip
        /// still creates a Tip. punchPairId carries the pair id of the clock-in being closed and is
        /// what links the two.
        /// </summary>
        public Punch CreateClockOutPunch(Guid userId, Guid punchId, BreakType breakType, DateTime clockOutTime, DateTime clockOutTimeBeforeRounding, decimal declaredTip, Guid requestedByUserId, Guid cashoutId, Guid jobId, int breakId, bool overrideSchedule, Guid overrideScheduleByUserId, Guid? punchPairId = null, Guid? adjustmentReasonId = null, Guid? punchAdjustmentId = null, Guid? relatedPunchAdjustmentId = null, Guid? relatedPunchId = null)
        {
            var clockOutPunch = new Punch(punchId)
            {
                PunchType = PunchType.Out,
                BreakType = breakType,
                PunchDateTime = clockOutTime,
                PunchDateTimeBeforeRounding = clockOutTimeBeforeRounding,
                PunchBusinessDate = ApplicationSettings.GetConfiguredBusinessDateLegacy(clockOutTime),
                PunchByUserId = requestedByUserId,
                CashoutId = cashoutId,
                JobId = jobId,
                BreakId = breakId,
                OverrideSchedule = overrideSchedule,
                OverrideScheduleByUserId = overrideScheduleByUserId,
                PunchPairId = punchPairId,
                ModifiedCount = 0
            };
            clockOutPunch.DeclaredTip = CreateTip(clockOutPunch.PunchId, clockOutPunch.PunchBusinessDate, declaredTip, requestedByUserId);

            InsertPunchDataShared(userId, clockOutPunch, _siteId, _siteServerId, requestedByUserId, adjustmentReasonId,
                punchAdjustmentId, relatedPunchAdjustmentId, relatedPunchId);
            if (breakId > 0)
            {
                LogBreakPunch(clockOutPunch, true);
            }


            return clockOutPunch;
        }

        /// <summary>
        /// Creates and stores the punch that ends a break. Unlike the other create methods it takes
        /// no adjustment or override arguments and sets no PunchPairId, so GetPunchPair finds no
        /// partner for it.
        /// </summary>
        public Punch CreateClockInBreakPunch(Guid userId, Guid punchId, BreakType breakType, DateTime clockInTime, DateTime clockInTimeBeforeRounding, Guid requestedByUserId, Guid cashoutId, Guid jobId, int breakId)
        {
            var clockInBreakPunch = new Punch(punchId)
            {
                PunchType = PunchType.In,
                BreakType = breakType,
                PunchDateTime = clockInTime,
                PunchDateTimeBeforeRounding = clockInTimeBeforeRounding,
                PunchBusinessDate = ApplicationSettings.GetConfiguredBusinessDateLegacy(clockInTime),
                PunchByUserId = requestedByUserId,
                CashoutId = cashoutId,
                JobId = jobId,
                BreakId = breakId,
                ModifiedCount = 0
            };
            InsertPunchData(userId, clockInBreakPunch, _siteId, _siteServerId, requestedByUserId);
            if (breakId > 0)
            {
                LogBreakPunch(clockInBreakPunch, true);
            }
            return clockInBreakPunch;
        }

        /// <summary>
        /// New tip id each time; the tip's business date is the punch's, while TipDateTime is the
        /// moment of creation.
        /// </summary>
        private Tip CreateTip(Guid punchId, DateTime businessDate, decimal tipAmount, Guid requestedByUserId)
        {
            return new Tip(Guid.NewGuid(), punchId)
            {
                TipAmount = tipAmount,
                TipBusinessDate = businessDate,
                TipByUserId = requestedByUserId,
                TipDateTime = DateTime.Now
            };
        }

        /// <summary>
        /// Time card for the pay period containing now: the end comes from settings and the start
        /// is 7 or 14 days earlier, matching OneWeekPayPeriod. Punches are passed in time order,
        /// which the forward walk in GetUserBreakStatus relies on.
        /// </summary>
        public TimeCard GetTimeCard(Guid userId)
        {
            var timePeriodEndDate = ApplicationSettings.GetPayPeriodEndDateTime(DateTime.Now);
            var punchDal = new PunchDal();
            var punches = punchDal
                .SelectRecordByUserIdPunchDateTimeRange(userId, ApplicationSettings.ServerSite.OneWeekPayPeriod ? timePeriodEndDate.AddDays(-7) : timePeriodEndDate.AddDays(-14), timePeriodEndDate)
                .OrderBy(o => o.PunchDateTime).ToList(); //punch data for current pay period
            return GetTimeCardByUserIdByStartDateTimeEndDateTime(userId, ApplicationSettings.ServerSite.OneWeekPayPeriod ? timePeriodEndDate.AddDays(-7) : timePeriodEndDate.AddDays(-14), timePeriodEndDate, timePeriodEndDate, punches);
        }

        /// <summary>
        /// Retrieve the current past and previous pay period data for a user
        /// </summary>
        /// <param name="userId"></param>
        /// <param name="includePreviousPeriods"></param>
        /// <returns>list of TimeCard objects containing punches for a given pay period.
        /// First item is current pay period. Last item is the oldest pay period available.
        /// </returns>
        public List<TimeCard> GetTimeCard(Guid userId, bool includePreviousPeriods)
        {
            // Returns one card, or six when includePreviousPeriods is true: the current period
            // first, then five earlier ones from newest to oldest, each from its own query.
            DateTime now = DateTime.Now;
            DateTime timePeriodEndDate = ApplicationSettings.GetPayPeriodEndDateTime(now);
            var punchDal = new PunchDal();
            var punches = punchDal
                .SelectRecordByUserIdPunchDateTimeRange(userId, ApplicationSettings.ServerSite.OneWeekPayPeriod ? timePeriodEndDate.AddDays(-7) : timePeriodEndDate.AddDays(-14), timePeriodEndDate)
                .OrderBy(o => o.PunchDateTime).ToList();//punch data for current pay period
            var timeCard = GetTimeCardByUserIdByStartDateTimeEndDateTime(userId, ApplicationSettings.ServerSite.OneWeekPayPeriod ? timePeriodEndDate.AddDays(-7) : timePeriodEndDate.AddDays(-14), timePeriodEndDate, timePeriodEndDate, punches);

            var timeCards = new List<TimeCard>();
            timeCards.Add(timeCard);

            if (includePreviousPeriods)
            {
                for (var i = 1; i <= 5; i++)
                {
                    // Moves now back i whole periods and asks settings for the end of the period
                    // containing that moment. Example: weekly periods and i = 2 step back 14 days,
                    // giving the end of the period two before the current one.
                    DateTime previousPeriodEndDate = ApplicationSettings.GetPayPeriodEndDateTime((now).AddDays(ApplicationSettings.ServerSite.OneWeekPayPeriod ? -7 * i : -14 * i));   //calc. past pay period end date
                    TimeCard previousTimeCard;
                    var previousPunches = punchDal
                        .SelectRecordByUserIdPunchDateTimeRange(userId, ApplicationSettings.ServerSite.OneWeekPayPeriod ? previousPeriodEndDate.AddDays(-7) : previousPeriodEndDate.AddDays(-14), previousPeriodEndDate)
                        .OrderBy(o => o.PunchDateTime).ToList();//punch data for past pay period
                    previousTimeCard = GetTimeCardByUserIdByStartDateTimeEndDateTime(userId, ApplicationSettings.ServerSite.OneWeekPayPeriod ? previousPeriodEndDate.AddDays(-7) : previousPeriodEndDate.AddDays(-14), previousPeriodEndDate, previousPeriodEndDate, previousPunches);
                    timeCards.Add(previousTimeCard);
                }
            }
            return timeCards;
        }

        public TimeCard GetTimeCard(Guid userId, DateTime periodEndDate)
        {
            // Normalises the given date, so any moment inside a period selects that whole period.
            var timePeriodEndDate = ApplicationSettings.GetPayPeriodEndDateTime(periodEndDate);
            var punchDal = new PunchDal();
            DateTime startDate;
            if (ApplicationSettings.ServerSite.OneWeekPayPeriod) startDate = timePeriodEndDate.AddDays(-7); else startDate = timePeriodEndDate.AddDays(-14);
            var punches = punchDal
                .SelectRecordByUserIdPunchDateTimeRange(userId, startDate, timePeriodEndDate)
                .OrderBy(o => o.PunchDateTime).ToList(); //punch data for current pay period
            return GetTimeCardByUserIdByStartDateTimeEndDateTime(userId, startDate, timePeriodEndDate, timePeriodEndDate, punches);
        }

        // Fetch timecard dto and hydrate with punches from punch data within this period
        private TimeCard GetTimeCardByUserIdByStartDateTimeEndDateTime(Guid userId, DateTime startDateTime,
            DateTime endDateTime, DateTime periodEndDateTime, List<Punch> punchData, string userName = "")
        {
            // Builds a card for the range. With no punches in range it checks the punch before the
            // start to see whether a shift ran across the period start and adds generated
            // read-only punches; otherwise it adds each punch, a generated clock-in when the card
            // would begin with a non-In, and each punch's pair. Break status is computed at the
            // end. An empty userName selects the constructor without a name.
            var timeCard = userName == "" ?
                new TimeCard(userId, startDateTime, endDateTime) :
                new TimeCard(userId, userName, startDateTime, endDateTime);
            

            // Cases for an empty period, by the previous punch: a shift In gives one generated
            // shift clock-in; a break In, the return from a break, gives one for the shift
            // clock-in found before the start; a break Out, still on break, gives a shift clock-in
            // and a break start; a plain shift Out or a deleted punch gives nothing.
            if (!punchData.Any())
            {
                var previousPunch = GetPreviousPunchFromNewPunch(userId, startDateTime);
                if (previousPunch != null && !previousPunch.Deleted)
                {
                    if (previousPunch.PunchType == PunchType.In)
                    {
                        if (previousPunch.BreakType == BreakType.None)
                        {
                            // Generated punches have PunchId Guid.Empty and ReadOnly set; the job
                            // name is then replaced through GetJobNameOrDescription so it reads
                            // like a real punch.
                            var dummyInPunch = GenerateReadOnlyClockIn(previousPunch, periodEndDateTime);
                            dummyInPunch.JobNameOrDescription = GetJobNameOrDescription(dummyInPunch);
                            dummyInPunch.TipDeclarationInfo = dummyInPunch.TipDeclarationInfo ??
                                                              new TipDeclarationInfo();
                            timeCard.Punches.Add(dummyInPunch);
                        }
                        else
                        {
                            // Get previous shift punches
                            var previousPunchShiftIn = GetPreviousShiftPunch(userId, startDateTime);
                            var dummyInPunch = GenerateReadOnlyClockIn(previousPunchShiftIn, periodEndDateTime);
                            dummyInPunch.JobNameOrDescription = GetJobNameOrDescription(dummyInPunch);
                            dummyInPunch.TipDeclarationInfo = dummyInPunch.TipDeclarationInfo ??
                                                               new TipDeclarationInfo();
                            timeCard.Punches.Add(dummyInPunch);
                        }
                    }
                    else
                    {
                        if (previousPunch.BreakType != BreakType.None)
                        {
                            // Get previous shift punches
                            var previousPunchShiftIn = GetPreviousShiftPunch(userId, previousPunch.PunchDateTime);
                            var dummyInPunch = GenerateReadOnlyClockIn(previousPunchShiftIn, periodEndDateTime);
                            dummyInPunch.JobNameOrDescription = GetJobNameOrDescription(dummyInPunch);
                            dummyInPunch.TipDeclarationInfo = dummyInPunch.TipDeclarationInfo ??
                                                              new TipDeclarationInfo();
                            timeCard.Punches.Add(dummyInPunch);
                            // Adding one tick to the period end puts this clock-out one tick after
                            // the generated clock-in. Example: with two-week periods and end E,
                            // the clock-in is at E minus 14 days plus 1 s and this clock-out at
                            // that time plus 1 tick, so sorting keeps the clock-in first.
                            dummyInPunch = GenerateReadOnlyClockOut(previousPunch, periodEndDateTime.AddTicks(1));
                            dummyInPunch.JobNameOrDescription = GetJobNameOrDescription(dummyInPunch);
                            dummyInPunch.TipDeclarationInfo = dummyInPunch.TipDeclarationInfo ??
                                                              new TipDeclarationInfo();
                            timeCard.Punches.Add(dummyInPunch);
                        }
                    }
                }
            }
            else
            {
                var lastShiftJobId = Guid.Empty;

                foreach (var punch in punchData)
                {
                    // Skips punches already added, for example as the pair of an earlier punch.
                    if (!timeCard.Punches.Any(p => p.PunchId == punch.PunchId))
                    {
                        // When ActivePunches is still empty and this punch is not an In, a
                        // generated clock-in built from the previous shift punch is added ahead of
                        // it.
                        if (timeCard.ActivePunches.Count == 0 && punch != null && !punch.Deleted && (punch.PunchType != PunchType.In))
                        {
                            var previousPunch = GetPreviousShiftPunch(userId, punch.PunchDateTime);
                            if (previousPunch != null)
                            {
                                var dummyInPunch = GenerateReadOnlyClockIn(previousPunch, periodEndDateTime);
                                dummyInPunch.JobNameOrDescription = GetJobNameOrDescription(dummyInPunch);
                                dummyInPunch.TipDeclarationInfo = dummyInPunch.TipDeclarationInfo ??
                                                                  new TipDeclarationInfo();
                                timeCard.Punches.Add(dummyInPunch);
                            }
                        }

                        // Job carry-forward: a shift clock-in sets the current job, and later
                        // punches with no job, such as break punches, take it. Example: an In with
                        // job A followed by a break Out with an empty job gives the break Out job
                        // A. This changes the punch object passed in.
                        if (punch.JobId != Guid.Empty && punch.PunchType == PunchType.In)
                        {
                            lastShiftJobId = punch.JobId;
                        }

                        if (punch.JobId == Guid.Empty && lastShiftJobId != Guid.Empty)
                        {
                            punch.JobId = lastShiftJobId;
                        }

                        punch.JobNameOrDescription = GetJobNameOrDescription(punch);
                        punch.TipDeclarationInfo = punch.TipDeclarationInfo ?? new TipDeclarationInfo();
                        timeCard.Punches.Add(punch);

                        // The pair is searched only in this period's list and is added right after
                        // its partner with the same job name; a pair outside the period is not
                        // shown.
                        var punchPair = GetPunchPair(punch, punchData);
                        if (punchPair != null && !timeCard.Punches.Any(p => p.PunchId == punchPair.PunchId))
                        {
                            punchPair.JobNameOrDescription = punch.JobNameOrDescription;
                            punchPair.TipDeclarationInfo = punch.TipDeclarationInfo ?? new TipDeclarationInfo();
                            timeCard.Punches.Add(punchPair);
                        }
                    }
                }
            }

            // Added for breaks
            if (timeCard.Punches.Count > 0)
            {
                // Generated punches take part in the break calculation like real ones.
                timeCard.UserBreaks = GetUserBreakStatus(timeCard.Punches);
            }

            return timeCard;
        }

        /// <summary>
        /// Returns the other punch in punchData with the same PunchPairId, or null when the punch
        /// has no pair id or no partner is in the list.
        /// </summary>
        private Punch GetPunchPair(Punch punch, List<Punch> punchData)
        {
            if (punch.PunchPairId != null && punch.PunchPairId != Guid.Empty)
            {
                return punchData.FirstOrDefault(p => p.PunchPairId == punch.PunchPairId && p.PunchId != punch.PunchId);
            }
            return null;
        }

        private void RemoveDeletedPunchesFromTimeCard(TimeCard timeCard)
        {
            timeCard.Punches = timeCard.ActivePunches.ToList();
        }

        /// <summary>
        /// Builds a read-only clock-in dated one second after the period start, worked out as the
        /// end minus 7 or 14 days. Example: with two-week periods and end E, the time is E minus 14
        /// days plus 1 second. Job, user and puncher come from the previous punch; notifications
        /// are carried over only from a shift punch.
        /// </summary>
        private Punch GenerateReadOnlyClockIn(Punch previousPunch, DateTime periodEndDateTime, bool isShiftPunch = false)
        {
            var dummyInPunch = new Punch(Guid.Empty)
            {
                PunchDateTime = ApplicationSettings.ServerSite.OneWeekPayPeriod ? 
                    periodEndDateTime.AddDays(-7).AddSeconds(1f):
                    periodEndDateTime.AddDays(-14).AddSeconds(1f),
                JobId = previousPunch.JobId,
                JobNameOrDescription = PrintEngineManager.Instance.GetJobNameById(previousPunch.JobId),
                ReadOnly = true,
                PunchByUserId = previousPunch.PunchByUserId,
                PunchType = PunchType.In,
                UserId = previousPunch.UserId,
                BreakType = isShiftPunch ? BreakType.None : previousPunch.BreakType,
                BreakNotifications = previousPunch.BreakType == BreakType.None ? previousPunch.BreakNotifications : new List<BreakNotification>(),
                BreakId = isShiftPunch ? 0 : previousPunch.BreakId
            };

            // Final break type: a previous break In, the return from a break, yields a shift
            // clock-in (None); otherwise the previous punch's type is copied. This replaces the
            // value set from isShiftPunch in the initializer.
            if (previousPunch.PunchType == PunchType.In && previousPunch.BreakType != BreakType.None)
            {
                dummyInPunch.BreakType = BreakType.None;
            }
            else
            {
                dummyInPunch.BreakType = previousPunch.BreakType;
            }

            return dummyInPunch;
        }

        /// <summary>
        /// Same time rule as GenerateReadOnlyClockIn; this one keeps the previous punch's break
        /// type, so built from a break Out it stands for a break start.
        /// </summary>
        private Punch GenerateReadOnlyClockOut(Punch previousPunch, DateTime periodEndDateTime, bool isShiftPunch = false)
        {
            return new Punch(Guid.Empty)
            {
                PunchDateTime = ApplicationSettings.ServerSite.OneWeekPayPeriod ?
                    periodEndDateTime.AddDays(-7).AddSeconds(1) :
                    periodEndDateTime.AddDays(-14).AddSeconds(1),
                JobId = previousPunch.JobId,
                JobNameOrDescription = PrintEngineManager.Instance.GetJobNameById(previousPunch.JobId),
                ReadOnly = true,
                PunchByUserId = previousPunch.PunchByUserId,
                PunchType = PunchType.Out,
                UserId = previousPunch.UserId,
                BreakType = previousPunch.BreakType,
                BreakNotifications = previousPunch.BreakType == BreakType.None ? previousPunch.BreakNotifications : new List<BreakNotification>(),
                BreakId = isShiftPunch ? 0 : previousPunch.BreakId
            };
        }

        private Punch GenerateReadOnlyClockInWithJobName(Punch previousPunch, DateTime periodEndDateTime)
        {
            return new Punch(Guid.Empty)
            {
                PunchDateTime = ApplicationSettings.ServerSite.OneWeekPayPeriod ? periodEndDateTime.AddDays(-7) : periodEndDateTime.AddDays(-14).AddSeconds(1),
                JobId = previousPunch.JobId,
                JobNameOrDescription = previousPunch.JobNameOrDescription,
                ReadOnly = true,
                PunchByUserId = previousPunch.PunchByUserId,
                PunchType = previousPunch.PunchType,
                UserId = previousPunch.UserId,
                BreakType = previousPunch.BreakType,
                BreakNotifications = previousPunch.BreakNotifications
            };
        }

        /// <summary>
        /// All users' cards for the current pay period.
        /// </summary>
        public Dictionary<Guid, TimeCard> GetAllTimeCards(bool includeDeleted = false)
        {
            DateTime now = DateTime.Now;
            DateTime periodEndDate = ApplicationSettings.GetPayPeriodEndDateTime(now);
            return GetAllTimeCards(periodEndDate, includeDeleted);
        }

        /// <summary>
        /// Per user, a list whose first entry is the current period's card and whose later entries
        /// follow older periods, up to five more. A user with no punches in some period gets no
        /// card for it, so list positions do not map to fixed periods. Example: a user with punches
        /// only in the current and third-previous periods gets two entries.
        /// </summary>
        public Dictionary<Guid, List<TimeCard>> GetAllTimeCards2(bool includeDeleted, bool includePreviousPeriods)
        {
            var returnValue = new Dictionary<Guid, List<TimeCard>>();

            DateTime now = DateTime.Now;
            DateTime periodEndDate = ApplicationSettings.GetPayPeriodEndDateTime(now);
            Dictionary<Guid, TimeCard> timeCards = GetAllTimeCards(periodEndDate, includeDeleted);

            foreach (Guid timeCardKey in timeCards.Keys)
            {
                if (!returnValue.ContainsKey(timeCardKey))
                {
                    returnValue.Add(timeCardKey, new List<TimeCard>());
                }
                returnValue[timeCardKey].Add(timeCards[timeCardKey]);
            }

            if (includePreviousPeriods)
            {
                for (var i = 1; i <= 5; i++)
                {
                    DateTime previousPeriodEndDate = ApplicationSettings.GetPayPeriodEndDateTime((now).AddDays(ApplicationSettings.ServerSite.OneWeekPayPeriod ? -7 * i : -14 * i));   //calc. past pay period end date
                    Dictionary<Guid, TimeCard> previousTimeCards = GetAllTimeCards(previousPeriodEndDate, includeDeleted);

                    foreach (Guid timeCardKey in previousTimeCards.Keys)
                    {
                        if (!returnValue.ContainsKey(timeCardKey))
                        {
                            returnValue.Add(timeCardKey, new List<TimeCard>());
                        }
                        returnValue[timeCardKey].Add(previousTimeCards[timeCardKey]);
                    }
                }
            }
            return returnValue;
        }
        /// <summary>
        /// Builds the cards for one period from two queries: the active users in the window and all
        /// punches grouped by user. Cards are built in parallel, hence the ConcurrentDictionary; a
        /// user with no punch list gets no card, and TryAdd keeps the first card if a user id
        /// appears twice. periodEndDate is used as given, not normalised.
        /// </summary>
        public Dictionary<Guid, TimeCard> GetAllTimeCards(DateTime periodEndDate, bool includeDeleted = false)
        {
            var timeCards = new ConcurrentDictionary<Guid, TimeCard>();
            var punchDal = new PunchDal();

            var users = punchDal.GetActiveUsersWithName(ApplicationSettings.ServerSite.OneWeekPayPeriod ? periodEndDate.AddDays(-7) : periodEndDate.AddDays(-14), periodEndDate, false);
            Dictionary<Guid, List<Punch>> allPunchData = punchDal
                .GetAllPunchesByDateAsc(ApplicationSettings.ServerSite.OneWeekPayPeriod ? periodEndDate.AddDays(-7) : periodEndDate.AddDays(-14), periodEndDate, includeDeleted);

            Parallel.ForEach(users, (user) =>
            {
                if (allPunchData.ContainsKey(user.UserId))
                {
                    timeCards.TryAdd(user.UserId, GetTimeCardByUserIdByStartDateTimeEndDateTime(user.UserId, ApplicationSettings.ServerSite.OneWeekPayPeriod ? periodEndDate.AddDays(-7) : periodEndDate.AddDays(-14), periodEndDate, periodEndDate,
                        allPunchData[user.UserId]));
                }
            });

            return timeCards.ToDictionary(pair => pair.Key, pair => pair.Value);
        }

        /// <summary>
        /// Unacknowledged-adjustment punches of one user over six pay periods ending at the current
        /// period end, grouped by user id. Example: weekly periods cover 42 days and two-week
        /// periods 84.
        /// </summary>
        public Dictionary<Guid, List<Punch>> GetAllPunchesWithAdjustmentUnacknowledged(Guid userId)
        {
            var punchDal = new PunchDal();
            var now = DateTime.Now;
            var endDateTime = GetPeriodEndDateTime(now);
            var startDateTime = ApplicationSettings.ServerSite.OneWeekPayPeriod ? endDateTime.AddDays(-7 * 6) : endDateTime.AddDays(-14 * 6);  // 6 pay periods because current period takes one slot

            var allAdjustedPunchData = punchDal.GetAllPunchesWithAdjustmentUnacknowledged(startDateTime, endDateTime, userId);

            var returnValue = new Dictionary<Guid, List<Punch>>();
            foreach (var punch in allAdjustedPunchData)
            {
                if (!returnValue.ContainsKey(punch.UserId))
                {
                    returnValue.Add(punch.UserId, new List<Punch>());
                }
                returnValue[punch.UserId].Add(punch);
            }

            return returnValue;
        }

        /// <summary>
        /// Same six-period window, with declined adjustments for all users, grouped by user id.
        /// </summary>
        public Dictionary<Guid, List<Punch>> GetAllPunchesWithAdjustmentDeclines()
        {
            var punchDal = new PunchDal();
            var now = DateTime.Now;
            var endDateTime = GetPeriodEndDateTime(now);
            var startDateTime = ApplicationSettings.ServerSite.OneWeekPayPeriod ? endDateTime.AddDays(-7 * 6) : endDateTime.AddDays(-14 * 6);  // 6 pay periods because current period takes one slot

            var allAdjustedPunchData = punchDal.GetAllPunchesWithAdjustmentDeclined(startDateTime, endDateTime);

            var returnValue = new Dictionary<Guid, List<Punch>>();
            foreach (var punch in allAdjustedPunchData)
            {
                if (!returnValue.ContainsKey(punch.UserId))
                {
                    returnValue.Add(punch.UserId, new List<Punch>());
                }
                returnValue[punch.UserId].Add(punch);
            }

            return returnValue;
        }

        /// <summary>
        /// Deleted punches across the same six-period window, copied into a new list.
        /// </summary>
        public List<Punch> GetAllPunchesMarkedDeleted()
        {
            var punchDal = new PunchDal();
            var now = DateTime.Now;
            var endDateTime = GetPeriodEndDateTime(now);
            var startDateTime = ApplicationSettings.ServerSite.OneWeekPayPeriod ? endDateTime.AddDays(-7 * 6) : endDateTime.AddDays(-14 * 6);  // 6 pay periods because current period takes one slot

            var punches = punchDal.GetAllPunchesMarkedDeleted(startDateTime, endDateTime);

            List<Punch> allDeletedPunchData = new List<Punch>();
            allDeletedPunchData.AddRange(punches);

            return allDeletedPunchData;
        }

        // Fetch timecard dto and hydrate with punches from punch data within this period
        private TimeCard GetTimeCardByUserIdByStartDateTimeEndDateTime(Guid userId, string userName,
            DateTime startDateTime, DateTime endDateTime, DateTime periodEndDateTime, List<Punch> punchData, List<Renrotec.DAL.EntityFramework.Punch> allPunches, Dictionary<Guid, decimal> userJobsAndRates)
        {
            var timeCard = new TimeCard(userId, userName, startDateTime, endDateTime);

            if (!punchData.Any())
            {
                var previousPunch = GetPreviousPunch(userId, startDateTime, allPunches);
                if (previousPunch != null && previousPunch.PunchType == PunchType.In && !previousPunch.Deleted)
                {
                    var dummyInPunch = GenerateReadOnlyClockInWithJobName(previousPunch, periodEndDateTime);
                    timeCard.Punches.Add(dummyInPunch);
                }
            }
            else
            {
                foreach (var punch in punchData)
                {
                    if (timeCard.ActivePunches.Count == 0)
                    {
                        if ((punch != null && !punch.Deleted) && punch.PunchType != PunchType.In && punch.PreviousPunch != null)
                        {
                            var dummyInPunch = GenerateReadOnlyClockInWithJobName(punch.PreviousPunch, periodEndDateTime);
                            timeCard.Punches.Add(dummyInPunch);
                        }
                    }
                    if (punch.PreviousPunch != null && punch.PreviousPunch.PunchType == PunchType.Out && punch.PreviousPunch.BreakType != BreakType.None)
                    {
                        punch.BreakType = punch.PreviousPunch.BreakType;
                    }
                    timeCard.Punches.Add(punch);
                }
            }
            timeCard.Punches = timeCard.ActivePunches.ToList();
            // Added for breaks
            if (timeCard.Punches.Count > 0)
            {
                timeCard.UserBreaks = GetUserBreakStatus(timeCard.Punches);
            }


            return timeCard;
        }

        private List<Renrotec.DAL.EntityFramework.Punch> GetPunchDataByStartDateTimeEndDateTime(DateTime startDateTime, DateTime endDateTime)
        {
            var punchDal = new PunchDal();
            return
                punchDal.SelectRecordPunchDateTimeRange(startDateTime, endDateTime)
                    .OrderBy(o => o.PunchDateTime)
                    .ToList();
        }

        /// <summary>
        /// GetCurrentPunch returns null for a user with no punch, and reading PunchDateTime then
        /// throws NullReferenceException, so callers must know the user has punched.
        /// </summary>
        public DateTime GetCurrentPunchDateTime(Guid userId)
        {
            Punch punch = GetCurrentPunch(userId);
            return punch.PunchDateTime;
        }

        /// <summary>
        /// One GetCurrentPunch query per active user in the range; users with no current punch are
        /// left out.
        /// </summary>
        public IEnumerable<Punch> GetCurrentPunches(DateTime startDateTime, DateTime endDateTime)
        {
            var returnPunches = new List<Punch>();

            var punchDal = new PunchDal();
            var userIds = punchDal.GetActiveUsers(startDateTime, endDateTime, true);
            foreach (var userId in userIds)
            {
                var punch = punchDal.GetCurrentPunch(userId);
                if (punch != null)
                    returnPunches.Add(punch);
            }
            
            return returnPunches;
        }

        public Punch GetCurrentPunch(Guid userId)
        {
            var punchDal = new PunchDal();
            return punchDal.GetCurrentPunch(userId);
        }

        /// <summary>
        /// The pay-period flag is passed through to the DAL lookup.
        /// </summary>
        public Punch GetPreviousPunch(Guid userId, DateTime punchTime)
        {
            var punchDal = new PunchDal();
            return punchDal.GetPreviousPunch(userId, punchTime, ApplicationSettings.ServerSite.OneWeekPayPeriod);
        }
        public Punch GetPreviousPunchFromNewPunch(Guid userId, DateTime punchTime)
        {
            var punchDal = new PunchDal();
            return punchDal.GetPreviousPunchFromNewPunch(userId, punchTime, ApplicationSettings.ServerSite.OneWeekPayPeriod);
        }
        public Punch GetPreviousShiftPunch(Guid userId, DateTime punchTime)
        {
            var punchDal = new PunchDal();
            return punchDal.GetPreviousShiftPunch(userId, punchTime, ApplicationSettings.ServerSite.OneWeekPayPeriod);
        }

        /// <summary>
        /// Returns the first row in list order that is older than punchTime by more than 100 ms,
        /// belongs to the user and is not deleted, so the list must be sorted newest first to get
        /// the nearest earlier punch. Example: punchTime 12:00:00.000 gives a cutoff of
        /// 11:59:59.900, so a punch at 11:59:59.950 is not counted.
        /// </summary>
        public Punch GetPreviousPunch(Guid userId, DateTime punchTime, List<Renrotec.DAL.EntityFramework.Punch> punchData)
        {
            DateTime previousPunchTime = punchTime.AddMilliseconds(-100); //  subtract a bit to makes sure not the same time
            Renrotec.DAL.EntityFramework.Punch punch = punchData.FirstOrDefault(o => o.PunchDateTime < previousPunchTime && o.UserId == userId && !o.Deleted);

            if (punch == null)
                return null;

            PunchData pd = (PunchData)ObjUtils.Deserialize(punch.PunchData, FormatterType.Xml);
            // The row's column value replaces the time inside the XML, so the returned punch
            // reports the column time.
            pd.Punch.PunchDateTime = punch.PunchDateTime;

            return pd.Punch;
        }

        /// <summary>
        /// Same rule as the row overload: the first match in list order wins, with a 100 ms margin,
        /// and null when nothing matches.
        /// </summary>
        public Punch GetPreviousPunch(Guid userId, DateTime punchTime, List<Punch> punchData)
        {
            DateTime previousPunchTime = punchTime.AddMilliseconds(-100); //  subtract a bit to makes sure not the same time
            Punch punch = punchData.FirstOrDefault(o => o.PunchDateTime < previousPunchTime && o.UserId == userId && !o.Deleted);

            if (punch == null)
                return null;

            return punch;
        }

        public Punch GetPreviousBreakPunch(Guid userId, DateTime punchTime)
        {
            var punchDal = new PunchDal();
            return punchDal.GetPreviousBreakPunch(userId, punchTime, ApplicationSettings.ServerSite.OneWeekPayPeriod);
        }

        /// <summary>
        /// Builds the whole time card for the period, generated punches included, and returns the
        /// latest shift clock-in before the given punch; GetPunch must find punchId, since its time
        /// is read.
        /// </summary>
        public Punch GetPreviousShiftPunch(Guid userId, Guid punchId, DateTime periodEndDateTime)
        {
            var timeCard = GetTimeCard(userId, periodEndDateTime);
            var punch = GetPunch(punchId);
            return timeCard.Punches.OrderByDescending(o => o.PunchDateTime).Where(p => p.BreakType == BreakType.None && p.PunchType == PunchType.In && p.PunchDateTime < punch.PunchDateTime).FirstOrDefault();

        }
        public bool DoesPunchWithSameTimeExist(Guid userId, Guid punchId, DateTime punchTime)
        {
            var punchDal = new PunchDal();
            return punchDal.DoesPunchWithSameTimeExist(userId, punchId, punchTime);
        }

        public Punch GetNextPunch(Guid userId, DateTime punchTime)
        {
            var punchDal = new PunchDal();
            return punchDal.GetNextPunch(userId, punchTime);
        }

        /// <summary>
        /// Returns the punches after punchTime up to and including the next shift clock-out, or all
        /// of them when there is none. excludeDeleted only stops a deleted clock-out from ending
        /// the range; deleted punches before the chosen clock-out are still returned.
        /// FirstOrDefault picks the earliest clock-out only if the DAL returns punches in time
        /// order.
        /// </summary>
        public List<Punch> GetNextPunches(Guid userId, DateTime punchTime, bool excludeDeleted = false)
        {
            var punchDal = new PunchDal();
            var punches = punchDal.GetNextPunches(userId, punchTime);
            Punch nextShiftPunchOut;
            if (!excludeDeleted)
            {
                nextShiftPunchOut =
                    punches.FirstOrDefault(p =>
                        p.PunchDateTime > punchTime && p.PunchType == PunchType.Out && p.BreakType == BreakType.None);
            }
            else
            {
                nextShiftPunchOut =
                    punches.FirstOrDefault(p =>
                        p.PunchDateTime > punchTime && p.PunchType == PunchType.Out && p.BreakType == BreakType.None && !p.Deleted);
            }

            if (nextShiftPunchOut != null)
            {
                // return all punches up to and including that punch
                return punches.Where(p => p.PunchDateTime <= nextShiftPunchOut.PunchDateTime).ToList();
            }
            return punches;
        }

        public List<Punch> GetPreviousPunchesInShift(Guid userId, DateTime punchTime)
        {
            var punchDal = new PunchDal();
            return punchDal.GetPreviousPunchesInShift(userId, punchTime);
        }

        public List<Punch> GetPunchesBetweenTimePeriod(Guid userId, DateTime startTime, DateTime endTime)
        {
            var punchDal = new PunchDal();
            return punchDal.GetPunchesBetweenTimePeriod(userId, startTime, endTime);
        }

        /// <summary>
        /// Any In counts, including the return from a break; a user on break has a break Out as
        /// last punch and so counts as clocked out.
        /// </summary>
        public bool IsUserClockedIn(Guid userId)
        {
            var punch = GetCurrentPunch(userId);
            return punch != null && punch.PunchType == PunchType.In;
        }

        /// <summary>
        /// Plain negation, so a user on break is reported as clocked out.
        /// </summary>
        public bool IsUserClockedOut(Guid userId)
        {
            return !IsUserClockedIn(userId);
        }

        /// <summary>
        /// True when the latest punch is a return from a break, meaning the user is working again
        /// after a break.
        /// </summary>
        public bool IsUserClockedInFromBreak(Guid userId)
        {
            var lastPunch = GetCurrentPunch(userId);
            if (lastPunch != null && (lastPunch.BreakType != BreakType.None && lastPunch.PunchType == PunchType.In))
            {
                return true;
            }
            return false;
        }

        #endregion

        #region ISerializable Implementor

        /// <summary>
        /// Used by BinaryFormatter. It reads the two stored values into the static fields,
        /// replacing the process-wide singleton and _timeCards, and does not call Initialize, so
        /// the site settings keep their loaded values.
        /// </summary>
        private TimeCardManager(SerializationInfo info, StreamingContext context)
        {
            _timecardmanager = (TimeCardManager)info.GetValue("TimeCardManager", typeof(TimeCardManager));
            _timeCards = (Dictionary<Guid, TimeCard>)info.GetValue("TimeCards", typeof(Dictionary<Guid, TimeCard>));
        }

        /// <summary>
        /// Writes the static singleton and _timeCards, not fields of this object, plus a newly
        /// generated id string on each call; the serialization constructor reads back only the
        /// first two values.
        /// </summary>
        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            info.AddValue("TimeCardManager", _timecardmanager, typeof(TimeCardManager));
            info.AddValue("TimeCards", _timeCards, typeof(Dictionary<Guid, TimeCard>));
            info.AddValue("TimeCardManagerId", Guid.NewGuid().ToString(), typeof(String));
        }

        #endregion

        #region Util Methods

        /// <summary>
        /// ConvertPunchDataToPunch turns the stored row into the Punch object.
        /// </summary>
        public Punch GetPunch(Guid punchId)
        {
            var punchDal = new PunchDal();
            return PunchDal.ConvertPunchDataToPunch(punchDal.SelectRecordById(punchId));
        }

        /// <summary>
        /// Soft delete: the row stays, its Deleted flag is set and its PunchData is replaced by the
        /// given punch, then the punch is resent on the bus.
        /// </summary>
        public void DeletePunch(Punch punch, Guid editedByUserId)
        {
            var punchDal = new PunchDal();
            var dbPunch = punchDal.SelectRecordById(punch.PunchId);
            dbPunch.Deleted = true;
            var pd = new PunchData { Punch = punch };
            dbPunch.PunchData = ObjUtils.Serialize(pd, FormatterType.Xml);
            punchDal.UpdateRecord(dbPunch, editedByUserId);

            DataServiceBus.SendCommand(punch, LaborDataCommandType.UpdateClock, punch.PunchId);
        }

        public Punch GetLastNonBreakPunch(Guid userId)
        {
            var punchDal = new PunchDal();
            return punchDal.GetLastNonBreakPunch(userId);
        }

        public static DateTime GetPeriodEndDateTime(DateTime punchDateTime)
        {
            return ApplicationSettings.GetPayPeriodEndDateTime(punchDateTime);
        }

        public static DateTime GetPeriodStartDateTime(DateTime punchDateTime)
        {
            return ApplicationSettings.GetPayPeriodStartDateTime(punchDateTime);
        }

        public bool HasPunch(Guid userId)
        {
            var punchDal = new PunchDal();
            return punchDal.HasPunch(userId);
        }

        /// <summary>
        /// Register a lock for the objectID.  If another mutating action attempts to operate on this object, 
        /// an exception should be thrown.  The lock is released either immediately after the async operation completes or when it
        /// expires.
        /// </summary>
        /// <param name="objectId"></param>
        /// <returns></returns>
        public IDisposable LockObjectId(Guid objectId)
        {
            Log.DebugFormat("method called objectId:{0}", objectId);
            lock (_objectLocks)
            {
                // An existing entry blocks the caller unless it is stale. The stored value is
                // creation time plus 31 s, and it is removed only when it lies 60 s or more in the
                // past. Example: a lock taken at T stores T+31; a call at T+40 compares T+31 with
                // T-20 and throws; a call at T+91 or later removes the entry and takes the lock.
                if (_objectLocks.ContainsKey(objectId))
                {
                    if (_objectLocks[objectId] <= DateTime.Now.AddSeconds(-60))
                    {
                        Log.DebugFormat("Expiring lock, objectId:{0}", objectId);
                        _objectLocks.Remove(objectId);
                    }
                    else
                    {
                        throw new Exception("Processing... Please stand by");
                    }
                }
                // Add cannot meet a duplicate here, since any existing entry was removed or the
                // method threw above.
                _objectLocks.Add(objectId, DateTime.Now.AddSeconds(31));
            }
            Log.DebugFormat("LockUserOperation registered for objectId:{0}", objectId);
            // Disposing the returned object removes the entry; without Dispose it lingers until
            // the stale rule above clears it.
            return Disposable.Create(() => UnlockObjectId(objectId));
        }

        /// <summary>
        /// Removes the entry by id; a missing entry is ignored, so a second dispose does nothing.
        /// </summary>
        private void UnlockObjectId(Guid objectId)
        {
            Log.DebugFormat("method called objectId:{0}", objectId);
            lock (_objectLocks)
            {
                if (_objectLocks.ContainsKey(objectId))
                {
                    _objectLocks.Remove(objectId);
                    Log.DebugFormat("UnlockUserOperation unregistered for objectId:{0}", objectId);
                }
            }
        }

        #endregion

        internal void BreakMessageReceived(RenrotecEventArgs e)
        {
            switch (e.Message.Action)
            {
                case BroadcastAction.EmployeeScheduleCreated:
                case BroadcastAction.EmployeeScheduleUpdated:
                case BroadcastAction.EmployeeScheduleDeleted:
                case BroadcastAction.EmployeeScheduleConfigUpdated:
                    break;
            }
        }
        /// <summary>
        /// Shift punches show their job's name from the cached job list, falling back to the
        /// previous punch's job when the punch has none and to UNKNOWN when nothing matches; break
        /// punches show the break label for their id.
        /// </summary>
        private string GetJobNameOrDescription(Punch punch)
        {
            if (punch.BreakType == BreakType.None)
            {
                if (punch.JobId != Guid.Empty)
                {
                    return _cacheManager.Jobs.Where(j=>j.JobId==punch.JobId).FirstOrDefault()?.Name ?? "UNKNOWN";
                }
                else
                {
                    var previousPunch = GetPreviousPunch(punch.UserId, punch.PunchDateTime);
                    if (previousPunch != null)
                    {
                        return _cacheManager.Jobs.Where(j => j.JobId == previousPunch.JobId).FirstOrDefault()?.Name ?? "UNKNOWN";
                    }
                    else
                    {
                        return "UNKNOWN";
                    }
                }

            }
            return BreakSettings.GetBreakLabel(punch.BreakId);
        }

        /// <summary>
        /// Schedule enforcement for clock-in. It allows the punch (empty response) when neither
        /// schedule integration is on, when the job cache is unusable, or when the job does not
        /// enforce schedules. Otherwise it takes today's shifts for this user and job, picks the
        /// earliest-ending one not yet past its late clock-out allowance, and allows the punch only
        /// from start minus ClockInEarly to start plus ClockInLate. Example: start 09:00, early 10,
        /// late 5 allows 08:50 to 09:05; 08:45 gets the early error and 09:06 the late error.
        /// </summary>
        public TimeClockResponse CanUserClockIn(Guid userId, Guid jobId, DateTime punchTime)
        {
            try
            {
                if (!ServerSystemSetting.IsHotSchedulesEnabled && !ServerSystemSetting.IsScheduleAPIEnabled)
                {
                    return new TimeClockResponse();
                }

                Job job;
                if (_cacheManager.ValidJobCache && _cacheManager.Jobs != null && _cacheManager.Jobs.Any())
                {
                    // nothing to do in the case where job isn't enforced for the schedule
                    job = _cacheManager.Jobs.FirstOrDefault(o => o.JobId == jobId && o.EnforceSchedule);

                    if (job == null)
                    {
                        return new TimeClockResponse();
                    }
                }
                else
                {
                    return new TimeClockResponse();
                }

                // Seconds are dropped from the punch time so comparisons use whole minutes
                var actualClockInTime = new DateTime(punchTime.Year, punchTime.Month, punchTime.Day, punchTime.Hour, punchTime.Minute, 0);

                // No shifts cached for anyone throws; the catch below logs and rethrows it to the
                // caller.
                if (!_cacheManager.LaborSchedules.CacheData.Shifts.Any()) 
                    throw new System.Exception("Schedule not found for this user. See your manager.");

                // NOTE: We don't have to think about yesterday, or the past, because this endpoint is specifically for the clockin action.  PunchTime is the time of the user action.
                var schedulesToday = _cacheManager.LaborSchedules.CacheData.Shifts.Where(o => o.JobId == jobId && o.EmployeeId == userId && o.StartDateTime.Date == actualClockInTime.Date).OrderBy(o => o.EndDateTime).ToList();

                if (!schedulesToday.Any())
                {
                    return new TimeClockResponse()
                    {
                        Error = true,
                        ErrorMessage = "You are not scheduled to work today.",
                        ErrorCode = TimeClockResponse.TimeClockResponseError.NotScheduledToday
                    };
                }

                // Shifts whose end plus the late clock-out allowance has passed are dropped; none
                // left means the punch comes after every shift today.
                var orderedShifts = GetOrderedShifts(job, schedulesToday, actualClockInTime);

                if (!orderedShifts.Any())
                {
                    return new TimeClockResponse()
                    {
                        Error = true,
                        ErrorMessage = "You cannot clock in after your shift",
                        ErrorCode = job.ClockInLateAllowOverride ? TimeClockResponse.TimeClockResponseError.ClockInLateAllowOverride : TimeClockResponse.TimeClockResponseError.ClockInLateNoOverride
                    };
                }

                var scheduledClockInTime = orderedShifts.First().StartDateTime;
                DateTime earlyPunchTime = scheduledClockInTime;
                DateTime latePunchTime = scheduledClockInTime;

                // A null allowance means zero minutes, so that side of the window sits on the
                // scheduled start.
                earlyPunchTime = !job.ClockInEarly.HasValue
                    ? earlyPunchTime
                    : earlyPunchTime.AddMinutes(job.ClockInEarly.Value * -1);
                latePunchTime = !job.ClockInLate.HasValue ? latePunchTime : latePunchTime.AddMinutes(job.ClockInLate.Value);

                if (actualClockInTime < earlyPunchTime)
                {
                    return new TimeClockResponse()
                    {
                        Error = true,
                        ErrorMessage = $"You cannot clock in early. You're scheduled to work at {scheduledClockInTime.ToShortTimeString()}",
                        ErrorCode = job.ClockInEarlyAllowOverride ? TimeClockResponse.TimeClockResponseError.ClockInEarlyAllowOverride : TimeClockResponse.TimeClockResponseError.ClockInEarlyNoOverride
                    };
                }

                if (actualClockInTime > latePunchTime)
                {
                    return new TimeClockResponse()
                    {
                        Error = true,
                        ErrorMessage = $"You cannot clock in late. You're scheduled to work at {scheduledClockInTime.ToShortTimeString()}",
                        ErrorCode = job.ClockInLateAllowOverride ? TimeClockResponse.TimeClockResponseError.ClockInLateAllowOverride : TimeClockResponse.TimeClockResponseError.ClockInLateNoOverride
                    };
                }

                return new TimeClockResponse();
            }
            catch (Exception e)
            {
                Log.Error(e);
                throw;
            }
        }

        /// <summary>
        /// Keeps shifts whose end, extended by ClockOutLate minutes, is at or after punchTime,
        /// ordered by end. Example: a shift ending 17:00 with ClockOutLate 15 is kept for a punch
        /// at 17:10 and dropped at 17:20; a null allowance counts as 0.
        /// </summary>
        private static List<Shift> GetOrderedShifts(Job job, List<Shift> schedulesToday, DateTime punchTime)
        {
            return schedulesToday.Where(o => punchTime.AddMinutes(!job.ClockOutLate.HasValue ? 0 : job.ClockOutLate.Value * -1) <= o.EndDateTime)
                .OrderBy(o => o.EndDateTime).ToList();
        }

        /// <summary>
        /// Same gate as CanUserClockIn, applied to the shift end: the punch must fall between end
        /// minus ClockOutEarly and end plus ClockOutLate. Example: end 17:00, early 10, late 15
        /// allows 16:50 to 17:15, and 16:45 gets the early error.
        /// </summary>
        public TimeClockResponse CanUserClockOut(Guid userId, Guid jobId, DateTime punchTime)
        {
            try
            {
                if (!ServerSystemSetting.IsHotSchedulesEnabled && !ServerSystemSetting.IsScheduleAPIEnabled)
                {
                    return new TimeClockResponse();
                }

                Job job;
                if (_cacheManager.ValidJobCache && _cacheManager.Jobs != null && _cacheManager.Jobs.Any())
                {
                    // nothing to do in the case where job isn't enforced for the schedule
                    job = _cacheManager.Jobs.FirstOrDefault(o => o.JobId == jobId && o.EnforceSchedule);

                    if (job == null)
                    {
                        return new TimeClockResponse();
                    }
                }
                else
                {
                    return new TimeClockResponse();
                }

                // Seconds are dropped from the punch time so comparisons use whole minutes
                var actualClockOutTime = new DateTime(punchTime.Year, punchTime.Month, punchTime.Day, punchTime.Hour, punchTime.Minute, 0);
                
                if (!_cacheManager.LaborSchedules.CacheData.Shifts.Any()) 
                    throw new System.Exception("Schedule not found for this user. See your manager.");

                // NOTE: We don't have to think about yesterday, or the past, because this endpoint is specifically for clock out action.  The punchtime is the date of the user action.
                var schedulesToday = _cacheManager.LaborSchedules.CacheData.Shifts.Where(o => o.JobId == jobId && o.EmployeeId == userId && o.StartDateTime.Date == actualClockOutTime.Date).OrderBy(o => o.EndDateTime).ToList();

                if (!schedulesToday.Any())
                {
                    return new TimeClockResponse()
                    {
                        Error = true,
                        ErrorMessage = "You are not scheduled to work today.",
                        ErrorCode = TimeClockResponse.TimeClockResponseError.NotScheduledTodayClockOut
                    };
                }

                List<Shift> orderedShifts = GetOrderedShifts(job, schedulesToday, actualClockOutTime);

                if (!orderedShifts.Any())
                {
                    // The message names the latest end among today's shifts, since schedulesToday
                    // is ordered by end time.
                    return new TimeClockResponse()
                    {
                        Error = true,
                        ErrorMessage = $"You cannot clock out after {schedulesToday.Last().EndDateTime.ToShortTimeString()}",
                        ErrorCode = job.ClockOutLateAllowOverride ? TimeClockResponse.TimeClockResponseError.ClockOutLateAllowOverride : TimeClockResponse.TimeClockResponseError.ClockOutLateNoOverride
                    };
                }

                var scheduleClockOutTime = orderedShifts.First().EndDateTime;
                DateTime earlyPunchTime = scheduleClockOutTime;
                DateTime latePunchTime = scheduleClockOutTime;

                earlyPunchTime = !job.ClockOutEarly.HasValue
                    ? earlyPunchTime
                    : earlyPunchTime.AddMinutes(job.ClockOutEarly.Value * -1);
                latePunchTime = !job.ClockOutLate.HasValue ? latePunchTime : latePunchTime.AddMinutes(job.ClockOutLate.Value);

                if (actualClockOutTime < earlyPunchTime)
                {
                    return new TimeClockResponse()
                    {
                        Error = true,
                        ErrorMessage = $"You cannot clock out. You're scheduled to work until {scheduleClockOutTime.ToShortTimeString()}",
                        ErrorCode = job.ClockOutEarlyAllowOverride ? TimeClockResponse.TimeClockResponseError.ClockOutEarlyAllowOverride : TimeClockResponse.TimeClockResponseError.ClockOutEarlyNoOverride
                    };
                }

                if (actualClockOutTime > latePunchTime)
                {
                    return new TimeClockResponse()
                    {
                        Error = true,
                        ErrorMessage = $"You cannot clock out. You're scheduled to work until {scheduleClockOutTime.ToShortTimeString()}",
                        ErrorCode = job.ClockOutLateAllowOverride ? TimeClockResponse.TimeClockResponseError.ClockOutLateAllowOverride : TimeClockResponse.TimeClockResponseError.ClockOutLateNoOverride
                    };
                }

                return new TimeClockResponse();
            }
            catch (Exception e)
            {
                Log.Error(e);
                throw;
            }
        }

        /// <summary>
        /// Sums unpaid break time in hours within a shift: each Out punch of unpaid type is paired
        /// with the next punch in time, whatever its kind, and their gap is added. Example: an
        /// unpaid Out at 12:00 and an In at 12:30 add 0.5; an unpaid Out with nothing after it adds
        /// nothing.
        /// </summary>
        public double GetBreakHoursBetweenShiftPunches(Guid userId, DateTime clockInDateTime, DateTime clockOutDateTime)
        {
            var breakHours = 0.0;
            var breakPunches = GetPunchesBetweenTimePeriod(userId, clockInDateTime, clockOutDateTime).OrderBy(bp => bp.PunchDateTime).ToList();

            if (breakPunches.Any())
            {
                foreach (var punchBreakClockOut in breakPunches.Where(bp => bp.PunchType == PunchType.Out).ToList())
                {
                    // The list is sorted by time, so FirstOrDefault finds the punch right after
                    // the break start.
                    var punchBreakClockIn = breakPunches.FirstOrDefault(bp => bp.PunchDateTime > punchBreakClockOut.PunchDateTime);
                    if ((punchBreakClockOut.BreakType == BreakType.Unpaid) && punchBreakClockIn != null)
                    {
                        breakHours += punchBreakClockIn.PunchDateTime.Subtract(punchBreakClockOut.PunchDateTime).TotalHours;
                    }
                }
            }

            return breakHours;
        }

        /// <summary>
        /// Cached shifts for one user whose start date lies in the 7- or 14-day window ending at
        /// periodEndDate, ordered by end time and mapped with names.
        /// </summary>
        public List<ShiftSchedule> GetUserScheduleByPeriodEndDateTime(Guid userId, DateTime periodEndDate)
        {
            var periodStartDate = ApplicationSettings.ServerSite.OneWeekPayPeriod ? periodEndDate.AddDays(-7) : periodEndDate.AddDays(-14);
            
            var userShifts = _cacheManager.LaborSchedules.CacheData.Shifts.Where(o => o.EmployeeId == userId && o.StartDateTime.Date >= periodStartDate && o.StartDateTime.Date <= periodEndDate).OrderBy(o => o.EndDateTime).ToList();
            return MapShiftsToShiftSchedule(userShifts);
        }

        /// <summary>
        /// Same window for all users.
        /// </summary>
        public List<ShiftSchedule> GetAllUsersScheduleByPeriodEndDateTime(DateTime periodEndDate)
        {
            var periodStartDate = ApplicationSettings.ServerSite.OneWeekPayPeriod ? periodEndDate.AddDays(-7) : periodEndDate.AddDays(-14);

            var userShifts = _cacheManager.LaborSchedules.CacheData.Shifts.Where(o => o.StartDateTime.Date >= periodStartDate && o.StartDateTime.Date <= periodEndDate).OrderBy(o => o.EndDateTime).ToList();
            return MapShiftsToShiftSchedule(userShifts);
        }

        /// <summary>
        /// User and job names come from the cache; a missing user or job leaves the name null.
        /// </summary>
        private List<ShiftSchedule> MapShiftsToShiftSchedule(List<Shift> shifts)
        {
            var returnValues = new List<ShiftSchedule>();
            if (shifts.Any())
            {
                foreach (var schedule in shifts)
                {
                    var shiftSchedule = new ShiftSchedule()
                    {
                        UserId = schedule.EmployeeId,
                        UserName = _cacheManager.Users.Where(u=>u.UserId==schedule.EmployeeId).FirstOrDefault()?.UserName,
                        JobName = _cacheManager.Jobs.Where(j=>j.JobId==schedule.JobId).FirstOrDefault()?.Name,
                        ShiftDate = schedule.StartDateTime.Date,
                        StartDateTime = schedule.StartDateTime,
                        EndDateTime = schedule.EndDateTime
                    };
                    returnValues.Add(shiftSchedule);
                }
            }
            return returnValues;
        }

        /// <summary>
        /// Repairs deleted punches in the six-period window that carry two or more PunchDeleted
        /// adjustments with the same PunchAdjustmentId. For such a punch the first duplicate gets a
        /// new id and is then removed by that id, and the punch is saved through UpdatePunch under
        /// the deleting user, which also increments ModifiedCount and resends it. One duplicate is
        /// removed per punch per run. Example: three deleted adjustments sharing an id lose one,
        /// leaving two for a later run.
        /// </summary>
        public void HealDeletedPunchesV1()
        {
            var deletedPunches = GetAllPunchesMarkedDeleted();
            foreach (var deletedPunch in deletedPunches)
            {
                if (deletedPunch.HasAdjustments)
                {
                    var hasDup = false;
                    foreach (var punchAdjustment in deletedPunch.Adjustments)
                    {
                        if (deletedPunch.Adjustments.Count(o => o.PunchAdjustmentId == punchAdjustment.PunchAdjustmentId && o.PunchDeleted) > 1)
                        {
                            hasDup = true;
                            break;
                        }
                    }

                    if (hasDup)
                    {
                        var duplicateNewId = Guid.NewGuid();
                        foreach (var punchAdjustment in deletedPunch.Adjustments.Where(o=>o.PunchDeleted && deletedPunch.Adjustments.Count(a => a.PunchAdjustmentId == o.PunchAdjustmentId && a.PunchDeleted) > 1))
                        {
                            // Only the first duplicate is renamed; the break ends the loop there.
                            punchAdjustment.PunchAdjustmentId = duplicateNewId;
                            break;
                        }
                        // The new id is unique, so First finds exactly the renamed adjustment and
                        // Remove takes it out.
                        deletedPunch.Adjustments.Remove(deletedPunch.Adjustments.First(o => o.PunchAdjustmentId == duplicateNewId));
                        UpdatePunch(deletedPunch, deletedPunch.DeletedByUserId);
                    }
                }
            }
        }

    }
}
