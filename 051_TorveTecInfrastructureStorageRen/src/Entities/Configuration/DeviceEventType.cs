/*
 * Join row that pairs an event type key with a device key, stored as EventTypeEventTypeId and
 * DeviceDeviceId.
 */
using System;

namespace TorveTec.Infrastructure.Storage.Renrotec.Entities.Configuration
{
    public class DeviceEventType : Entity
    {
        public Guid DeviceEventTypeId { get; set; }
        public Guid EventTypeEventTypeId { get; set; }
        public Guid DeviceDeviceId { get; set; }
    }
}
