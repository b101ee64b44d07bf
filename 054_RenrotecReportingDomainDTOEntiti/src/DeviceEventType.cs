/*
 * Join row linking a device to an event type through DeviceDeviceId and EventTypeEventTypeId,
 * exposing only EventType.
 */
namespace Renrotec.Reporting.Domain.DTO.Entities
{
    using System;
    
    
	public class DeviceEventType
    {
		public System.Guid DeviceEventTypeId { get; set; }
		public System.Guid EventTypeEventTypeId { get; set; }
		public System.Guid DeviceDeviceId { get; set; }
	
        public virtual EventType EventType { get; set; }
	}
}
