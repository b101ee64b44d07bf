/*
 * Command to store an audit log session snapshot: session and site ids, business date, schema
 * version and a string payload. All are plain settable properties with no defaults beyond the base
 * CommandId.
 */
using System;
using System.Runtime.Serialization;

namespace Renrotec.DataService.ServiceBus.Data
{
    [DataContract(Namespace = "http://www.vendor.example/2011/12/Renrotec.DataService")]
    public class SaveAuditLogSessionSnapshot : Command
    {	
        [DataMember]
        public Guid AuditLogSessionId { get; set; }
 
        [DataMember]
        public Guid SiteId { get; set; }
 
        [DataMember]
        public DateTime BusinessDate { get; set; }

        [DataMember]
        public Int32 SchemaVersion { get; set; }
 
        [DataMember]
        public string AuditLogData { get; set; }
    }
}
