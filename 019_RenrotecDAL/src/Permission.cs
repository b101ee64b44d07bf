/*
 * Entity for a permission row linked to functions, roles and users through three collections of
 * join rows. PermissionFunction and RolePermission rows carry this permission's Guid as their
 * PermissionId.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Renrotec.DAL
{

    public partial class Permission
    {
        public Permission()
        {
            // All three collections start as empty sets, so a new permission can be given links
            // before it is saved.
            this.PermissionFunctions = new HashSet<PermissionFunction>();
            this.RolePermissions = new HashSet<RolePermission>();
            this.UserPermissions = new HashSet<UserPermission>();
        }

        public System.Guid PermissionId { get; set; }
        [Column(TypeName = "ntext")]
        [Required]
        public string Name { get; set; }
        [Column(TypeName = "ntext")]
        [Required]
        public string Description { get; set; }
        /// <summary>
        /// An integer code kept beside the Guid key; nothing in this class ties the two together.
        /// </summary>
        public int PermissionCode { get; set; }
        public virtual ICollection<PermissionFunction> PermissionFunctions { get; set; }
        public virtual ICollection<RolePermission> RolePermissions { get; set; }
        public virtual ICollection<UserPermission> UserPermissions { get; set; }
    }
}
