/*
 * Serializable record of one user activity, keyed by AuditLogId, holding which user (UserId), when
 * (Timestamp) and what (ActivityType).
 */
using System;
using System.Runtime.Serialization;

namespace Renrotec.Common.Session
{
    [Serializable]
    [DataContract]
    public class AuditLog
    {
        [DataMember]
        public Guid AuditLogId { get; set; }

        [DataMember]
        public Guid UserId { get; set; }

        [DataMember]
        public DateTime Timestamp { get; set; }

        [DataMember]
        public ActivityType ActivityType { get; set; }
    }
}
