using System;

namespace TorveTec.Domain.DTO.Integration.MELVAVEL.Configuration
{
	/// <summary>
	/// Represents an JobAdjustmentReason entity.
	/// </summary>
	public class JobAdjustmentReason
	{
		/// <summary>
		/// Links a job to an adjustment reason it may use.
		/// </summary>
		public Guid  JobId {get; set;} 
		
		public Guid  AdjustmentReasonId {get; set;} 
		
	}
} 
