using System;
using System.Collections.Generic;
using System.Linq;

namespace Renrotec.DAL
{
    public class DeviceNicDal : GenericDal<DeviceNic>
    {

        protected override Func<DeviceNic, Guid> PrimaryKeyField
        {
            get
            {
                // The key is DeviceId, so each device is treated as having one network card row.
                return dev => dev.DeviceId;
            }
        }

        public override List<DeviceNic> SelectRecordAll()
        {
            throw new NotImplementedException();
        }

        public override DeviceNic SelectRecordById(Guid id)
        {
            // Returns null when the device has no network card row.
            return DataContext.DeviceNics.Where(device => device.DeviceId == id).FirstOrDefault();
        }

        public override Guid InsertRecord(DeviceNic entity, Guid currentUser)
        {
            throw new NotImplementedException();
        }

        public DeviceNic GetDeviceNicByMacAddress(string macAddress)
        {
            // Exact MAC address match. The formatting of the address must match the stored form.
            return DataContext.DeviceNics.Where(device => device.MacAddress.Equals(macAddress)).FirstOrDefault();
        }

        public DeviceNic GetDeviceNicById(Guid deviceId)
        {
            return  DataContext.DeviceNics.Where(dn => dn.DeviceId == deviceId).FirstOrDefault();
        }
    }
}
