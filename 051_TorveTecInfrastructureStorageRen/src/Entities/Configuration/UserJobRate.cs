/*
 * Decimal rate attached to one UserJob through UserJobId, with the date it is activated and its
 * own UserJobRateId key.
 */
namespace TorveTec.Infrastructure.Storage.Renrotec.Entities.Configuration {
    using System;
    
    
    public class UserJobRate : Entity {
        
        public UserJobRate() {
        }
        
        public System.Guid UserJobRateId { get; set; }
        
        public System.Guid UserJobId { get; set; }
        
        public decimal Rate { get; set; }
        
        public DateTime ActivationDate { get; set; }
    }
}
