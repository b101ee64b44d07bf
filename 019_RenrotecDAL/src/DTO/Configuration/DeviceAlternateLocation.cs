/*
 * Places a location within an area, with an icon id and a display order, for a device's alternate
 * location list.
 */
using System;
using System.Runtime.Serialization;

namespace Renrotec.DAL.DTO.Configuration
{
    [DataContract]
    public class DeviceAlternateLocation
    {
        public DeviceAlternateLocation()
        {
            IsDefault = false;
        }

        [DataMember]
        public Guid AreaId { get; set; }

        [DataMember]
        public Guid LocationId { get; set; }

        [DataMember]
        public int IconId { get; set; }

        /// <summary>
        /// IsDefault has no DataMember, so it is not serialized and reads false on a deserialized
        /// object.
        /// </summary>
        public Boolean IsDefault { get; set; }

        [DataMember]
        public int DisplayOrder { get; set; }
    }
}
