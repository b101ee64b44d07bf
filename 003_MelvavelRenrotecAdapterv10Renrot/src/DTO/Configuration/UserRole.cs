namespace Melvavel.RenrotecAdapter_v_1_0.Renrotec.Integration.DTO.Configuration
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel.DataAnnotations;

    /// <summary>
    /// A user's role and the areas it opens to that user.
    /// </summary>
    public class UserRole
    {
        public UserRole()
        {
            AreaRoles = new List<AreaRole>();
        }

        [Key]
        public Guid UserRoleId { get; set; }

        public Guid UserId { get; set; }

        public Guid RoleId { get; set; }

        public virtual Role Role { get; set; }

        public virtual ICollection<AreaRole> AreaRoles { get; set; }
    }
}
