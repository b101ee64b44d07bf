/*
 * Maps cached DeviceLocations models one for one to DeviceLocation objects, in input order,
 * copying the device id, the location id and the link row's own id.
 */
using MELVAVEL.DTOAdapter.CALSAVOModels;
using System.Collections.Generic;
using System.Linq;
using Renrotec.DAL;

namespace Renrotec.CacheManagement.CALSAVOJsonDAL
{
    public static class DeviceLocationExtension
    {
        public static List<DeviceLocation> GetAllItems(this List<DeviceLocations> deviceLocations)
        {
            return deviceLocations.Select(dl => new DeviceLocation()
            {
                DeviceId = dl.DeviceId,
                DeviceLocationId = dl.DeviceLocationId,
                LocationId = dl.LocationId
            }).ToList();
        }
    }
}
