/*
 * Command to store a user session snapshot: session and site ids, business date, schema version,
 * state code and a string payload. All are settable properties with no defaults.
 */
using System;
using System.Runtime.Serialization;

namespace Renrotec.DataService.ServiceBus.Data
{
    [DataContract(Namespace = "http://www.vendor.example/2011/12/Renrotec.DataService")]
    public class SaveUserSessionSnapshot : Command
    {	
        [DataMember]
        public Guid UserSessionId { get; set; }
 
        [DataMember]
        public Guid SiteId { get; set; }
 
        [DataMember]
        public DateTime BusinessDate { get; set; }

        [DataMember]
        public Int32 SchemaVersion { get; set; }
 
        /// <summary>
        /// Left unset, this is Unknown, value 0.
        /// </summary>
        [DataMember]
        public SessionStateCode State { get; set; }
 
        [DataMember]
        public string SessionData { get; set; }
    }
}
