/*
 * Maps an EnumValue to an integer Margin. Only those two members are written under DataContract
 * serialization, not the key, Name or Description.
 */
using System;
using System.Runtime.Serialization;

namespace TorveTec.Infrastructure.Storage.Renrotec.Entities.Configuration
{
    [Serializable]
    [DataContract]
    public class InterfaceMargin : Entity
    {
        public Guid InterfaceMarginId { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        [DataMember]
        public int EnumValue { get; set; }
        [DataMember]
        public int Margin { get; set; }
    }
}
