/*
 * Links a device to a location by their Guids under a name, with a navigation property to the
 * Device only.
 */
namespace Melvavel.RenrotecAdapter_v_1_0.Renrotec.Integration.DTO.Configuration
{
    using System;

    public class DeviceLocation
    {
        public Guid DeviceLocationId { get; set; }

        public Guid DeviceId { get; set; }

        public Guid LocationId { get; set; }

        public string Name { get; set; }

        public virtual Device Device { get; set; }
    }
}
