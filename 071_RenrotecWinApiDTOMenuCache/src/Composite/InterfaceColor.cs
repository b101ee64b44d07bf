/*
 * Holds an interface color. Only EnumValue and Color are DataMembers, so the id, name, description
 * and account id stay out of the data contract.
 */
using System;
using System.Runtime.Serialization;

namespace Renrotec.WinApi.DTO.MenuCache.Composite
{
    [DataContract]
    public class InterfaceColor
    {
        public Guid InterfaceColorId { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        [DataMember]
        public int EnumValue { get; set; }
        [DataMember]
        public string Color { get; set; }
        public Guid AccountId { get; set; }

    }
}
