/*
 * Join row linking one Permission to one User, with each side held as a Guid key plus a navigation
 * property.
 */
namespace Renrotec.DAL
{
    using System;
    using System.ComponentModel.DataAnnotations;
    
public class UserPermission
{

    public UserPermission()
    {
    }


    public System.Guid UserPermissionId { get; set; }

    public System.Guid UserId { get; set; }

    public System.Guid PermissionId { get; set; }



    public virtual Permission Permission { get; set; }

    public virtual User User { get; set; }

}

}
