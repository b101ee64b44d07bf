/*
 * User account record with its roles, job rates, external code and training flag. Disabled and
 * Password have no DataMember attribute, so data contract serialization leaves them out, while
 * KeyCode and the other marked members are sent.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

using Renrotec.DAL.DTO.Interface;

namespace Renrotec.DAL.DTO.Roles
{
    [DataContract()]
    public class User : ITraining
    {
        [DataMember()]
        public Guid UserId { get; set; }
        
        [DataMember()]
        public string UserName { get; set; }
        
        [DataMember()]
        public string FullName { get; set; }
        
        public bool Disabled { get; set; }
        
        public string Password { get; set; }
        
        [DataMember()]
        public string KeyCode { get; set; }

        [DataMember()]
        public ICollection<UserRole> UserRoles { get; set; }

        [DataMember()]
        public ICollection<UserJobRate> UserJobRates { get; set; }

        [DataMember()]
        public int ExternalCode { get; set; }
        
        [DataMember()]
        public bool IsTraining { get; set; }

        /// <summary>
        /// Uses the same element type as UserJobRates but is a separate serialized collection.
        /// </summary>
        [DataMember()]
        public ICollection<UserJobRate> AllUserJobRoles { get; set; }
    }
}
