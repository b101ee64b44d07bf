/*
 * Describes a tip tied to a punch through PunchId: its amount, business date and time, the user in
 * TipByUserId, and any adjustments.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;


namespace CyvoFen.Reporting.BI.DTO.TimeClock
{
    public interface ITip
    {
        [DataMember]
        Guid TipId { get; set; }
        [DataMember]
        Guid PunchId { get; set; }
        [DataMember]
        decimal TipAmount { get; set; }
        [DataMember]
        DateTimeOffset TipBusinessDate { get; set; }
        [DataMember]
        DateTimeOffset TipDateTime { get; set; }
        [DataMember]
        Guid TipByUserId { get; set; }
        [DataMember]
        List<TipAdjustment> TipAdjustments { get; set; }
    }
}
