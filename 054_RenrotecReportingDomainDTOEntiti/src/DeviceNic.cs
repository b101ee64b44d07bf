/*
 * One network interface of a device, with its MAC and IP addresses as strings, nullable Assigned
 * and Disabled flags, and an optional LastCheckIn time.
 */
namespace Renrotec.Reporting.Domain.DTO.Entities
{
    using System;
    
    
	public class DeviceNic
    {
		public System.Guid DeviceNicId { get; set; }
		public string MacAddress { get; set; }
		public string IpAddress { get; set; }
		public Nullable<bool> Assigned { get; set; }
		public Nullable<bool> Disabled { get; set; }
		public System.Guid DeviceId { get; set; }
		public Nullable<System.DateTime> LastCheckIn { get; set; }
	}
}
