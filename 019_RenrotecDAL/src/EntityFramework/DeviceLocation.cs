/*
 * Entity linking a device to a location by id; the empty constructor lets Entity Framework build
 * rows, and the other fills all three ids.
 */
using System;

namespace Renrotec.DAL.EntityFramework
{
    public class DeviceLocation
    {
        public DeviceLocation()
        {
        }


        public DeviceLocation(Guid deviceLocationId, Guid deviceId, Guid locationId)
        {
            DeviceLocationId = deviceLocationId;
            DeviceId = deviceId;
            LocationId = locationId;
        }

        public Guid DeviceLocationId { get; set; }
        public Guid DeviceId { get; set; }

        public Guid LocationId { get; set; }
    }
}
