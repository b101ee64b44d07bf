/*
 * Role entity whose RoleId is marked [Key], holding collections of permissions and users, each
 * tagged through JoinTable with a table name.
 */
namespace Melvavel.RenrotecAdapter_v_1_0.Renrotec.Integration.DTO.Configuration
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel.DataAnnotations;

    using global::Renrotec.Integration.Attributes;

    /// <summary>
    /// Role a user holds, with the permissions it grants.
    /// </summary>
    public class Role
    {
        /// <summary>
        /// Both collections start as empty lists, so code can add to a new Role without a null
        /// check unless a caller later assigns null.
        /// </summary>
        public Role()
        {
            Permissions = new List<Permission>();
            Users = new List<User>();
        }

        [Key]
        public Guid RoleId { get; set; }

        public string Name { get; set; }

        public string Description { get; set; }

        [JoinTable("RolePermissions")]
        public virtual ICollection<Permission> Permissions { get; set; }

        [JoinTable("UserRoles")]
        public virtual ICollection<User> Users { get; set; }
    }
}
