/*
 * Holds an interface font. Only EnumValue and FontName are DataMembers; the id, name, description
 * and account id stay out of the data contract.
 */
using System;
using System.Runtime.Serialization;

namespace Renrotec.WinApi.DTO.MenuCache.Composite
{
    [DataContract]
    public class InterfaceFont
    {
        public Guid InterfaceFontId { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        [DataMember]
        public int EnumValue { get; set; }
        [DataMember]
        public string FontName { get; set; }
        public Guid AccountId { get; set; }
    }
}
