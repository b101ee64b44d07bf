namespace Renrotec.Reporting.Domain.DTO.Entities
{
    using System;
    
	/// <summary>
	/// Link row putting one user in one role.
	/// </summary>
	public class UserRole
    {
		public System.Guid UserRoleId { get; set; }
		public System.Guid UserId { get; set; }
		public System.Guid RoleId { get; set; }
	
        public virtual Role Role { get; set; }
    }
}
