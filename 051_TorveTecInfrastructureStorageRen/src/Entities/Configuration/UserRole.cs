/*
 * Join record that places a user in a role by pairing their Guid keys under its own UserRoleId.
 */
namespace TorveTec.Infrastructure.Storage.Renrotec.Entities.Configuration {
    using System;
    
    
    public class UserRole : Entity {
        
        public UserRole() {
        }
        
        public System.Guid UserRoleId { get; set; }
        
        public System.Guid UserId { get; set; }
        
        public System.Guid RoleId { get; set; }
    }
}
