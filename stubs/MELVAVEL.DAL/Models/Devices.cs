// Stand-in for the MELVAVEL cloud back office: devices and the peripherals of a site.
using System;
using System.Collections.Generic;

namespace MELVAVEL.DAL.Models
{
    public class Device
    {
        public Guid DeviceId { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public bool Disabled { get; set; }
        public Guid? PrinterId { get; set; }
        public Guid? CoinDispenserId { get; set; }
        public Guid? PaymentDeviceId { get; set; }
        public Guid? ScaleId { get; set; }
        public Guid? ScannerId { get; set; }
        public ICollection<SiteDevice> SiteDevices { get; set; } = new List<SiteDevice>();
    }

    public class SiteDevice
    {
        public Guid SiteDeviceId { get; set; }
        public Guid SiteId { get; set; }
        public Guid DeviceId { get; set; }
        public Device Device { get; set; }
    }

    public class DeviceLocation
    {
        public Device Device { get; set; }
    }

    public class CoinDispenser
    {
        public Guid CoinDispenserId { get; set; }
        public Guid SiteId { get; set; }
        public string Name { get; set; }
    }

    public class Scale
    {
        public Guid ScaleId { get; set; }
        public Guid SiteId { get; set; }
        public string Name { get; set; }
    }

    public class Scanner
    {
        public Guid ScannerId { get; set; }
        public Guid SiteId { get; set; }
        public string Name { get; set; }
    }

    public class DeviceNic { }

    public class ListenerType { }

    public class DeviceEventType { }

    public class EventType { }

    public class Topic { }

    public class DeviceConfiguration { }

    public class ApplicationConfiguration
    {
        public ICollection<ApplicationConfigurationApplicationMessage> ApplicationConfigurationApplicationMessages { get; set; } = new List<ApplicationConfigurationApplicationMessage>();
    }

    public class ApplicationConfigurationApplicationMessage
    {
        public ApplicationMessage ApplicationMessage { get; set; }
    }

    public class ApplicationType { }

    public class ApplicationMessage { }

    public class MessageType { }

    public class ExpediteReason { }
}

namespace MELVAVEL.DAL.Models.Payment
{
    public class PaymentDevice
    {
        public Guid PaymentDeviceId { get; set; }
        public Guid SiteId { get; set; }
        public string Name { get; set; }
    }
}
