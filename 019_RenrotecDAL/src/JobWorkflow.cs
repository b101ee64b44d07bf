using System;
using System.ComponentModel.DataAnnotations;

namespace Renrotec.DAL
{	
	/// <summary>
	/// Object representation of the `Job_Workflow` table.	
	/// </summary>	
	public class JobWorkflow
	{
		/// <summary>
		/// An empty constructor to build a JobWorkflow.
		/// </summary>
		public JobWorkflow()
		{

		}
		
		/// <summary>
		/// Required on a Guid only guards against null, so Guid.Empty still passes validation.
		/// </summary>
		[Required]		public System.Guid JobWorkflowId { get; set; } // JobWorkflowID (Primary key)
		[Required]		public System.Guid JobId { get; set; } // JobID
		[Required]		public System.Guid WorkflowId { get; set; } // WorkflowID
		
		
		public virtual Workflow Workflow {get; set; } // FK_Job_Workflow_Workflow
}
}
