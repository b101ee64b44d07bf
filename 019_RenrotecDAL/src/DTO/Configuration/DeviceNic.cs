/*
 * Holds one network interface's addresses and nullable flags, tied to a device by DeviceId; the
 * class is a [DataContract] with no [DataMember], so DataContractSerializer writes none of its
 * properties.
 */
using System;
using System.Runtime.Serialization;
namespace Renrotec.DAL.DTO.Configuration
{
    [DataContract]
    public class DeviceNic
    {
        public virtual Guid DeviceNicId { get; set; }
        public virtual string MacAddress { get; set; }
        public virtual string IpAddress { get; set; }
        public virtual Nullable<bool> Assigned { get; set; }
        public virtual Nullable<bool> Disabled { get; set; }
        public virtual Guid DeviceId { get; set; }
    }
}
