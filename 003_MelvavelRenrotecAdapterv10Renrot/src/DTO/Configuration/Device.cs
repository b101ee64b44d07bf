/*
 * Device configuration record that ties a device to an application configuration, a device
 * configuration and a listener type, and optionally to a scale, scanner, coin dispenser and
 * payment device. Each optional link is a nullable Guid beside a navigation property of the
 * matching type. PrinterId and RegistrationId have no navigation property here.
 */
namespace Melvavel.RenrotecAdapter_v_1_0.Renrotec.Integration.DTO.Configuration
{
    using System;
    using System.Collections.Generic;

    public class Device
    {
        /// <summary>
        /// Only the two collections get empty sets here, so code can add event types or NICs at
        /// once. Every single-object navigation property starts null.
        /// </summary>
        public Device()
        {
            DeviceEventTypes = new HashSet<DeviceEventType>();
            DeviceNics = new HashSet<DeviceNic>();
        }

        public Guid ApplicationConfigurationId { get; set; }

        public string Description { get; set; }

        public Guid DeviceConfigurationId { get; set; }

        public Guid DeviceId { get; set; }

        public bool Disabled { get; set; }

        public Guid? ListenerTypeID { get; set; }

        public string Name { get; set; }

        public Guid? PrinterId { get; set; }

        public Guid? ScaleId { get; set; }

        public Guid? ScannerId { get; set; }

        public Guid? CoinDispenserId { get; set; }

        public Guid? PaymentDeviceId { get; set; }

        public Guid? RegistrationId { get; set; }


        public virtual ApplicationConfiguration ApplicationConfiguration { get; set; }

        public virtual DeviceConfiguration DeviceConfiguration { get; set; }

        public virtual ListenerType ListenerType { get; set; }

        public virtual ICollection<DeviceEventType> DeviceEventTypes { get; set; }

        public virtual ICollection<DeviceNic> DeviceNics { get; set; }

        public virtual Scale Scale { get; set; }

        public virtual Scanner Scanner { get; set; }

        public virtual CoinDispenser CoinDispenser { get; set; }

        public virtual PaymentDevice PaymentDevice { get; set; }
    }
}
