/*
 * Join row linking a user to a role. It has its own id, so area-role rows can refer to this
 * particular assignment. The constructor starts that collection empty.
 */
namespace Renrotec.DAL
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel.DataAnnotations;
    
public class UserRole
{

    public UserRole()
    {

        this.AreaRoles = new HashSet<AreaRole>();

    }


    public System.Guid UserRoleId { get; set; }

    public System.Guid UserId { get; set; }

    public System.Guid RoleId { get; set; }



    public virtual ICollection<AreaRole> AreaRoles { get; set; }

    public virtual Role Role { get; set; }

    public virtual User User { get; set; }

}

}
