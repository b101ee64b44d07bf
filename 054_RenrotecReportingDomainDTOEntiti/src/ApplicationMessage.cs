/*
 * Holds one application message's text for a Locale, in short and long forms, with the MessageType
 * object that MessageTypeId keys.
 */
namespace Renrotec.Reporting.Domain.DTO.Entities
{
    using System;
    
    
	public class ApplicationMessage
    {
		public System.Guid ApplicationMessageId { get; set; }
		public string Code { get; set; }
		public string Message { get; set; }
		public string Locale { get; set; }
		public string Description { get; set; }
		public System.Guid MessageTypeId { get; set; }
		public string ShortMessage { get; set; }

        public virtual MessageType MessageType { get; set; }
	}
}
