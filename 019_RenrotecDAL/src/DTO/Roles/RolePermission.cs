/*
 * Link between a role and a permission; only the Permission object is serialized, while the three
 * ids stay local.
 */
using System;
using System.Runtime.Serialization;

namespace Renrotec.DAL.DTO.Roles
{
    [DataContract()]
    public class RolePermission
    {
        public Guid RolePermissionId { get; set; }
        public Guid RoleId { get; set; }
        public Guid PermissionId { get; set; }

        [DataMember()]
        public Permission Permission { get; set; }
    }
}
