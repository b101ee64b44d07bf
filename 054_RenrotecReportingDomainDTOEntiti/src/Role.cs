namespace Renrotec.Reporting.Domain.DTO.Entities
{
    using System;
    using System.Collections.Generic;
    
	/// <summary>
	/// Role record; the constructor starts RolePermissions empty.
	/// </summary>
	public class Role
    {
        public Role()
        {
            this.RolePermissions = new List<RolePermission>();
        }
    
		public System.Guid RoleId { get; set; }
		public string Name { get; set; }
		public string Description { get; set; }
	
        public virtual ICollection<RolePermission> RolePermissions { get; set; }
    }
}
