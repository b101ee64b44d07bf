/*
 * Maps an EnumValue to a font name. DataContract serialization writes only EnumValue and FontName
 * and omits the key, Name and Description.
 */
using System;
using System.Runtime.Serialization;

namespace TorveTec.Infrastructure.Storage.Renrotec.Entities.Configuration
{
    [Serializable]
    [DataContract]
    public class InterfaceFont : Entity
    {
        public Guid InterfaceFontId { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        [DataMember]
        public int EnumValue { get; set; }
        [DataMember]
        public string FontName { get; set; }
    }
}
