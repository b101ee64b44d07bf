using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Renrotec.DAL
{
    /// <summary>
    /// Event type a device listens to; the key columns keep EF's generated names DeviceDeviceId and EventTypeEventTypeId.
    /// </summary>
    public class DeviceEventType
    {
        public System.Guid DeviceEventTypeId { get; set; }
        public System.Guid EventTypeEventTypeId { get; set; }
        public System.Guid DeviceDeviceId { get; set; }
        public virtual EventType EventType { get; set; }
        public virtual Device Device { get; set; }
    }
}
