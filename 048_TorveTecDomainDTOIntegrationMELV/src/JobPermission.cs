using System;

namespace TorveTec.Domain.DTO.Integration.MELVAVEL.Configuration
{
	/// <summary>
	/// Represents an JobPermission entity.
	/// </summary>
	public class JobPermission
	{
		/// <summary>
		/// Links a job to a permission it grants.
		/// </summary>
		public Guid  JobId {get; set;} 
		
		public Guid  PermissionId {get; set;} 
		
	}
} 
