/*
 * Join record linking a site to a device by their Guids, with its own identifier.
 */
namespace Melvavel.RenrotecAdapter_v_1_0.Renrotec.Integration.DTO.Configuration
{
    using System;

    public class SiteDevice
    {
        public Guid SiteDeviceId { get; set; }

        public Guid SiteId { get; set; }

        public Guid DeviceId { get; set; }
    }
}
