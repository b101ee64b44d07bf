/*
 * Link between a user and a permission; only the Permission object is serialized, while the three
 * ids stay local.
 */
using System;
using System.Runtime.Serialization;

namespace Renrotec.DAL.DTO.Roles
{
    [DataContract()]
    public class UserPermission
    {
        public Guid UserPermissionId { get; set; }
        public Guid UserId { get; set; }
        public Guid PermissionId { get; set; }
        
        [DataMember()]
        public Permission Permission { get; set; }
    }
}
