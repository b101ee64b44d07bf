/*
 * Permission record with a numeric PermissionCode, linked many-to-many to functions, roles and
 * users. Each link names its join table, and Function.Permissions and User.Permissions use the
 * same names for the other side.
 */
namespace Melvavel.RenrotecAdapter_v_1_0.Renrotec.Integration.DTO.Configuration
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel.DataAnnotations;

    using global::Renrotec.Integration.Attributes;

    public class Permission
    {
        /// <summary>
        /// All three lists start empty, so a new Permission can take links at once.
        /// </summary>
        public Permission()
        {
            Functions = new List<Function>();
            Roles = new List<Role>();
            Users = new List<User>();
        }

        [Key]
        public Guid PermissionId { get; set; }

        public string Name { get; set; }

        public string Description { get; set; }

        public int PermissionCode { get; set; }

        [JoinTable("PermissionFunctions")]
        public virtual ICollection<Function> Functions { get; set; }

        [JoinTable("RolePermissions")]
        public virtual ICollection<Role> Roles { get; set; }

        [JoinTable("UserPermissions")]
        public virtual ICollection<User> Users { get; set; }
    }
}
