/*
 * A keyed link record pairing one device with one event type through two Guid foreign keys.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace TorveTec.Domain.DTO.Integration.MELVAVEL.Configuration
{
	/// <summary>
	/// Represents an DeviceEventType entity.
	/// </summary>
	public class DeviceEventType
	{
		[Key]
		public Guid DeviceEventTypeId {get; set;}
		
		public Guid EventTypeEventTypeId {get; set;}
		
		public Guid DeviceDeviceId {get; set;}
		
	}
} 
