/*
 * Maps cached DeviceNics models to DeviceNic objects, one per element, copying the assigned and
 * disabled flags, the IP and MAC addresses, the last check-in, and the device and NIC ids.
 */
using System.Collections.Generic;
using System.Linq;
using MELVAVEL.DTOAdapter.CALSAVOModels;
using Renrotec.DAL;

namespace Renrotec.CacheManagement.CALSAVOJsonDAL
{
    public static class DeviceNicExtension
    {
        public static List<DeviceNic> GetAllItems(this List<DeviceNics> deviceNics)
        {
            return deviceNics.Select(dn => new DeviceNic() { Assigned = dn.Assigned, DeviceId = dn.DeviceId, DeviceNicId = dn.DeviceNicId, Disabled = dn.Disabled, IpAddress = dn.IpAdress, LastCheckIn = dn.LastCheckIn, MacAddress = dn.MacAddress }).ToList();
        }
    }
}
