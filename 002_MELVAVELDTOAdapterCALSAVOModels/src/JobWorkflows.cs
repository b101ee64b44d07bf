/*
 * Serializable data contract linking a job to a workflow, with its own JobWorkflowId. All three
 * members are non-nullable Guids, so each is written whenever the object is serialized.
 */
using System;
using System.Data.Objects;
using System.Data.Entity;
using System.ComponentModel.DataAnnotations.Schema;
using System.Runtime.Serialization;

namespace MELVAVEL.DTOAdapter.CALSAVOModels
{
    [Serializable]
    [DataContract]
    public partial class JobWorkflows
    {
        [DataMember]
        public System.Guid JobWorkflowId { get; set; }
        [DataMember]
        public System.Guid JobId { get; set; }
        [DataMember]
        public System.Guid WorkflowId { get; set; }
    }
}
