using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace TorveTec.Domain.DTO.Integration.MELVAVEL.Configuration
{
	/// <summary>
	/// Represents an UserRole entity.
	/// </summary>
	public class UserRole
	{
		public UserRole()
		{
			AreaRoles = new List<AreaRole>();
		}

		[Key]
		public Guid UserRoleId {get; set;}

		public Guid UserId {get; set;}

		public Guid RoleId {get; set;}

		public virtual Role Role { get; set; }

		public virtual ICollection<AreaRole> AreaRoles { get; set; }
	}
}
