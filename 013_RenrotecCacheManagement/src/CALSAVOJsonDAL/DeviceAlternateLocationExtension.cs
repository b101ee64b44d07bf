/*
 * Converts cached DeviceAlternateLocations models into DeviceAlternateLocation objects, one per
 * element in input order, carrying each row's area, location, device, display order and default
 * flag.
 */
using MELVAVEL.DTOAdapter.CALSAVOModels;
using System.Collections.Generic;
using System.Linq;
using Renrotec.DAL;

namespace Renrotec.CacheManagement.CALSAVOJsonDAL
{
    public static class DeviceAlternateLocationExtension
    {
        public static List<DeviceAlternateLocation> GetAllItems(this List<DeviceAlternateLocations> deviceAlternateLocations)
        {
            // Nothing here sorts rows by DisplayOrder or filters on IsDefault.
            return deviceAlternateLocations.Select(dal => new DeviceAlternateLocation()
            {
                AreaId = dal.AreaId,
                DeviceAlternateLocationId = dal.DeviceAlternateLocationId,
                DeviceId = dal.DeviceId,
                DisplayOrder = dal.DisplayOrder,
                IsDefault = dal.IsDefault,
                LocationId = dal.LocationId
            }).ToList();
        }
    }
}
