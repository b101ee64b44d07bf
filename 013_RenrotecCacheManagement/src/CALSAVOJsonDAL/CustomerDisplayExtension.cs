/*
 * Builds CustomerDisplay objects from cached CustomerDisplays models. It fills each display's
 * Devices from the device list held by the shared CacheManager, so the cached devices must be
 * present before this runs.
 */
using System.Collections.Generic;
using System.Linq;
using MELVAVEL.DTOAdapter.CALSAVOModels;
using Renrotec.DAL;

namespace Renrotec.CacheManagement.CALSAVOJsonDAL
{
    public static class CustomerDisplayExtension
    {
        private static readonly CacheManager _cacheManager = CacheManager.Instance;

        public static List<CustomerDisplay> GetAllItems(this List<MELVAVEL.DTOAdapter.CALSAVOModels.CustomerDisplays> customerDisplays)
        {
            // DisplayType is cast straight to CustomerDisplayType. Each display triggers its own
            // scan of the cached devices for a matching CustomerDisplayId.
            return customerDisplays.Select(cd => new CustomerDisplay() { ComPort = (cd.ComPort), CustomerDisplayId = cd.CustomerDisplayId, Disabled = cd.Disabled, IpAddress = cd.IpAddress, Name = cd.Name, DeviceId = cd.DeviceId, DisplayType = (CustomerDisplayType)cd.DisplayType, Devices = _cacheManager.CALSAVOJson.CacheData.Devices.GetDevicesByCustomerDisplayId(cd.CustomerDisplayId) }).ToList();
        }
    }
}
