/*
 * Pairs a JobId with an AdjustmentReasonId; both are serialized, and the type has no id of its
 * own.
 */
using System;
using System.Runtime.Serialization;

namespace Renrotec.DAL.DTO.Roles
{
    [DataContract]
    public class JobAdjustmentReason
    {
        [DataMember]
        public Guid JobId { get; set; }

        [DataMember]
        public Guid AdjustmentReasonId { get; set; }
    }
}
