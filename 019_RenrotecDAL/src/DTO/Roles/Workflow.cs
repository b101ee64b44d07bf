/*
 * Names and describes a workflow with an optional numeric code; WorkflowId has no DataMember, so
 * it is not serialized.
 */
using System;
using System.Runtime.Serialization;

namespace Renrotec.DAL.DTO.Roles
{
    [DataContract]
    public class Workflow
    {
        public Guid WorkflowId { get; set; }
        [DataMember]
        public virtual string Name { get; set; }
        [DataMember]
        public virtual string Description { get; set; }
        [DataMember]
        public int? WorkflowCode { get; set; }
    }
}
