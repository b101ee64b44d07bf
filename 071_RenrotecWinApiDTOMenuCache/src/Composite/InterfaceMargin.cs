/*
 * Holds an interface margin. Only EnumValue and Margin are DataMembers; the id, name, description
 * and account id stay out of the data contract.
 */
using System;
using System.Runtime.Serialization;

namespace Renrotec.WinApi.DTO.MenuCache.Composite
{
    [DataContract]
    public class InterfaceMargin
    {
        public Guid InterfaceMarginId { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        [DataMember]
        public int EnumValue { get; set; }
        [DataMember]
        public int Margin { get; set; }
        public Guid AccountId { get; set; }
    }
}
