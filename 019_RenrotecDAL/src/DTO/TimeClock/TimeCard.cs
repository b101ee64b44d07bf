/*
 * Holds one user's punches for a pay period and derives clock state from them. ActivePunches
 * filters out deleted punches, and GetLastActivePunch takes the latest of those by PunchDateTime.
 * IsClockedIn, IsClockedOut, IsOnBreak and NextPunchType all read that one punch's PunchType and
 * BreakType, so state changes only by adding, deleting or retiming punches. The period bounds live
 * in private fields that the parameterized constructors fill, and the business-date getters fall
 * back to the date part of the period times while their own field is still DateTime.MinValue. The
 * lookup methods search punches with the same Deleted state as a given punch and pick neighbours
 * by time.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using Renrotec.DAL.Commons;
using log4net;

namespace Renrotec.DAL.DTO.TimeClock
{
    /// <summary>
    /// 
    /// </summary>
    [Serializable]
    [DataContract]
    public class TimeCard
    {
        /// <summary>
        /// Logger shared by all instances; GetUserName and GetNextPunch write to it.
        /// </summary>
        private static readonly ILog Log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        private DateTime _periodStartDateTime;
        private DateTime _periodEndDateTime;
        /// <summary>
        /// DateTime.MinValue marks a business date as unset, and the business-date getters then
        /// fall back to the date part of the period times.
        /// </summary>
        private DateTime _periodStartBusinessDate = DateTime.MinValue;
        private DateTime _periodEndBusinessDate = DateTime.MinValue;

        /// <summary>
        /// 
        /// </summary>
        public TimeCard()
        {
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="userId"></param>
        /// <param name="periodStartDateTime"></param>
        /// <param name="periodEndDateTime"></param>
        public TimeCard(Guid userId, DateTime periodStartDateTime, DateTime periodEndDateTime)
        {
            UserId = userId;
            // GetUserName resolves the name through UserDal and returns an empty string instead of
            // throwing when no record is found or the lookup fails.
            UserName = GetUserName(userId);
            _periodStartDateTime = periodStartDateTime;
            _periodEndDateTime = periodEndDateTime;
            // Business dates start at midnight of each period time, so a start of 06:00 gives
            // 00:00 of that same day; the setters can override them later.
            _periodStartBusinessDate = _periodStartDateTime.Date;
            _periodEndBusinessDate = _periodEndDateTime.Date;
            // Only the parameterized constructors create UserBreaks, so after the parameterless
            // one it stays null until assigned.
            UserBreaks = new List<UserBreak>();
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="userId"></param>
        /// <param name="userName"></param>
        /// <param name="periodStartDateTime"></param>
        /// <param name="periodEndDateTime"></param>
        public TimeCard(Guid userId, string userName, DateTime periodStartDateTime, DateTime periodEndDateTime)
        {
            UserId = userId;
            // Takes the name as given and skips the UserDal lookup that the other constructor
            // makes.
            UserName = userName;
            _periodStartDateTime = periodStartDateTime;
            _periodEndDateTime = periodEndDateTime;
            _periodStartBusinessDate = _periodStartDateTime.Date;
            _periodEndBusinessDate = _periodEndDateTime.Date;
            UserBreaks = new List<UserBreak>();
        }

        /// <summary>
        /// 
        /// </summary>
        [DataMember]
        public List<Punch> Punches { get; set; } = new List<Punch>();

        /// <summary>
        /// 
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public bool IsClockedIn
        {
            get
            {
                // Counts a user on break as clocked in. The result is true when the latest active
                // punch is a ClockIn, or a ClockOut whose BreakType is anything but ShiftEnd. With
                // no active punches the first test fails and the rest are not evaluated, so the
                // result is false. Each GetLastActivePunch call re-filters and re-sorts Punches.
                var val = (GetLastActivePunch() != null) &&
                       (
                         (GetLastActivePunch().PunchType.Equals(PunchType.ClockIn))
                         ||
                         (GetLastActivePunch().PunchType.Equals(PunchType.ClockOut) &&
                          !GetLastActivePunch().BreakType.Equals(BreakType.ShiftEnd))
                        );

                return val;
            }
        }

        /// <summary>
        /// 
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public bool IsClockedOut
        {
            get
            {
                // Read once and reused, so all three tests see the same punch.
                var lastActivePunch = GetLastActivePunch();
                // True only for a latest ClockOut with BreakType ShiftEnd. No active punches gives
                // false, so a fresh card is neither clocked in nor clocked out.
                var val = lastActivePunch != null &&
                          lastActivePunch.PunchType == PunchType.ClockOut &&
                          lastActivePunch.BreakType.Equals(BreakType.ShiftEnd);

                return val;
            }
        }

        /// <summary>
        /// 
        /// </summary>
        [DataMember]
        public bool IsOnBreak
        {
            get
            {
                //if the punch has a break type then that means user is on break
                var lastActivePunch = GetLastActivePunch();
                // True for a ClockOut that did not end the shift, the same case IsClockedIn
                // accepts in its second branch, so IsOnBreak being true implies IsClockedIn is
                // true.
                var val = lastActivePunch != null &&
                          lastActivePunch.PunchType == PunchType.ClockOut  &&
                          !lastActivePunch.BreakType.Equals(BreakType.ShiftEnd);

                return val;
            }
            // Discards any assigned value, so after deserialization the property still reports
            // what the punches imply.
            set
            {
            }
        }

        /// <summary>
        /// 
        /// </summary>
        /// <returns></returns>
        public Punch GetLastActivePunch()
        {
            if (ActivePunches != null)
            {
                // Sorts newest first. OrderByDescending is stable, so among punches with equal
                // PunchDateTime the one earlier in Punches wins. An empty list yields null.
                var punches = ActivePunches.OrderByDescending(o => o.PunchDateTime);

                return punches.FirstOrDefault();
            }

            return null;
        }

        /// <summary>
        /// 
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public bool HasActivePunch
        {
            get 
            { 
                // Counts only punches whose Deleted is false, so a card holding only deleted
                // punches reports false.
                return ActivePunches.Count > 0; 
            }
        }

        /// <summary>
        /// 
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public List<Punch> ActivePunches
        {
            get
            {
                // Builds a new filtered list on every read, so adding to or removing from the
                // result leaves Punches unchanged. A null Punches gives an empty list.
                return Punches != null ? Punches.Where(o => o.Deleted == false).ToList() : new List<Punch>();
            }
        }
        
        /// <summary>
        /// 
        /// </summary>
        [DataMember]
        public Guid UserId { get; set; }

        /// <summary>
        /// 
        /// </summary>
        [DataMember]
        public string UserName { get; set; }

        /// <summary>
        /// 
        /// </summary>
        [DataMember]
        public List<Tip> DeclaredTips
        {
            get
            {
                // Collects the non-null DeclaredTip of each active punch in Punches order; deleted
                // punches contribute nothing, and the list is rebuilt on each read.
                return ActivePunches.Where(activePunch => activePunch.DeclaredTip != null)
                    .Select(activePunch => activePunch.DeclaredTip)
                    .ToList();
            }
        }

        /// <summary>
        /// 
        /// </summary>
        [DataMember]
        public PunchType NextPunchType
        {
            // Returns ClockOut only when clocked in and not on break, and ClockIn otherwise. A
            // latest ClockIn gives ClockOut. A latest ClockOut with a non-ShiftEnd break gives
            // ClockIn. A latest ShiftEnd, or no punches at all, also gives ClockIn.
            get { return IsClockedIn && !this.IsOnBreak ? PunchType.ClockOut : PunchType.ClockIn; }
            // Accepts and discards assigned values, so a deserialized NextPunchType is recomputed
            // from Punches on the next read.
            set { }
        }

        /// <summary>
        /// 
        /// </summary>
        [DataMember]
        public decimal RegularHours { get; set; }

        /// <summary>
        /// 
        /// </summary>
        [DataMember]
        public decimal OvertimeHours { get; set; }

        /// <summary>
        /// 
        /// </summary>
        [DataMember]
        public decimal DoubleOvertimeHours { get; set; }

        /// <summary>
        /// 
        /// </summary>
        [System.Xml.Serialization.XmlElement(DataType = "dateTime")]
        [DataMember]
        public DateTime PeriodStartDateTime
        {
            get
            {
                return _periodStartDateTime;
            }
            set
            {
                // Changing the start does not move a business date that is already set, and both
                // parameterized constructors set one. Only a card whose business date is still
                // MinValue follows the new start.
                _periodStartDateTime = value;
            }
        }

        /// <summary>
        /// 
        /// </summary>
        [System.Xml.Serialization.XmlElement(DataType = "dateTime")]
        [DataMember]
        public DateTime PeriodEndDateTime
        {
            get
            {
                return _periodEndDateTime;
            }
            set
            {
                // As with the start, PeriodEndBusinessDate follows this value only while its own
                // field is MinValue.
                _periodEndDateTime = value;
            }
        }

        /// <summary>
        /// 
        /// </summary>
        [System.Xml.Serialization.XmlElement(DataType = "date")]
        [DataMember]
        public DateTime PeriodStartBusinessDate
        {
            get
            {
                // Returns the stored date, or the date part of PeriodStartDateTime while the field
                // is MinValue; assigning MinValue restores that fallback.
                return _periodStartBusinessDate == DateTime.MinValue ? _periodStartDateTime.Date : _periodStartBusinessDate.Date;
            }
            set
            {
                // Drops the time of day, so 06:30 is stored as 00:00 of the same day.
                _periodStartBusinessDate = value.Date;
            }
        }

        /// <summary>
        /// 
        /// </summary>
        [System.Xml.Serialization.XmlElement(DataType = "date")]
        [DataMember]
        public DateTime PeriodEndBusinessDate
        {
            get
            {
                // Uses the same MinValue fallback as the start, but returns the stored value as
                // set, time of day included.
                return _periodEndBusinessDate == DateTime.MinValue ? _periodEndDateTime.Date : _periodEndBusinessDate;
            }
            set
            {
                // Keeps any time of day the caller passes, unlike the start setter, which
                // truncates to the date.
                _periodEndBusinessDate = value;
            }
        }

        /// <summary>
        /// 
        /// </summary>
        [DataMember]
        public List<UserBreak> UserBreaks { get; set; }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="userId"></param>
        /// <returns></returns>
        private static string GetUserName(Guid userId)
        {
            // Starts empty, so a missing user and a failed lookup both yield an empty name.
            string retValue = string.Empty;

            try
            {
                UserDal userDal = new UserDal();
                var objUser = userDal.SelectRecordById(userId);
                if (objUser != null)
                {
                    retValue = objUser.UserName;
                }
            }
            catch (Exception e)
            {
                // Logs the failure as a warning and swallows it, so the constructor that calls
                // this never throws from the lookup.
                Log.WarnFormat("Failed to get user name for {0}.  Error = {1}", userId, e.ToString());
            }

            return retValue;
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="punchId"></param>
        /// <returns></returns>
        [Obsolete]
        private Punch GetPunchById(Guid punchId)
        {
            Punch retValue = null;

            // Searches all of Punches, deleted or not, and returns the first punch with a matching
            // PunchId, or null.
            var punch = Punches
                .Where(o => o.PunchId == punchId).FirstOrDefault();

            if (punch != null)
            {
                retValue = punch;
            }

            return retValue;
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="punch"></param>
        /// <returns></returns>
        [Obsolete]
        public Punch GetNextPunch(Punch punch)
        {
            List<Punch> listPunch = new List<Punch>();

            // Keeps only punches with the same Deleted state as the given punch, so deleted
            // punches are compared with deleted ones and active punches with active ones. The
            // punch and Punches must both be non-null.
            listPunch.AddRange(Punches.Where(o => o.Deleted == punch.Deleted));

            var result = GetNextPunch(punch.PunchId, listPunch);

            return result;
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="punchId"></param>
        /// <param name="punches"></param>
        /// <returns></returns>
        private Punch GetNextPunch(Guid punchId, List<Punch> punches)
        {
           // Sorts by PunchDateTime and finds the position of the object GetPunchById returns from
           // the full Punches list. For punches sorted as A, B, C, B gives index 1 and C is
           // returned. If the punch is not in this list, IndexOf gives -1 and the earliest punch
           // is returned.
           var result = punches.OrderBy(p => p.PunchDateTime).ToList().IndexOf(GetPunchById(punchId));
           Log.DebugFormat("GetNextPunch current punch Index: {0}", result);
           // An index past the end returns null, as with C at index 2 of three; an empty list also
           // returns null.
           if (result + 1 > punches.Count - 1)
           {
               return null;
           }
           return punches.OrderBy(p => p.PunchDateTime).ToList()[result + 1];         
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="punch"></param>
        /// <returns></returns>
        public Punch GetNextShiftPunch(Punch punch)
        {
            List<Punch> listPunch = new List<Punch>();

            listPunch.AddRange(Punches.Where(o => o.Deleted == punch.Deleted));

            // Returns the earliest ClockOut with BreakType None strictly after the punch's time.
            // Punches at the same instant are skipped, and null means there is none.
            var result = listPunch
                .OrderBy(p => p.PunchDateTime)
                .FirstOrDefault(n => (n.BreakType == BreakType.None)
                && n.PunchType == PunchType.ClockOut
                && n.PunchDateTime > punch.PunchDateTime);

            return result;
        }

        /// <summary>
        /// Used to get the previous break
        /// </summary>
        /// <param name="punch"></param>
        /// <returns></returns>
        public Punch GetPreviousBreakPunch(Punch punch)
        {
            List<Punch> listPunch = new List<Punch>();

            listPunch.AddRange(Punches.Where(o => o.Deleted == punch.Deleted));

            // Sorts newest first, so this returns the latest ClockOut with the same BreakType
            // strictly before the punch, or null.
            var result = listPunch
                .OrderByDescending(p => p.PunchDateTime)
                .FirstOrDefault(n => n.BreakType == punch.BreakType
                && n.PunchType == PunchType.ClockOut
                && n.PunchDateTime < punch.PunchDateTime);

            return result;
        }

        /// <summary>
        /// Used to get the last break clockin
        /// </summary>
        /// <param name="punch"></param>
        /// <returns></returns>
        public Punch GetLastBreakClockin(Punch punch)
        {
            List<Punch> listPunch = new List<Punch>();

            listPunch.AddRange(Punches.Where(o => o.Deleted == punch.Deleted));

            // Sorts oldest first, so this returns the earliest, not the latest, ClockIn with the
            // same BreakType strictly after the punch, or null.
            var result = listPunch
                .OrderBy(p => p.PunchDateTime)
                .FirstOrDefault(n => n.BreakType == punch.BreakType
                && n.PunchType == PunchType.ClockIn
                && n.PunchDateTime > punch.PunchDateTime);

            return result;
        }

    }
}
