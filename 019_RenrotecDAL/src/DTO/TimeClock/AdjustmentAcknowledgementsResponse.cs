/*
 * Builds a two-level reply: a list of per-user headers, and under each header that user's
 * adjustment lines. Each line holds the punch, the adjustment type, the job, the before and after
 * values as two text lines each, and the acknowledgment status. Both constructors create their
 * lists, so callers can add entries without null checks. None of these classes has DataContract or
 * DataMember attributes.
 */
using System;
using System.Collections.Generic;

namespace Renrotec.DAL.DTO.TimeClock
{
       public class AdjustmentAcknowledgementsResponse
       {
           public List<AdjustmentAcknowledgementHeaderResponse> AdjustmentAcknowledgementHeaderResponse { get; set; }

           public AdjustmentAcknowledgementsResponse()
           {
               AdjustmentAcknowledgementHeaderResponse = new List<AdjustmentAcknowledgementHeaderResponse>();
           }
       }
    public class AdjustmentAcknowledgementHeaderResponse
    {
        /// <summary>
        /// Created empty by the constructor below, so a header with no detail lines holds an empty
        /// list, not null.
        /// </summary>
        public List<AdjustmentAcknowledgementDetailResponse> AdjustmentAcknowledgementDetailResponse { get; set; }
        public Guid UserId { get; set; }
        public string UserName { get; set; }
        public bool UserOverride { get; set; }

        public AdjustmentAcknowledgementHeaderResponse()
        {
            AdjustmentAcknowledgementDetailResponse= new List<AdjustmentAcknowledgementDetailResponse>();
        }
    }
    public class AdjustmentAcknowledgementDetailResponse
    {
        public Guid PunchId { get; set; }
        public Guid PunchAdjustmentId { get; set; }
        public DateTime PunchBusinessDate { get; set; }
        public PunchAdjustmentType PunchAdjustmentType { get; set; }
        public string JobName { get; set; }
        public string Description { get; set; }
        public string AdjustmentFromLine1 { get; set; }
        public string AdjustmentFromLine2 { get; set; }
        public string AdjustmentToLine1 { get; set; }
        public string AdjustmentToLine2 { get; set; }
        /// <summary>
        /// Status is held both as the enum and as AcknowledgmentStatusText; nothing here keeps the
        /// two in step.
        /// </summary>
        public PunchAdjustmentAcknowledgmentStatus AcknowledgmentStatus { get; set; }
        public string AcknowledgmentStatusText { get; set; }
    }
}
