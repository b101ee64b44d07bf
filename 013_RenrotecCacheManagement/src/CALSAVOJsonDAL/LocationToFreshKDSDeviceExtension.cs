/*
 * Projects location-to-device links into new LocationToFreshKDSDevice objects, either the whole
 * list or only the links for one location. Each call returns a new list of new objects, so a
 * caller can change the result without touching the source items.
 */
using MELVAVEL.DTOAdapter.CALSAVOModels;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Renrotec.CacheManagement.CALSAVOJsonDAL
{
    public static class LocationToFreshKDSDeviceExtension
    {
        public static List<LocationToFreshKDSDevice> GetAllItems(this List<LocationToFreshKDSDevice> locationToFreshKDSDevices)
        {
            return locationToFreshKDSDevices.Select(fk => new LocationToFreshKDSDevice()
                {
                    FreshKDSDeviceId = fk.FreshKDSDeviceId,
                    LocationId = fk.LocationId
                }).ToList();
        }

        /// <summary>
        /// Keeps each link whose LocationId equals the argument, in source order. No match gives an
        /// empty list, not null.
        /// </summary>
        public static List<LocationToFreshKDSDevice> GetItemsByLocationId(this List<LocationToFreshKDSDevice> locationToFreshKDSDevices, Guid locationId)
        {
            return locationToFreshKDSDevices.Where(fk => fk.LocationId == locationId).Select(fk => new LocationToFreshKDSDevice()
                {
                    FreshKDSDeviceId = fk.FreshKDSDeviceId,
                    LocationId = fk.LocationId
                }).ToList();
        }

        private static readonly CacheManager _cacheManager = CacheManager.Instance;
    }
}
