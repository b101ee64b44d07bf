/*
 * Join record that grants a permission to a role by pairing their Guid keys under its own
 * RolePermissionId.
 */
namespace TorveTec.Infrastructure.Storage.Renrotec.Entities.Configuration {
    using System;
    
    
    public class RolePermission : Entity {
        
        public System.Guid RolePermissionId { get; set; }
        
        public System.Guid RoleId { get; set; }
        
        public System.Guid PermissionId { get; set; }
    }
}
