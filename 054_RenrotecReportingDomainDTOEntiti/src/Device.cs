/*
 * Describes a device with its configuration, optional listener type, event types and network
 * interfaces. The constructor starts both collections empty, and Disabled is a plain flag that
 * nothing here acts on.
 */
namespace Renrotec.Reporting.Domain.DTO.Entities
{
    using System;
    using System.Collections.Generic;
    
    
	public class Device
    {
        public Device()
        {
            this.DeviceEventTypes = new List<DeviceEventType>();
            this.DeviceNics = new List<DeviceNic>();
        }
    
		public System.Guid DeviceId { get; set; }
		public string Name { get; set; }
		public string Description { get; set; }
		public bool Disabled { get; set; }
		/// <summary>
		/// Both configuration keys are required Guids, but only DeviceConfiguration is exposed as
		/// an object here.
		/// </summary>
		public System.Guid DeviceConfigurationId { get; set; }
		public System.Guid ApplicationConfigurationId { get; set; }
		public Nullable<System.Guid> ListenerTypeID { get; set; }
	
        public virtual DeviceConfiguration DeviceConfiguration { get; set; }
        public virtual ICollection<DeviceEventType> DeviceEventTypes { get; set; }
        public virtual ICollection<DeviceNic> DeviceNics { get; set; }
        public virtual ListenerType ListenerType { get; set; }
    }
}
