/*
 * Data contract record of one time-clock punch: its job, type, break type, business date and time,
 * who made it, a declared tip, adjustments and break notifications. Deletion is a flag rather than
 * removal, and TimeCard filters on Deleted.
 */
using System.Runtime.Serialization;

namespace CyvoFen.Reporting.BI.DTO.TimeClock
{
    using System;
    using System.Collections.Generic;
 
    [DataContract]
    [Serializable]
    public class Punch : IPunch
    {
        /// <summary>
        /// A Punch made with new always has a Tip and two empty lists, so callers can append
        /// without null checks; deserialized punches depend on the payload.
        /// </summary>
        public Punch()
        {
            DeclaredTip   = new Tip();
            Adjustments   = new List<PunchAdjustment>();
            BreakNotifications = new List<BreakNotification>();
        }

        [DataMember]
        public Guid PunchId { get; set; }
        [DataMember]
        public Guid JobId { get; set; }
        [DataMember]
        public PunchType PunchType { get; set; }
        [DataMember]
        public BreakType BreakType { get; set; }
        [DataMember]
        public DateTimeOffset PunchBusinessDate { get; set; }
        [DataMember]
        public DateTimeOffset PunchDateTime { get; set; }
        [DataMember]
        public Guid PunchByUserId { get; set; }
        [DataMember]
        public Tip DeclaredTip { get; set; }
        [DataMember]
        public bool Deleted { get; set; }
        [DataMember]
        public Guid DeletedByUserId { get; set; }
        [DataMember]
        public List<PunchAdjustment> Adjustments { get; set; }

        [DataMember]
        public List<BreakNotification> BreakNotifications { get; set; }
    }
}
