/*
 * Maps one User, by UserId and navigation property, to an external identity given as a numeric
 * ExtUserNumber plus an external user name and full name.
 */
namespace TorveTec.Infrastructure.Storage.Renrotec.Entities.Configuration {
    using System;
    
    public class UserExternalMap : Entity {
        
        public UserExternalMap() {
        }

        public virtual User User { get; set; }
        
        public System.Guid UserId { get; set; }
        
        public int ExtUserNumber { get; set; }
        
        public string ExtUserName { get; set; }
        
        public string ExtUserFullName { get; set; }
    }
}
