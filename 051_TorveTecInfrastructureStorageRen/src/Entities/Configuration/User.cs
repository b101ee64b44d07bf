/*
 * User account record with a Guid key, login and full names, a Disabled flag, Password and KeyCode
 * strings, an optional ExternalCode, and a navigation property to the user's UserExternalMap.
 */
namespace TorveTec.Infrastructure.Storage.Renrotec.Entities.Configuration {
    using System;
    
    
    public class User : Entity {
        
        public User() {
        }
        
        public virtual UserExternalMap UserExternalMap { get; set; }
        
        public System.Guid UserId { get; set; }
        
        public string UserName { get; set; }
        
        public string FullName { get; set; }
        
        public bool Disabled { get; set; }
        
        public string Password { get; set; }
        
        public string KeyCode { get; set; }
        
        public Nullable<int> ExternalCode { get; set; }
    }
}
