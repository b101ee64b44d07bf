/*
 * Defines the data objects the time clock passes around: punches with their adjustments and tip
 * figures, break settings and per-user break state, schedule rows, users, and the response
 * returned for a punch attempt. BreakSettings holds two breaks as flat fields, turns their
 * time-of-day values into minute counts, and can reshape them into a BreakConfiguration with
 * entries numbered 1 and 2. Punch carries the adjustment history, and its computed properties pick
 * the newest adjustment of each type to decide whether acknowledgment is still owed.
 * TimeClockResponse wraps a Punch with an error code whose second set of names reuses the values
 * of the first. The types share no state and need no call order, except that a Punch's collections
 * exist only when it is built with an id.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using Renrotec.DAL.DTO.Configuration;
using Renrotec.DAL.DTO.Roles;
using CyvoFen.Core.Localization;

namespace Renrotec.DAL.DTO.TimeClock
{
    /// <summary>
    /// Keeps track of breaks and break violations for a single user
    /// </summary>
    [Serializable]
    [DataContract]
    public class BreakNotification
    {
        /// <summary>
        /// Starts every notification as optional. All other members keep their type defaults
        /// (Guid.Empty, DateTime.MinValue, false, null) until set.
        /// </summary>
        public BreakNotification()
        {
            IsOptional = true;
        }

        [DataMember]
        public string BreakName { get; set; }

        [DataMember]
        public int BreakId { get; set; }

        /// <summary>
        /// Whether the break is paid or not
        /// </summary>
        [DataMember]
        public BreakType BreakType { get; set; }

        /// <summary>
        /// Punch that indicates breakpunch-in
        /// </summary>
        [DataMember]
        public Guid PunchId { get; set; }

        [DataMember]
        public Guid UserId { get; set; }

        [DataMember]
        public NotificationType NotificationType { get; set; }

        [DataMember]
        public string Message { get; set; }

        [DataMember]
        public DateTime Schedule { get; set; }

        [DataMember]
        public bool IsOptional { get; set; }

        [DataMember]
        public DateTime TimeStamp { get; set; }

        [DataMember]
        public bool AcknowledgedByUser { get; set; }

        /// <summary>
        /// Holds a user id rather than a flag, so Guid.Empty is the unacknowledged value the
        /// constructor leaves.
        /// </summary>
        [DataMember]
        public Guid AcknowledgedByManager { get; set; }
    }

    /// <summary>
    /// Flat settings for exactly two breaks. Each duration, repeat and alert value is a DateTime of
    /// which only the hour and minute count. The minute properties below turn them into whole
    /// minutes, and BreakConfiguration reshapes the labels and flags into list form.
    /// </summary>
    public class BreakSettings
    {
        /// <summary>
        /// new DateTime() is DateTime.MinValue at midnight, so these four read as 0 minutes until
        /// set. The repeat times get the same value as their default.
        /// </summary>
        public BreakSettings()
        {
            Break1AlertTime = new DateTime();
            Break1DurationTime = new DateTime();
            Break2AlertTime = new DateTime();
            Break2DurationTime = new DateTime();
        }

        /// <summary>
        /// Nullable: when unset, BreakViolationWarningTimeInMinutes reports 0 instead of throwing
        /// on Value.
        /// </summary>
        public DateTime? BreakViolationWarningTime { get; set; }

        public string Break1Label { get; set; }

        public DateTime Break1DurationTime { get; set; }

        public DateTime Break1RepeatTime { get; set; }

        public DateTime Break1AlertTime { get; set; }

        public bool Break1IsPaid { get; set; }

        public bool Break1IsActive { get; set; }

        public string Break2Label { get; set; }

        public DateTime Break2DurationTime { get; set; }

        public DateTime Break2RepeatTime { get; set; }

        public DateTime Break2AlertTime { get; set; }

        public bool Break2IsPaid { get; set; }

        public bool Break2IsActive { get; set; }

        /// <summary>
        /// Creates breakconfiguration object given the flat break settings
        /// </summary>
        public BreakConfiguration BreakConfiguration
        {
            get
            {
                // A new object is built on every read, so edits to it do not flow back into these
                // fields. The user and manager lists are handed over by reference, not copied.
                var config = new BreakConfiguration { BreakUserJobs = BreakUsers, BreakManagerJobs = BreakManagers, BreakSettingsList = new List<Renrotec.DAL.DTO.Configuration.BreakSettings>() };

                // Only the label, active flag and paid flag move across. The duration, repeat and
                // alert minutes stay on this class.
                var break1 = new Renrotec.DAL.DTO.Configuration.BreakSettings();

                break1.BreakId = 1;
                break1.BreakLabel = Break1Label;
                break1.IsActive = Break1IsActive;
                break1.IsPaidBreak = Break1IsPaid;

                config.BreakSettingsList.Add(break1);

                var break2 = new Renrotec.DAL.DTO.Configuration.BreakSettings();

                // Ids 1 and 2 are the only ids GetBreakLabel and GetBreakType recognise.
                break2.BreakId = 2;
                break2.BreakLabel = Break2Label;
                break2.IsActive = Break2IsActive;
                break2.IsPaidBreak = Break2IsPaid;

                config.BreakSettingsList.Add(break2);
               
                return config;
            }
        }

        /// <summary>
        /// Computes the same hour-and-minute sum the minute properties use inline. Seconds and the
        /// date part are dropped, so 01:45:30 gives 105.
        /// </summary>
        private int GetTotalMinutes(DateTime dte)
        {
            return (dte.Hour * 60) + dte.Minute;
        }

        public List<Guid> BreakUsers { get; set; }

        public List<Guid> BreakManagers { get; set; }

        /// <summary>
        /// Example: a repeat time of 02:30 gives 2*60+30 = 150. Because only the time of day is
        /// read, the result ranges from 0 to 1439.
        /// </summary>
        public int Break1IntervalInMinutes
        {
            get
            {
                return (Break1RepeatTime.Hour * 60) + Break1RepeatTime.Minute;
            }
        }

        public int Break2IntervalInMinutes
        {
            get
            {
                return (Break2RepeatTime.Hour * 60) + Break2RepeatTime.Minute;
            }
        }

        /// <summary>
        /// A duration of a day or more cannot be expressed this way. 00:15 gives 15.
        /// </summary>
        public int Break1DurationMinutes
        {
            get
            {
                return (Break1DurationTime.Hour * 60) + Break1DurationTime.Minute;
            }
        }

        public int Break2DurationMinutes
        {
            get
            {
                return (Break2DurationTime.Hour * 60) + Break2DurationTime.Minute;
            }
        }

        /// <summary>
        /// An alert time of 01:50 gives 110 minutes. An unset alert time gives 0.
        /// </summary>
        public int Break1WarningMinutes
        {
            get
            {
                return (Break1AlertTime.Hour * 60) + Break1AlertTime.Minute;
            }
        }

        public int Break2WarningMinutes
        {
            get
            {
                return (Break2AlertTime.Hour * 60) + Break2AlertTime.Minute;
            }
        }

        /// <summary>
        /// Any id other than 1 or 2 gives an empty string, not null.
        /// </summary>
        public string GetBreakLabel(int breakId)
        {
            if (breakId == 1)
                return Break1Label;

            if (breakId == 2)
                return Break2Label;

            return string.Empty;
        }

        /// <summary>
        /// Maps the paid flag of break 1 or 2 to PaidBreak or UnPaidBreak. Any other id falls
        /// through to ShiftEnd.
        /// </summary>
        public BreakType GetBreakType(int breakId)
        {
            if (breakId == 1)
            {
                if (!Break1IsPaid)
                    return BreakType.UnPaidBreak;
                else
                    return BreakType.PaidBreak;
            }

            if (breakId == 2)
            {
                if (!Break2IsPaid)
                    return BreakType.UnPaidBreak;
                else
                    return BreakType.PaidBreak;
            }

            return BreakType.ShiftEnd;
        }

        /// <summary>
        /// An unset warning time yields 0, and 00:10 yields 10, so callers cannot tell an unset
        /// value from midnight.
        /// </summary>
        public int BreakViolationWarningTimeInMinutes
        {
            get
            {
                if (!BreakViolationWarningTime.HasValue)
                    return 0;
                else
                    return (BreakViolationWarningTime.Value.Hour * 60) + BreakViolationWarningTime.Value.Minute;
            }
        }
    }

    /// <summary>
    /// The constructor supplies an empty list so breaks can be added without a null check.
    /// </summary>
    public class BreakStatus
    {
        public BreakStatus()
        {
            UserBreaks = new List<UserBreak>();
        }
        public Guid UserId { get; set; }
        public List<UserBreak> UserBreaks { get; set; }
    }

    public class ShiftSchedule
    {
        public Guid UserId { get; set; }
        public String UserName { get; set; }
        public String JobName { get; set; }
        public DateTime ShiftDate { get; set; }
        public DateTime StartDateTime { get; set; }
        public DateTime EndDateTime { get; set; }

        public ShiftSchedule()
        {  
        }
    }

    [Serializable]
    [DataContract]
    public class TimeClockResponse
    {
        /// <summary>
        /// Starts in the no-error state with an empty message. The Punch here comes from its
        /// parameterless constructor, so its Adjustments, BreakNotifications, DeclaredTip and
        /// TipDeclarationInfo are still null.
        /// </summary>
        public TimeClockResponse()
        {
            Punch = new Punch();
            ErrorCode = TimeClockResponseError.NoError;
            ErrorMessage = "";
            Error = false;
        }

        [DataMember]
        public Punch Punch { get; set; }

        [DataMember]
        public bool Error { get; set; }

        [DataMember]
        public TimeClockResponseError ErrorCode { get; set; }

        [DataMember]
        public string ErrorMessage { get; set; }

        /// <summary>
        /// Time clock error code.
        /// </summary>
        [Serializable]
        [DataContract]
        public enum TimeClockResponseError
        {
            /// <summary>
            /// NoError is 0 and the members after it count up by one. So
            /// ClockInTooEarly_CanOverride is 1, ClockInNotScheduled_CannotOverride is 10 and
            /// ClockOutNotScheduled_CannotOverride is 12.
            /// </summary>
            NoError = 0,
            ClockInTooEarly_CanOverride,
            ClockInTooEarly_CannotOverride,
            ClockInTooLate_CanOverride,
            ClockInTooLate_CannotOverride,
            ClockOutTooEarly_CanOverride,
            ClockOutTooEarly_CannotOverride,
            ClockOutTooLate_CanOverride,
            ClockOutTooLate_CannotOverride,
            ClockInNotScheduled_CanOverride,
            ClockInNotScheduled_CannotOverride,
            ClockOutNotScheduled_CanOverride,
            ClockOutNotScheduled_CannotOverride,

            // Names the time clock's schedule checks use (067 TimeCardManager).
            ClockInEarlyAllowOverride = ClockInTooEarly_CanOverride,
            /// <summary>
            /// Each alias takes the numeric value of the name it is set to, so the two compare
            /// equal and no new codes are added. With duplicate values, Enum.ToString may print
            /// either name.
            /// </summary>
            ClockInEarlyNoOverride = ClockInTooEarly_CannotOverride,
            ClockInLateAllowOverride = ClockInTooLate_CanOverride,
            ClockInLateNoOverride = ClockInTooLate_CannotOverride,
            ClockOutEarlyAllowOverride = ClockOutTooEarly_CanOverride,
            ClockOutEarlyNoOverride = ClockOutTooEarly_CannotOverride,
            ClockOutLateAllowOverride = ClockOutTooLate_CanOverride,
            ClockOutLateNoOverride = ClockOutTooLate_CannotOverride,
            /// <summary>
            /// Both not-scheduled aliases point at the cannot-override codes, 10 and 12, so the
            /// can-override not-scheduled codes 9 and 11 have no alias.
            /// </summary>
            NotScheduledToday = ClockInNotScheduled_CannotOverride,
            NotScheduledTodayClockOut = ClockOutNotScheduled_CannotOverride,
        }
    }

    [Serializable]
    [DataContract]
    public class User
    {
        [DataMember]
        public Guid UserId { get; set; }

        [DataMember]
        public string UserName { get; set; }

        public User()
        {
        }
    }

    /// <summary>
    /// Runtime state for one break of one user. The constructor sets nothing, so BreakNotifications
    /// is null and NextBreakSchedule is DateTime.MinValue until filled.
    /// </summary>
    public class UserBreak
    {
        public int BreakId { get; set; }

        public bool UserOnBreak { get; set; }

        public bool IsEnabled { get; set; }

        public bool BreakViolationWarningBreached { get; set; }

        /// <summary>
        /// Used to keep track of whether or not a reminder has been sent after the repeat time has lapsed.
        /// </summary>
        public bool BreakAlertBreached { get; set; }

        public DateTime NextBreakSchedule { get; set; }

        public bool IsOptional { get; set; }

        public List<BreakNotification> BreakNotifications { get; set; }

        public BreakType BreakType { get; set; }

        public string BreakLabel { get; set; }

        public UserBreak()
        {
        }
    }

    /// <summary>
    /// Controls its own binary serialization through ISerializable and writes only the Punch, under
    /// the key "Punch".
    /// </summary>
    [Serializable]
    public class PunchData : ISerializable
    {
        public PunchData()
        {
            Punch = new Punch();
        }
        [DataMember]
        public Punch Punch { get; set; }

        /// <summary>
        /// The formatter calls this when reading. The key and type must match GetObjectData, or
        /// GetValue throws a SerializationException.
        /// </summary>
        public PunchData(SerializationInfo info, StreamingContext ctx)
        {
            Punch = (Punch)info.GetValue("Punch", typeof(Punch));
        }

        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            info.AddValue("Punch", Punch, typeof(Punch));
        }

    }

    [Serializable]
    [DataContract]
    public class TimeClockConfiguration
    {
        [DataMember]
        public OvertimeRulesType OvertimeRules { get; set; }

        public TimeClockConfiguration()
        {

        }
    }

    [DataContract]
    public class TimeClockUser
    {
        [DataMember]
        public Guid UserId { get; set; }

        [DataMember]
        public string FullName { get; set; }

        [DataMember]
        public string KeyCode { get; set; }

        /// <summary>
        /// Backing field for the lazily created Jobs list.
        /// </summary>
        private List<Roles.Job> jobs;

        [DataMember]
        public List<Roles.Job> Jobs
        {
            // Never returns null: a null field, whether never set or set explicitly, is replaced
            // by a new empty list on the next read.
            get
            {
                if (jobs == null)
                {
                    jobs = new List<Roles.Job>();
                }
                return jobs;
            }
            set { jobs = value; }
        }
    }

    /// <summary>
    /// Only the Guid constructor runs Initialize. The parameterless one leaves the lists,
    /// DeclaredTip and TipDeclarationInfo null, which is why HasAdjustments checks for null.
    /// </summary>
    [Serializable]
    [DataContract]
    public class Punch
    {
        private void Initialize()
        {
            Adjustments = new List<PunchAdjustment>();
            DeclaredTip = new Tip();
            BreakNotifications = new List<BreakNotification>();
            TipDeclarationInfo = new TipDeclarationInfo();
        }

        public Punch()
        {

        }

        /// <summary>
        /// Sets the id, then creates empty adjustment and notification lists and fresh tip objects.
        /// </summary>
        public Punch(Guid punchId)
        {
            PunchId = punchId;
            Initialize();
        }

        [DataMember]
        public Guid UserId { get; set; }

        [DataMember]
        public bool ReadOnly { get; set; }

        [DataMember]
        public Guid PunchId { get; set; }

        [DataMember]
        public Guid JobId { get; set; }

        [DataMember]
        public string JobNameOrDescription { get; set; }

        [DataMember]
        public PunchType PunchType { get; set; }

        [DataMember]
        public BreakType BreakType { get; set; }

        [DataMember]
        public Tip DeclaredTip { get; set; }

        [DataMember]
        public DateTime PunchBusinessDate { get; set; }

        [DataMember]   
        public DateTime PunchDateTime { get; set; }

        [DataMember]
        public DateTime PunchDateTimeBeforeRounding { get; set; }

        /// <summary>
        /// Keeps track of who updated the punch. (i.e. the manager) 
        /// </summary>
        [DataMember]
        public Guid PunchByUserId { get; set; }

        /// <summary>
        /// Whether or not the record has been deleted.
        /// </summary>
        [DataMember]
        public bool Deleted { get; set; }

        /// <summary>
        /// Tracks which user deleted the punch.
        /// </summary>
        [DataMember]
        public Guid DeletedByUserId { get; set; }

        [DataMember]
        public int? ModifiedCount { get; set; }

        [DataMember]
        public List<PunchAdjustment> Adjustments { get; set; }

        [DataMember]
        public List<BreakNotification> BreakNotifications { get; set; }

        [DataMember]
        public int BreakId { get; set; }

        [DataMember]
        public bool OverrideSchedule { get; set; }

        [DataMember]
        public Guid OverrideScheduleByUserId { get; set; }

        /// <summary>
        /// False for both a null and an empty list, which guards the LINQ queries below.
        /// </summary>
        public bool HasAdjustments { get { return Adjustments != null && Adjustments.Count > 0; } }


        public List<PunchAdjustmentAcknowledgmentStatus> AcknowledgmentStatuses
        {
            get
            {
                // Collects at most one status per adjustment type. For each PunchAdjustmentType
                // value, the adjustment with the latest DateTimeStamp wins and older ones of that
                // type are ignored. For example, if one type has two adjustments, only the later
                // one's status is returned. Ties keep list order because OrderByDescending is
                // stable. Types with no adjustments add nothing.
                var ret = new List<PunchAdjustmentAcknowledgmentStatus>();

                if (HasAdjustments)
                {
                    foreach (PunchAdjustmentType type in Enum.GetValues(typeof(PunchAdjustmentType)))
                    {
                        var adj = Adjustments.Where(o => o.PunchAdjustmentType == type).OrderByDescending(o => o.DateTimeStamp).FirstOrDefault();
                        if (adj != null)
                        {
                            ret.Add(adj.AcknowledgmentStatus);
                        }
                    }
                }
                return ret;
            }
        }

        /// <summary>
        /// Makes the same newest-by-DateTimeStamp pick for a single type. Returns null when there
        /// are no adjustments or none of that type.
        /// </summary>
        public PunchAdjustment TopAdjustment(PunchAdjustmentType punchAdjustmentType)
        {
            if (HasAdjustments)
            {
                return Adjustments.Where(o => o.PunchAdjustmentType == punchAdjustmentType).OrderByDescending(o => o.DateTimeStamp).FirstOrDefault();
            }
            return null;
        }

        /// <summary>
        /// Identity rests on PunchId alone, matching Equals. Punches made with the parameterless
        /// constructor all have Guid.Empty, so they count as equal in sets and dictionaries.
        /// </summary>
        public override int GetHashCode()
        {
           return  PunchId.GetHashCode();
        }

        public override bool Equals(object obj)
        {
            var objPunch = obj as Punch;
            if (objPunch == null)
            {
                return false;
            }

            return (PunchId == objPunch.PunchId);
        }

        /// <summary>
        /// CashoutId, PreviousPunch and PunchPairId carry no DataMember attribute, so DataContract
        /// serialization leaves them out.
        /// </summary>
        public Guid CashoutId { get; set; }

        public Punch PreviousPunch { get; set; }

        [DataMember]
        public TipDeclarationInfo TipDeclarationInfo { get; set; }

        public Guid? PunchPairId { get; set; }

        /// <summary>
        /// True when any newest-per-type adjustment still requires acknowledgment or was declined.
        /// The status list is rebuilt on each read, here up to twice.
        /// </summary>
        public bool HasAdjustmentsUnacknowledged
        {
            get
            {
                if (AcknowledgmentStatuses.Contains(PunchAdjustmentAcknowledgmentStatus.RequiresAcknowledgment) || HasAdjustmentsDeclined)
                    return true;
                else
                    return false;
            }
        }

        public bool HasAdjustmentsDeclined
        {
            get
            {
                if (AcknowledgmentStatuses.Contains(PunchAdjustmentAcknowledgmentStatus.Declined))
                    return true;
                else
                    return false;
            }
        }
    }

    [Serializable]
    [DataContract]
    public class TipDeclarationInfo
    {
        /// <summary>
        /// The three amounts start at zero, the same value decimal properties would hold by
        /// default.
        /// </summary>
        public TipDeclarationInfo()
        {
            ChargedTip = decimal.Zero;
            TipShare = decimal.Zero;
            MinimumDeclaredTip = decimal.Zero;
        }

        [DataMember]
        public decimal ChargedTip { get; set; }///This is tip collected during cashout

        [DataMember]
        public decimal TipShare { get; set; }///This is the share of tip which employee will receive

        [DataMember]
        public decimal MinimumDeclaredTip { get; set; }///%of gross sales attributed to the employee's punch
    }
}
