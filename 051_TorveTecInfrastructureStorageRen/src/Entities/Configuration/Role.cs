/*
 * Role record with a Guid key, a name and a description; the empty constructor does no setup.
 */
namespace TorveTec.Infrastructure.Storage.Renrotec.Entities.Configuration {
    using System;
    
    
    public class Role : Entity {
        
        public Role() {
        }
        
        public System.Guid RoleId { get; set; }
        
        public string Name { get; set; }
        
        public string Description { get; set; }
    }
}
