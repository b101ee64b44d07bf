/*
 * Join record that grants a permission directly to a user by pairing their Guid keys under its own
 * UserPermissionId.
 */
namespace TorveTec.Infrastructure.Storage.Renrotec.Entities.Configuration {
    using System;
    
    
    public class UserPermission : Entity {
        
        public UserPermission() {
        }
        
        public System.Guid UserPermissionId { get; set; }
        
        public System.Guid UserId { get; set; }
        
        public System.Guid PermissionId { get; set; }
    }
}
