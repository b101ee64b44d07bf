/*
 * Pairs one call's result with its input parameters, each a type name with a value, for
 * AuditWcfProperties.WcfEvent.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Renrotec.AuditLogManagement.DTO
{
    [Serializable]
    [DataContract]
    public class AuditWcfEvent
    {
        [DataMember]
        public AuditWcfEventElement Result { get; set; }

        [DataMember]
        public List<AuditWcfEventElement> InputParameters { get; set; }
    }
}
