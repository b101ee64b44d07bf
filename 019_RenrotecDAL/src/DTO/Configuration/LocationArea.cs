using System;
using System.Runtime.Serialization;
namespace Renrotec.DAL.DTO.Configuration
{
    /// <summary>
    /// Represents the Restaurant Area where the computers are placed.
    /// </summary>
    [Serializable]//-- we need to make this because we need it to be transportable via WCF
    [DataContract]
    public class LocationArea
    {
        /// <summary>
        /// Id, name and description must all be present in incoming data.
        /// </summary>
        [DataMember(Name = "LocationAreaId", IsRequired = true)]
        public virtual Guid LocationAreaId { get; set; }
        [DataMember(Name = "Name", IsRequired = true)]
        public virtual string Name { get; set; }
        [DataMember(Name = "Description", IsRequired = true)]
        public virtual string Description { get; set; }
    }
}
