/*
 * Holds one typed value; as Value is object, non-primitive types must be known to the
 * data-contract serializer.
 */
using System;
using System.Runtime.Serialization;

namespace Renrotec.AuditLogManagement.DTO
{
    [Serializable]
    [DataContract]
    public class AuditWcfEventElement
    {
        [DataMember]
        public string Type { get; set; }

        [DataMember]
        public object Value { get; set; }
    }
}
