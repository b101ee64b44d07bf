/*
 * Holds the caller's environment for an audit record, nested in AuditWcfProperties: user, machine,
 * domain, calling method, assembly and culture, all as plain strings.
 */
using System;
using System.Runtime.Serialization;

namespace Renrotec.AuditLogManagement.DTO
{
     [Serializable]
    [DataContract]
    public class AuditWcfEnvironment
    {
        [DataMember]
        public string UserName { get; set; }

        [DataMember]
        public string MachineName { get; set; }

        [DataMember]
        public string DomainName { get; set; }

        [DataMember]
        public string CallingMethodName { get; set; }

        [DataMember]
        public string AssemblyName { get; set; }

        [DataMember]
        public string Culture { get; set; }
    }
}
