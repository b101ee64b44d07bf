/*
 * Grants a Permission to a role, with CrudRights held as a 16-bit short and a navigation property
 * to the Permission only.
 */
using System;

namespace Renrotec.Reporting.Domain.DTO.Entities
{
    public partial class RolePermission
    {
        public System.Guid RoleId { get; set; }
        public System.Guid PermissionId { get; set; }
        public System.Guid RolePermissionId { get; set; }
        public short CrudRights { get; set; }
    
        public virtual Permission Permission { get; set; }
    }

}
