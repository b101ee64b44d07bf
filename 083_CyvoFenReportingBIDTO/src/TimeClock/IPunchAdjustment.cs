using CyvoFen.Reporting.BI.DTO.Sales.Adjustments;
using System;
using System.Runtime.Serialization;

namespace CyvoFen.Reporting.BI.DTO.TimeClock
{
    /// <summary>
    /// One change to a punch. The Before and After pairs hold the value on each side of the change,
    /// and fields the change did not touch can stay equal.
    /// </summary>
    public interface IPunchAdjustment
    {
        [DataMember]
        Guid PunchAdjustmentId { get; set; } // Key to maintain primary key
        [DataMember]
        Guid PunchId { get; set; }  // Key to reference the adjusted punch
        /// <summary>
        /// This uses AdjustmentType from the Sales adjustments namespace, not PunchAdjustmentType
        /// in this namespace.
        /// </summary>
        [DataMember]
        AdjustmentType AdjustmentType { get; set; } // The type of adjustment
        [DataMember]
        Guid AdjustmentReasonId { get; set; } // The reason for the adjustment
        [DataMember]
        Guid AdjustedByUserId { get; set; }
        [DataMember]
        DateTimeOffset DateTimeStamp { get; set; } // Represents the time the punch was adjusted.
        [DataMember]
        DateTimeOffset PunchDateTimeBeforeAdjustment { get; set; } // If the punch was previously set to a different date and / or time, display the previous datetime value.
        /// <summary>
        /// Paired with the value before the change. When both are equal, the time did not change.
        /// </summary>
        [DataMember]
        DateTimeOffset PunchDateTimeAfterAdjustment { get; set; }
        [DataMember]
        bool PunchDeleted { get; set; } // Was the punch deleted
        [DataMember]
        PunchAdjustmentAcknowledgmentStatus AcknowledgmentStatus { get; set; } // Current status of this adjusment
        [DataMember]
        BreakType BreakTypeBeforeAdjustment { get; set; } //The previous break type before adjustment.
        [DataMember]
        BreakType BreakTypeAfterAdjustment { get; set; } //The new break type of the adjusted punch.
        [DataMember]
        Guid JobIdBeforeAdjustment { get; set; } // The job on the punch prior to the adjustment.
        [DataMember]
        Guid JobIdAfterAdjustment { get; set; } // The job on the punch after the adjustment.
    }
}
