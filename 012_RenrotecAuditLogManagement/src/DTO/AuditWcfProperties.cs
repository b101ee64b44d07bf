/*
 * Gathers one audit record: event type and id, caller environment, start and end as text with an
 * integer duration, the captured call, and the user and site ids.
 */
using System;
using System.Runtime.Serialization;

namespace Renrotec.AuditLogManagement.DTO
{
    [Serializable]
    [DataContract]
    public class AuditWcfProperties
    {
        [DataMember]
        public string EventType { get; set; }

        [DataMember]
        public AuditWcfEnvironment Environment { get; set; }

        [DataMember]
        public string StartDate { get; set; }

        [DataMember]
        public string EndDate { get; set; }

        /// <summary>
        /// Set independently; nothing here derives it from StartDate and EndDate.
        /// </summary>
        [DataMember]
        public int Duration { get; set; }

        [DataMember]
        public AuditWcfEvent WcfEvent { get; set; }

        [DataMember]
        public Guid UserId { get; set; }

        [DataMember]
        public string UserName { get; set; }

        [DataMember]
        public Guid SiteId { get; set; }

        [DataMember]
        public string EventId { get; set; }
    }
}
