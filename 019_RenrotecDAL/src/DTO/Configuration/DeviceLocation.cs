/*
 * Links devices to a Location. Only Location is a DataMember, so serializing a Device through its
 * DeviceLocations never loops back via Devices.
 */
namespace Renrotec.DAL.DTO.Configuration
{
    using System;
    using System.Collections.Generic;
    
    using System.Runtime.Serialization;
    
    [DataContract]
    public class DeviceLocation
    {
        public System.Guid DeviceLocationId { get; set; }                    // (Primary Key)

        public System.Collections.Generic.ICollection<Device> Devices { get; set; }

        [DataMember]
        public Location Location { get; set; }
    }
}
