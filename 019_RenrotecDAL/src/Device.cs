using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Renrotec.DAL
{
    /// <summary>
    /// Point-of-sale device with its hardware configuration, application configuration, network cards, locations and attached peripherals.
    /// </summary>
    public class Device
    {
        public Device()
        {
            // The collections start empty so callers can add to them at once without a null check.
            this.DeviceEventTypes = new HashSet<DeviceEventType>();
            this.DeviceLocations = new HashSet<DeviceLocation>();
            this.DeviceNics = new HashSet<DeviceNic>();
            this.DeviceAlternateLocations = new HashSet<DeviceAlternateLocation>();
        }

        public System.Guid DeviceId { get; set; }
        /// <summary>
        /// The ntext columns cannot be indexed or compared with = in SQL Server, so lookups on
        /// these strings need a cast.
        /// </summary>
        [Column(TypeName = "ntext")]
        public string Name { get; set; }
        [Column(TypeName = "ntext")]
        public string Description { get; set; }
        public bool Disabled { get; set; }
        /// <summary>
        /// Non-nullable, so every device must have a hardware and an application configuration.
        /// </summary>
        public System.Guid DeviceConfigurationId { get; set; }
        public System.Guid ApplicationConfigurationId { get; set; }
        /// <summary>
        /// Nullable ids: each of these may be absent.
        /// </summary>
        public Nullable<System.Guid> ListenerTypeID { get; set; }
        public Nullable<System.Guid> ScaleId { get; set; }
        public Nullable<System.Guid> ScannerId { get; set; }
        public Nullable<System.Guid> PaymentDeviceId { get; set; }
        public Nullable<System.Guid> CustomerDisplayId { get; set; }
        public Nullable<System.Guid> PrinterId { get; set; }
        public Nullable<System.Guid> RegistrationId { get; set; }
        public Nullable<System.Guid> CoinDispenserId { get; set; }
        public bool EnableDrawerAssignment { get; set; }
        /// <summary>
        /// Virtual so Entity Framework can lazy-load each one on first access.
        /// </summary>
        public virtual DeviceConfiguration DeviceConfiguration { get; set; }
        public virtual ApplicationConfiguration ApplicationConfiguration { get; set; }
        public virtual ListenerType ListenerType { get; set; }
        public virtual Scale Scale { get; set; }
        public virtual Scanner Scanner { get; set; }
        public virtual PaymentDevice PaymentDevice { get; set; }
        public virtual CustomerDisplay CustomerDisplay { get; set; }
        public virtual ICollection<DeviceEventType> DeviceEventTypes { get; set; }
        public virtual ICollection<DeviceLocation> DeviceLocations { get; set; }
        public virtual ICollection<DeviceNic> DeviceNics { get; set; }
        public virtual ICollection<DeviceAlternateLocation> DeviceAlternateLocations { get; set; }
    }
}
