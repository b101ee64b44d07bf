using System;

namespace TorveTec.Domain.DTO.Integration.MELVAVEL.Configuration
{
	/// <summary>
	/// Represents an AreaRole entity.
	/// </summary>
	public class AreaRole
	{
		/// <summary>
		/// Links one area to one user role by their ids.
		/// </summary>
		public Guid  AreaRoleId {get; set;} 
		
		public Guid  AreaId {get; set;} 
		
		public Guid  UserRoleId {get; set;} 
		
	}
} 
