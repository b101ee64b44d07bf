/*
 * One user's time card for a pay period, holding its punches, break totals and hours, plus
 * read-only properties that derive clock state from the punches. Each derived property filters out
 * deleted punches, sorts the rest by PunchDateTime descending and reads the newest, rebuilding the
 * lists on every access. Punches must be assigned before any of these properties is read, because
 * the constructor leaves it null.
 */
using System.Linq;
using System.Xml.Serialization;

namespace CyvoFen.Reporting.BI.DTO.TimeClock
{
    using System;
    using System.Collections.Generic;
    using System.Runtime.Serialization;
 
    [DataContract]
    [Serializable]
    public class TimeCard:ITimeCard
    {
        public TimeCard()
        { 
        }
        [DataMember]
        public Guid UserId { get; set; }
        [DataMember]
        public string UserName { get; set; }
        [DataMember]
        public List<Punch> Punches { get; set; }
        [DataMember]
        public int UnpaidBreaks;
        [DataMember]
        public TimeSpan UnpaidBreakTimespan;
        [XmlIgnore]
        public PunchType NextPunchType
        {
            get
            {
                // Yields ClockOut only when the newest active punch is a ClockIn; in every other
                // case, including no punches, it yields ClockIn. For example, active punches
                // ClockIn 09:00 and ClockOut 17:00 give IsClockedIn false, so the result is
                // ClockIn.
                return IsClockedIn ? PunchType.ClockOut : (IsClockedOut ? PunchType.ClockIn : PunchType.ClockIn);
            }
        }

        [DataMember]
        public decimal RegularHours { get; set; }
        [DataMember]
        public decimal OvertimeHours { get; set; }
        [DataMember]
        public decimal DoubleOvertimeHours { get; set; }

        /// <summary>
        /// DateTimeOffset is not natively supported by XmlSerializer, so no DataType hint is given.
        /// </summary>
        [XmlElement]
        [DataMember]
        public DateTimeOffset PeriodStartDateTime { get; set; }
        [XmlElement]
        [DataMember]
        public DateTimeOffset PeriodEndDateTime   { get; set; }
        /// <summary>
        /// Business dates: only the day part is meant.
        /// </summary>
        [XmlElement]
        [DataMember]
        public DateTimeOffset PeriodStartBusinessDate { get; set; }
        [XmlElement]
        [DataMember]
        public DateTimeOffset PeriodEndBusinessDate { get; set; }

        [XmlIgnore]
        public bool IsClockedIn
        {
            get
            {
                if (HasActivePunch)
                {
                    // DateTimeOffset compares actual instants, so punches with different offsets
                    // still sort by real time. OrderByDescending is stable, so punches with equal
                    // times keep their list order and the earlier-listed one comes first.
                    var lastPunch = ActivePunchesOrderByPunchDateTimeDesc.FirstOrDefault();
                    if (lastPunch != null)
                        return lastPunch.PunchType == PunchType.ClockIn;
                }
                return false;
            }
        }

        [XmlIgnore]
        public bool IsClockedOut
        {
            get
            {
                if (HasActivePunch)
                {
                    var lastPunch = ActivePunchesOrderByPunchDateTimeDesc.FirstOrDefault();
                    if (lastPunch != null)
                        return lastPunch.PunchType == PunchType.ClockOut;
                }
                return false;
            }
        }

        [XmlIgnore]
        public Guid LastPunchId
        {
            get
            {
                // Guid.Empty stands for no active punch, whether the list is empty or every punch
                // in it is deleted.
                if (HasActivePunch)
                {
                    var lastPunch = ActivePunchesOrderByPunchDateTimeDesc.FirstOrDefault();
                    if (lastPunch != null)
                        return lastPunch.PunchId;
                }
                else
                    return Guid.Empty;
                return Guid.Empty;
            }
        }

        [XmlIgnore]
        public bool HasActivePunch
        {
            get
            {
                return ActivePunches.Count > 0;
            }
        }

        [XmlIgnore]
        public List<Punch> ActivePunches { get { return Punches.Where(o => !o.Deleted).ToList(); } }

        private IEnumerable<Punch> ActivePunchesOrderByPunchDateTimeDesc { get { return ActivePunches.OrderByDescending(o => o.PunchDateTime).ToList(); } }
    }
}
