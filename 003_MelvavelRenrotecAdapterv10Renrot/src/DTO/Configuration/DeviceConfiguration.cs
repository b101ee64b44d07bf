/*
 * Hardware profile for a device: name, description, manufacturer and model text, screen width and
 * height as integers, and flags for auto-attach and pre-authorization. MultiGestureSupport is
 * nullable, so it may be unknown.
 */
namespace Melvavel.RenrotecAdapter_v_1_0.Renrotec.Integration.DTO.Configuration
{
    using System;

    public class DeviceConfiguration
    {
        public DeviceConfiguration()
        {
        }

        public Guid DeviceConfigurationId { get; set; }

        public string Name { get; set; }

        public string Description { get; set; }

        public string Manufacture { get; set; }

        public string Model { get; set; }

        public bool? MultiGestureSupport { get; set; }

        public int ScreenWidth { get; set; }

        public int ScreenHeight { get; set; }

        public bool AutoAttach { get; set; }

        public bool PreAuthRequired { get; set; }
    }
}
