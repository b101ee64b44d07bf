/*
 * Join record linking a device, by DeviceDeviceId, to an event type, by EventTypeEventTypeId, with
 * an EventType navigation property.
 */
namespace Melvavel.RenrotecAdapter_v_1_0.Renrotec.Integration.DTO.Configuration
{
    using System;

    public class DeviceEventType
    {
        public Guid DeviceEventTypeId { get; set; }

        public Guid EventTypeEventTypeId { get; set; }

        public Guid DeviceDeviceId { get; set; }

        public virtual EventType EventType { get; set; }
    }
}
