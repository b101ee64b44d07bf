/*
 * Data contract for payment option types in which only the id, EnumName and EnumValue are
 * serialized; name, description and external code stay local.
 */
using System;
using System.Runtime.Serialization;

namespace Renrotec.WinApi.DTO.MenuCache.Composite
{
    [DataContract]
    public class PaymentOptionType
    {
        [DataMember]
        public System.Guid PaymentOptionTypeId { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        [DataMember]
        public string EnumName { get; set; }
        [DataMember]
        public int EnumValue { get; set; }
        public int ExternalCode { get; set; }
    }
}
