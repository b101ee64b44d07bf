/*
 * Join row linking an application configuration to one application message by their two Guid keys,
 * with only the message side exposed as an object.
 */
namespace Renrotec.Reporting.Domain.DTO.Entities
{
    using System;
    
    
	public class ApplicationConfigurationApplicationMessage
    {
		public System.Guid ApplicationConfigurationApplicationMessageId { get; set; }
		public System.Guid ApplicationConfigurationId { get; set; }
		public System.Guid ApplicationMessageId { get; set; }
	
        public virtual ApplicationMessage ApplicationMessage { get; set; }
	}
}
