/*
 * Holds an interface dimension. Only the nullable EnumValue and Dimension are DataMembers; the id,
 * name, description and account id are left out.
 */
using System;
using System.Runtime.Serialization;

namespace Renrotec.WinApi.DTO.MenuCache.Composite
{
    [DataContract]
    public class InterfaceDimension
    {
        public Guid InterfaceDimensionId { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        [DataMember]
        public int? EnumValue { get; set; }
        [DataMember]
        public int Dimension { get; set; }
        public Guid AccountId { get; set; }
    }
}
