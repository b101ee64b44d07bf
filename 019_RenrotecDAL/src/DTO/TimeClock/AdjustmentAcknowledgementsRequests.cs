/*
 * Batch of acknowledgement entries. Each entry names one punch adjustment by punch, adjustment and
 * user ids, with the punch business date and the AcknowledgementState to record.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Renrotec.DAL.DTO.TimeClock
{
    [DataContract, Serializable]
    public class AdjustmentAcknowledgementsRequests
    {
        /// <summary>
        /// No constructor creates this list, so it is null unless the payload or the caller sets
        /// it.
        /// </summary>
        [DataMember]
        public List<AdjustmentAcknowledgementsRequest> AdjustmentAcknowledgementsRequest { get; set; }
    }

    [DataContract, Serializable]
    public class AdjustmentAcknowledgementsRequest
    {
        [DataMember]
        public Guid PunchId { get; set; }

        [DataMember]
        public Guid PunchAdjustmentId { get; set; }

         [DataMember]
        public Guid UserId { get; set; }

        [DataMember]
        public DateTime PunchBusinessDate { get; set; }

        [DataMember]
        public AcknowledgementState AcknowledgementState { get; set; }
    }
}
