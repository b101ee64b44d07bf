/*
 * Join record that assigns a job to a user by pairing their Guid keys, and is identified itself by
 * UserJobId.
 */
namespace TorveTec.Infrastructure.Storage.Renrotec.Entities.Configuration {
    using System;
    
    
    public class UserJob : Entity {
        
        public UserJob() {
        }
        
        public System.Guid UserJobId { get; set; }
        
        public System.Guid UserId { get; set; }
        
        public System.Guid JobId { get; set; }
    }
}
