/*
 * Holds a user account: user name, full name, key code, an optional external code and password,
 * and a disabled flag. It links to locations, job rates, permissions, roles and at most one
 * external mapping. The constructor seeds the four collections as empty sets, while
 * UserExternalMap stays null until it is set or loaded.
 */
namespace Renrotec.DAL
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel.DataAnnotations;
    
public class User
{

    public User()
    {

        this.LocationUsers = new HashSet<LocationUser>();

        this.UserJobRates = new HashSet<UserJobRate>();

        this.UserPermissions = new HashSet<UserPermission>();

        this.UserRoles = new HashSet<UserRole>();

    }


    public System.Guid UserId { get; set; }

    [System.ComponentModel.DataAnnotations.Schema.Column(TypeName = "ntext")]
    [Required]
    public string UserName { get; set; }

    [System.ComponentModel.DataAnnotations.Schema.Column(TypeName = "ntext")]
    [Required]
    public string FullName { get; set; }

    public bool Disabled { get; set; }

    [System.ComponentModel.DataAnnotations.Schema.Column(TypeName = "ntext")]
    [Required]
    public string KeyCode { get; set; }

    public Nullable<int> ExternalCode { get; set; }

    /// <summary>
    /// Not marked Required, so a user can be stored without a password. The length is capped at
    /// 4000 characters.
    /// </summary>
    [StringLength(4000)]
    public string Password { get; set; }



    public virtual ICollection<LocationUser> LocationUsers { get; set; }

    public virtual UserExternalMap UserExternalMap { get; set; }

    public virtual ICollection<UserJobRate> UserJobRates { get; set; }

    public virtual ICollection<UserPermission> UserPermissions { get; set; }

    public virtual ICollection<UserRole> UserRoles { get; set; }

}

}
