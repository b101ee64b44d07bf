/*
 * Maps a user id to an external user number, name and full name, all four being data members.
 */
using System;
using System.Runtime.Serialization;

namespace Renrotec.DAL.DTO.Roles
{
    [DataContract()]
    public class UserExternalMap
    {
        [DataMember()]
        public Guid UserId { get; set; }
        
        [DataMember()]
        public int ExtUserNumber { get; set; }
        
        [DataMember()]
        public string ExtUserName { get; set; }
        
        [DataMember()]
        public string ExtUserFullName { get; set; }
    }
}
