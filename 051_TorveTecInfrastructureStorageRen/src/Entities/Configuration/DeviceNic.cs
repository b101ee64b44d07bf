/*
 * Records one network interface of a device: its MAC and IP address strings, nullable Assigned and
 * Disabled flags that allow true, false or null, and an optional last check-in time.
 */
using System;

namespace TorveTec.Infrastructure.Storage.Renrotec.Entities.Configuration
{
    public class DeviceNic : Entity
    {
        public Guid DeviceNicId { get; set; }
        public string MacAddress { get; set; }
        public string IpAddress { get; set; }
        public bool? Assigned { get; set; }
        public bool? Disabled { get; set; }
        public Guid DeviceId { get; set; }
        public DateTime? LastCheckIn { get; set; }
    }
}
