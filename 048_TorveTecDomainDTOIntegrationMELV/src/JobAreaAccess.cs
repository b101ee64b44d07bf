using System;

namespace TorveTec.Domain.DTO.Integration.MELVAVEL.Configuration
{
	/// <summary>
	/// Represents an JobAreaAccess entity.
	/// </summary>
	public class JobAreaAccess
	{
		/// <summary>
		/// Links a job to an area its holders may enter.
		/// </summary>
		public Guid  JobId {get; set;} 
		
		public Guid  AreaId {get; set;} 
		
	}
} 
