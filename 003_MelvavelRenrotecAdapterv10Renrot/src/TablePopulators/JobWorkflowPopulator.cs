namespace Melvavel.RenrotecAdapter_v_1_0.Renrotec.Integration.TablePopulators
{
    /// <summary>
    /// Jobs and Workflows must load first; both are foreign keys.
    /// </summary>
    [DependsOn(typeof(JobPopulator))]
    [DependsOn(typeof(WorkflowPopulator))]
    internal class JobWorkflowPopulator : TablePopulator
    {
        protected override string DestinationTableName => "JobWorkflows";

        protected override string CREATE_SQL => @"
CREATE TABLE [JobWorkflows] (
  [JobWorkflowId] uniqueidentifier NOT NULL
, [JobId] uniqueidentifier NOT NULL
, [WorkflowId] uniqueidentifier NOT NULL
, CONSTRAINT [PK_JobWorkflows] PRIMARY KEY ([JobWorkflowId])
, CONSTRAINT [FK_Job_Workflow_Job] FOREIGN KEY ([JobId]) REFERENCES [Jobs]([JobId])
, CONSTRAINT [FK_Job_Workflow_Workflow] FOREIGN KEY ([WorkflowId]) REFERENCES [Workflows]([WorkflowId])
)";

        /// <summary>
        /// Jobs are picked by account, as JobPopulator picks them.
        /// </summary>
        protected override string SELECT_SQL => @"
SELECT
    jw.JobWorkflowId,
    jw.JobId,
    jw.WorkflowId
FROM JobWorkflows jw
    INNER JOIN Jobs j
        ON j.JobId = jw.JobId
WHERE j.AccountId = @accountId";
    }
}
