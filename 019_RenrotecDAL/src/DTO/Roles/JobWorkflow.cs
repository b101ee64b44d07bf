/*
 * Joins a job to a workflow by id and carries the Workflow record too; all four members are
 * serialized, and none is marked required.
 */
using System;
using System.Runtime.Serialization;

namespace Renrotec.DAL.DTO.Roles
{
    [DataContract]
    public class JobWorkflow
    {
        [DataMember]
        public Guid JobWorkflowId { get; set; }

        [DataMember]
        public Guid JobId { get; set; }

        [DataMember]
        public Guid WorkflowId { get; set; }

        [DataMember]
        public Workflow Workflow { get; set; }
    }
}
