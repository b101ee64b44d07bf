/*
 * Maps an EnumValue to a color string. Under DataContract serialization only EnumValue and Color
 * are written; the key, Name and Description are left out.
 */
using System;
using System.Runtime.Serialization;

namespace TorveTec.Infrastructure.Storage.Renrotec.Entities.Configuration
{
    [Serializable]
    [DataContract]
    public class InterfaceColor : Entity
    {
        public Guid InterfaceColorId { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        [DataMember]
        public int EnumValue { get; set; }
        [DataMember]
        public string Color { get; set; }
    }
}
