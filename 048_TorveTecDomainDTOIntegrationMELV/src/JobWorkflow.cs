using System;

namespace TorveTec.Domain.DTO.Integration.MELVAVEL.Configuration
{
	/// <summary>
	/// Represents an JobWorkflow entity.
	/// </summary>
	public class JobWorkflow
	{
		/// <summary>
		/// Links a job to a workflow it may run.
		/// </summary>
		public Guid  JobId {get; set;} 
		
		public Guid  WorkflowId {get; set;} 
		
	}
} 
