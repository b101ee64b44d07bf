/*
 * Describes one time-clock punch: its job, whether it clocks in or out, the break type, business
 * date and actual time, the punching user, any declared tip, deletion state and its adjustments.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;


namespace CyvoFen.Reporting.BI.DTO.TimeClock
{
    public interface IPunch
    {
        [DataMember]
        Guid PunchId { get; set; }
        [DataMember]
        Guid JobId { get; set; }
        [DataMember]
        PunchType PunchType { get; set; }
        [DataMember]
        BreakType BreakType { get; set; }
        [DataMember]
        DateTimeOffset PunchBusinessDate { get; set; }
        [DataMember]
        DateTimeOffset PunchDateTime { get; set; }
        [DataMember]
        Guid PunchByUserId { get; set; }
        [DataMember]
        Tip DeclaredTip { get; set; }
        /// <summary>
        /// Deletion is stored as a flag, with DeletedByUserId naming the user.
        /// </summary>
        [DataMember]
        bool Deleted { get; set; }
        [DataMember]
        Guid DeletedByUserId { get; set; }
        [DataMember]
        List<PunchAdjustment> Adjustments { get; set; }

    }
}
