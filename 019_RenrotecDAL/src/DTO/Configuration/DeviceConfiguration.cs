/*
 * Describes a device model by its maker, model, gesture support and screen size, together with a
 * collection of Device objects. The first eight members are IsRequired, so DataContractSerializer
 * throws when any of them is absent, while AutoAttach falls back to false. Devices has no
 * [DataMember], so it never travels and stays null after deserialization.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
namespace Renrotec.DAL.DTO.Configuration
{
    [DataContract]
    public class DeviceConfiguration
    {
        [DataMember(Name = "DeviceConfigurationId", IsRequired = true)]
        public virtual Guid DeviceConfigurationId { get; set; }
        [DataMember(Name = "Name", IsRequired = true)]
        public virtual string Name { get; set; }
        [DataMember(Name = "Description", IsRequired = true)]
        public virtual string Description { get; set; }
        [DataMember(Name = "Manufacture", IsRequired = true)]
        public virtual string Manufacture { get; set; }
        [DataMember(Name = "Model", IsRequired = true)]
        public virtual string Model { get; set; }
        /// <summary>
        /// IsRequired demands only that the member be present; because the type is
        /// Nullable&lt;bool&gt;, its value may still be null.
        /// </summary>
        [DataMember(Name = "MultiGestureSupport", IsRequired = true)]
        public virtual Nullable<bool> MultiGestureSupport { get; set; }
        [DataMember(Name = "ScreenWidth", IsRequired = true)]
        public virtual int ScreenWidth { get; set; }
        [DataMember(Name = "ScreenHeight", IsRequired = true)]
        public virtual int ScreenHeight { get; set; }
        [DataMember]
        public bool AutoAttach { get; set; }
        public virtual ICollection<Device> Devices { get; set; }
    }
}
