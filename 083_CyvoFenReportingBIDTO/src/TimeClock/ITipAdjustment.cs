/*
 * Records one change to a tip amount: who made it, when, and the amounts before and after. For
 * example, 5.00 before and 7.50 after is a 2.50 increase.
 */
using System;
using System.Runtime.Serialization;

namespace CyvoFen.Reporting.BI.DTO.TimeClock
{
    public interface ITipAdjustment
    {
        [DataMember]
        Guid TipAdjustmentId { get; set; }
        [DataMember]
        Guid AdjustedByUserId { get; set; }
        [DataMember]
        DateTimeOffset DateTimeStamp { get; set; }
        [DataMember]
        Decimal TipAmountBeforeAdjustment { get; set; }
        [DataMember]
        Decimal TipAmountAfterAdjustment { get; set; }
    }
}
