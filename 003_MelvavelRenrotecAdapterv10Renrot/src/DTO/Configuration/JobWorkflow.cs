/*
 * Links a job to a workflow through two Guid key fields.
 */
namespace Melvavel.RenrotecAdapter_v_1_0.Renrotec.Integration.DTO.Configuration
{
    using System;

    public class JobWorkflow
    {
        public Guid JobId { get; set; }

        public Guid WorkflowId { get; set; }
    }
}
