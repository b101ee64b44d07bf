/*
 * Looks up device configurations and areas through the base class's DataContext. A configuration
 * can be found by its key, by a device that uses it, or by the MAC address of an assigned network
 * card, and each single-record lookup returns null when nothing matches.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Renrotec.Common.Utilities;

namespace Renrotec.DAL
{
    public class DeviceConfigurationDal : GenericDal<DeviceConfiguration>
    {
        protected override Func<DeviceConfiguration, Guid> PrimaryKeyField
        {
            get { return devConf => devConf.DeviceConfigurationId; }
        }

        public override List<DeviceConfiguration> SelectRecordAll()
        {
            return DataContext.DeviceConfigurations.Select(deviceconfig => deviceconfig).ToList();
        }

        public override DeviceConfiguration SelectRecordById(Guid id)
        {
            return DataContext.DeviceConfigurations.Where(deviceconfig => deviceconfig.DeviceConfigurationId == id).FirstOrDefault();
        }

        public override Guid InsertRecord(DeviceConfiguration entity, Guid currentUser)
        {
            throw new NotImplementedException();
        }

        public DeviceConfiguration GetDeviceConfigurationByDevice(Guid deviceId)
        {
            // Picks the configuration whose Devices collection contains the given device id.
            return DataContext.DeviceConfigurations.Where(deviceconfig => deviceconfig.Devices.Any(e => e.DeviceId == deviceId)).FirstOrDefault();
        }

        public DeviceConfiguration GetDeviceConfigurationByMacAddress(string macAddress)
        {
            // A NIC whose Assigned is null counts as unassigned. There is no ordering, so if
            // several assigned NICs share the MAC, which one supplies the configuration is not
            // fixed, and a matching device with no configuration gives null.
            return DataContext.DeviceNics.Where(deviceNic => deviceNic.MacAddress.Equals(macAddress) && (deviceNic.Assigned ?? false)).Select(deviceNic => deviceNic.Device.DeviceConfiguration).FirstOrDefault();
        }

        public IList<Area> GetMenusForAllAreas()
        {
           return DataContext.Areas.Select(area => area).ToList();         
        }

        public Area GetMenuForArea (Guid areaId)
        {
            return DataContext.Areas.Where(a => a.AreaId == areaId).FirstOrDefault();
        }
    }
}
