/*
 * One audit entry: its own identifier, the user in UserId, the ActivityType that took place and
 * its timestamp.
 */
using System;
using System.Runtime.Serialization;

namespace CyvoFen.Reporting.BI.DTO.Sales.UserSessions
{
    public interface IAuditLog
    {
        [DataMember]
        Guid AuditLogId { get; set; }
        [DataMember]
        Guid UserId { get; set; }
        [DataMember]
        DateTimeOffset Timestamp { get; set; }
        [DataMember]
        ActivityType ActivityType { get; set; }
    }
}
