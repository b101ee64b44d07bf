/*
 * Names a device type by id, name and description; all three are IsRequired, so
 * DataContractSerializer throws a SerializationException when incoming data lacks any of them.
 */
using System;
using System.Runtime.Serialization;

namespace Renrotec.DAL.DTO.Configuration
{
    [DataContract]
    public class DeviceType
    {
        [DataMember(Name = "DeviceTypeId", IsRequired = true)]
        public virtual Guid DeviceTypeId { get; set; }
        [DataMember(Name = "Name", IsRequired = true)]
        public virtual string Name { get; set; }
        [DataMember(Name = "Description", IsRequired = true)]
        public virtual string Description { get; set; }
    }
}
