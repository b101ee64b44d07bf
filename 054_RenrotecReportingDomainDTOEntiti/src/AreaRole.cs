/*
 * Join row granting a user role to an area by Guid keys, exposing only the UserRole object.
 */
namespace Renrotec.Reporting.Domain.DTO.Entities
{
    using System;
    
    
	public class AreaRole
    {
		public System.Guid AreaRoleId { get; set; }
		public System.Guid AreaId { get; set; }
		public System.Guid UserRoleId { get; set; }

        public virtual UserRole UserRole { get; set; }
    }
}
