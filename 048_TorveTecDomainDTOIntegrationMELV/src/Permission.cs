using System;
using System.ComponentModel.DataAnnotations;

namespace TorveTec.Domain.DTO.Integration.MELVAVEL.Configuration
{
	/// <summary>
	/// Represents an Permission entity.
	/// </summary>
	public class Permission
	{
		[Key]
		public Guid PermissionId {get; set;}

		public string Name {get; set;}

		public string Description {get; set;}

		public int PermissionCode {get; set;}
	}
}
