/*
 * Maps cached DeviceEventTypes link rows to DeviceEventType objects, one per element, copying the
 * row id and the two keys that pair a device with an event type.
 */
using MELVAVEL.DTOAdapter.CALSAVOModels;
using System.Collections.Generic;
using System.Linq;
using Renrotec.DAL;

namespace Renrotec.CacheManagement.CALSAVOJsonDAL
{
    public static class DeviceEventTypeExtension
    {
        public static List<DeviceEventType> GetAllItems(this List<DeviceEventTypes> deviceEventTypes)
        {
            return deviceEventTypes.Select(det => new DeviceEventType()
            {
                DeviceDeviceId = det.DeviceDeviceId,
                DeviceEventTypeId = det.DeviceEventTypeId,
                EventTypeEventTypeId = det.EventTypeEventTypeId
            }).ToList();
        }
    }
}
