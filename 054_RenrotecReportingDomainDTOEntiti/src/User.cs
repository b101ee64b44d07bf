/*
 * Describes a user with a user name, full name, disabled flag, password and key code strings, an
 * optional external code and an optional account. It holds the user's job rate and role lists.
 */
using System;
using System.Collections.Generic;

namespace Renrotec.Reporting.Domain.DTO.Entities
{
    
    public partial class User
    {
    
        public User()
        {
            // Both lists start empty so rates and roles can be added right after construction.
            this.UserJobRates = new List<UserJobRate>();
            this.UserRoles = new List<UserRole>();
        }
    
        public System.Guid UserId { get; set; }
        public string UserName { get; set; }
        public string FullName { get; set; }
        public bool Disabled { get; set; }
        public string Password { get; set; }
        public string KeyCode { get; set; }
        public Nullable<int> ExternalCode { get; set; }
        public Nullable<System.Guid> AccountId { get; set; }
    
        public virtual ICollection<UserJobRate> UserJobRates { get; set; }
        public virtual ICollection<UserRole> UserRoles { get; set; }
    }

}
