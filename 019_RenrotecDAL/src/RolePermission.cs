/*
 * Join entity linking one Role to one Permission; both foreign keys are required Guids.
 */
using System;

namespace Renrotec.DAL
{
    public partial class RolePermission
    {
        public System.Guid RolePermissionId { get; set; }
        public System.Guid RoleId { get; set; }
        public System.Guid PermissionId { get; set; }
        public virtual Permission Permission { get; set; }
        public virtual Role Role { get; set; }
    }
}
