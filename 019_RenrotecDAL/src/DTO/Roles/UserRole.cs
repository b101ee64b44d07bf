/*
 * Link between a user and a role, with that role's area roles; the three ids are not serialized,
 * only Role and AreaRoles are.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Renrotec.DAL.DTO.Roles
{
    [DataContract()]
    public class UserRole
    {
        public Guid UserRoleId { get; set; }
        public Guid RoleId { get; set; }
        public Guid UserId { get; set; }

        [DataMember()]
        public Role Role { get; set; }

        [DataMember()]
        public ICollection<AreaRole> AreaRoles { get; set; }
    }
}
