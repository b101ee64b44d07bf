/*
 * Shapes audit records in three nested levels: an AuditLogSession groups headers under one
 * EventId, each AuditLogSessionHeader ties a site, session, business date and optional check to
 * its AuditLogSessionDetail list, and each detail records one action with an optional user, two
 * optional amounts and device and location text. No constructor creates either list, so both stay
 * null until assigned.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Xml.Serialization;

namespace Renrotec.DAL.DTO.Audit
{
    /// <summary>
    /// Class which holds the information for an Audit Log Event
    /// </summary>
    [Serializable]
    [DataContract]
    public class AuditLogSessionDetail
    {
        [DataMember]
        public Guid? UserId { get; set; }
        [DataMember]
        public String UserName { get; set; }
        [DataMember]
        public String Action { get; set; }
        [DataMember]
        public String Information { get; set; }
        [DataMember]
        public decimal? Amount { get; set; }
        [DataMember]
        public decimal? Amount2 { get; set; }
        /// <summary>
        /// Kept as text rather than DateTime, so nothing here parses or checks its format.
        /// </summary>
        [DataMember]
        public String DateTimeStamp { get; set; }
        [DataMember]
        public String DeviceName { get; set; }
        [DataMember]
        public String LocationDescription { get; set; }
    }

    [Serializable]
    [DataContract]
    public class AuditLogSessionHeader
    {
        [DataMember]
        public Guid SiteId { get; set; }
        [DataMember]
        public Guid SessionId { get; set; }
        [DataMember]
        public Guid? CheckId { get; set; }
        [DataMember]
        public long? CheckNumber { get; set; }
        [DataMember]
        public DateTime BusinessDate { get; set; }
        [DataMember]
        public List<AuditLogSessionDetail> AuditLogSessionDetails { get; set; }
    }

    [Serializable]
    [DataContract]
    public class AuditLogSession
    {
        [DataMember]
        public Guid EventId { get; set; }
        [DataMember]
        public List<AuditLogSessionHeader> AuditLogSessionHeaders { get; set; }
    }
}
