/*
 * Maps a user to an external number, name and full name.
 */
namespace Renrotec.DAL
{
    using System;
    using System.ComponentModel.DataAnnotations;
    
public class UserExternalMap
{

    public UserExternalMap()
    {
    }


    /// <summary>
    /// The key is the user's own id, so there is at most one external map per user, matching the
    /// single UserExternalMap reference on User.
    /// </summary>
    [Key]
    public System.Guid UserId { get; set; }

    public int ExtUserNumber { get; set; }

    [System.ComponentModel.DataAnnotations.Schema.Column(TypeName = "ntext")]
    public string ExtUserName { get; set; }

    [System.ComponentModel.DataAnnotations.Schema.Column(TypeName = "ntext")]
    public string ExtUserFullName { get; set; }



    public virtual User User { get; set; }

}

}
