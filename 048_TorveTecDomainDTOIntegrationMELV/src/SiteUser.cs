using System;

namespace TorveTec.Domain.DTO.Integration.MELVAVEL.Configuration
{
	/// <summary>
	/// Represents an SiteUser entity.
	/// </summary>
	public class SiteUser
	{
		public Guid SiteUserId {get; set;} 
		public Guid SiteId {get; set;} 
		public Guid UserId {get; set;} 
		/// <summary>
		/// Nullable, so null is a third state beside true and false.
		/// </summary>
		public bool? AssignedSite {get; set;}
	}
} 
