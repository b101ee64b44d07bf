/*
 * Maps an optional EnumValue to an integer Dimension. DataContract serialization writes only those
 * two members, leaving out the key, Name and Description.
 */
using System;
using System.Runtime.Serialization;

namespace TorveTec.Infrastructure.Storage.Renrotec.Entities.Configuration
{
    [Serializable]
    [DataContract]
    public class InterfaceDimension : Entity
    {
        public Guid InterfaceDimensionId { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        [DataMember]
        public int? EnumValue { get; set; }
        [DataMember]
        public int Dimension { get; set; }
    }
}
