/*
 * Finds a FreshKDSDevice in a list by its Guid and returns a new copy that carries only the id and
 * name, leaving every other field at its default.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MELVAVEL.DTOAdapter.CALSAVOModels;

namespace Renrotec.CacheManagement.CALSAVOJsonDAL
{
    public static class FreshKDSDeviceExtension
    {
        private static readonly CacheManager _cacheManager = CacheManager.Instance;

        public static FreshKDSDevice GetItemFreshKDSDeviceId(this List<FreshKDSDevice> freshKDSDevices, Guid freshKDSDeviceId)
        {
            // Returns null when nothing matches; with duplicate ids the first entry in list order
            // is the one copied.
            return freshKDSDevices.Where(fk => fk.FreshKDSDeviceId == freshKDSDeviceId)
                .Select(fk => new FreshKDSDevice()
                {
                    FreshKDSDeviceId = fk.FreshKDSDeviceId,
                    FreshKDSDeviceName = fk.FreshKDSDeviceName
                }).FirstOrDefault();
        }
    }
}
