/*
 * Data contract entry recording that a user performed an activity of a given type at a timestamp,
 * identified by its own id.
 */
namespace CyvoFen.Reporting.BI.DTO.Sales.UserSessions
{
    using System;
    using System.Runtime.Serialization;
    
    [DataContract]
    [Serializable]
    public class AuditLog : IAuditLog
    {
        [DataMember]
        public Guid AuditLogId { get; set; }
        [DataMember]
        public Guid UserId { get; set; }
        [DataMember]
        public DateTimeOffset Timestamp { get; set; }
        [DataMember] 
        public ActivityType ActivityType { get; set; }
    }
}
