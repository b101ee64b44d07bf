/*
 * Audit record of one change to a punch, linked by PunchId, noting who made it, when, and the
 * reason id.
 */
namespace CyvoFen.Reporting.BI.DTO.TimeClock
{
    using System;
    using System.Runtime.Serialization; 
    using Sales.Adjustments;

    [DataContract]
    [Serializable]
    public class PunchAdjustment : IPunchAdjustment
    {
        [DataMember]
        public Guid PunchAdjustmentId { get; set; }
        [DataMember]
        public Guid PunchId { get; set; }
        [DataMember]
        public AdjustmentType AdjustmentType { get; set; }
        [DataMember]
        public PunchAdjustmentType PunchAdjustmentType { get; set; }
        [DataMember]
        public Guid AdjustmentReasonId { get; set; }
        [DataMember] 
        public Guid AdjustedByUserId { get; set; }
        [DataMember]
        public DateTimeOffset DateTimeStamp { get; set; }
        /// <summary>
        /// The before and after pairs for time, break type and job keep both values, so a reader
        /// can see what changed without the original punch.
        /// </summary>
        [DataMember]
        public DateTimeOffset PunchDateTimeBeforeAdjustment { get; set; }
        [DataMember]
        public DateTimeOffset PunchDateTimeAfterAdjustment { get; set; }
        /// <summary>
        /// Stored independently of Punch.Deleted; nothing here keeps the two in step.
        /// </summary>
        [DataMember]
        public bool PunchDeleted { get; set; }
        [DataMember] 
        public PunchAdjustmentAcknowledgmentStatus AcknowledgmentStatus { get; set; }
        [DataMember] 
        public BreakType BreakTypeBeforeAdjustment { get; set; }
        [DataMember] 
        public BreakType BreakTypeAfterAdjustment { get; set; }
        [DataMember] 
        public Guid JobIdBeforeAdjustment { get; set; }
        [DataMember] 
        public Guid JobIdAfterAdjustment { get; set; }
    }
}
