/*
 * Names an event type and links it to a Topic through Topic_TopicId and the Topic property.
 */
namespace Renrotec.Reporting.Domain.DTO.Entities
{
    using System;
    
    
	public class EventType
    {
		public System.Guid EventTypeId { get; set; }
		public string Name { get; set; }
		public string Description { get; set; }
		public System.Guid Topic_TopicId { get; set; }

        public virtual Topic Topic { get; set; }
	}
}
