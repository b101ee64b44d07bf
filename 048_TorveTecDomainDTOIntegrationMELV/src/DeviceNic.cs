/*
 * A keyed record for one device network card: its MAC address as text, a disabled flag, and the
 * owning DeviceId.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace TorveTec.Domain.DTO.Integration.MELVAVEL.Configuration
{
	/// <summary>
	/// Represents an DeviceNic entity.
	/// </summary>
	public class DeviceNic
	{
		[Key]
		public Guid DeviceNicId {get; set;}
		
		public string MacAddress {get; set;}
		
		public bool Disabled {get; set;}
		
		public Guid DeviceId {get; set;}
		
	}
} 
