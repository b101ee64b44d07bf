using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace TorveTec.Domain.DTO.Integration.MELVAVEL.Configuration
{
	/// <summary>
	/// Represents an Role entity.
	/// </summary>
	public class Role
	{
		public Role()
		{
			Permissions = new List<Permission>();
		}

		[Key]
		public Guid RoleId {get; set;}

		public string Name {get; set;}

		public string Description {get; set;}

		public virtual ICollection<Permission> Permissions { get; set; }
	}
}
