/*
 * Hardware profile for a device: Manufacture, Model, screen width and height as ints, a nullable
 * gesture-support flag, and pre-auth and auto-attach flags.
 */
namespace Renrotec.Reporting.Domain.DTO.Entities
{
    using System;
    
    public class DeviceConfiguration
    {
		public System.Guid DeviceConfigurationId { get; set; }
		public string Name { get; set; }
		public string Description { get; set; }
		public string Manufacture { get; set; }
		public string Model { get; set; }
		public Nullable<bool> MultiGestureSupport { get; set; }
		public int ScreenWidth { get; set; }
		public int ScreenHeight { get; set; }
		public bool PreAuthRequired { get; set; }
		public bool AutoAttach { get; set; }
	}
}
