using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace TorveTec.Domain.DTO.Integration.MELVAVEL.Configuration
{
	/// <summary>
	/// Represents an User entity.
	/// </summary>
	public class User
	{
		public User()
		{
			UserRoles = new List<UserRole>();
			UserJobRates = new List<UserJobRate>();
			SiteUsers = new List<SiteUser>();
		}

		[Key]
		public Guid UserId {get; set;}

		public string UserName {get; set;}

		public string FullName {get; set;}

		public string Password {get; set;}

		public string KeyCode {get; set;}

		public int? ExternalCode {get; set;}

		public bool Disabled {get; set;}

		public virtual ICollection<UserRole> UserRoles { get; set; }

		public virtual ICollection<UserJobRate> UserJobRates { get; set; }

		public virtual ICollection<SiteUser> SiteUsers { get; set; }
	}
}
