/*
 * Describes one kind of payment option with an enum name, an enum value and an external code.
 * Under DataContract serialization only the key, EnumName and EnumValue are written; Name,
 * Description and ExternalCode are left out.
 */
using System;
using System.Runtime.Serialization;

namespace TorveTec.Infrastructure.Storage.Renrotec.Entities.Configuration
{
    [Serializable]
    [DataContract]
    public class PaymentOptionType : Entity
    {
        public PaymentOptionType()
        {
        }

        [DataMember]
        public Guid PaymentOptionTypeId { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        [DataMember]
        public string EnumName { get; set; }
        [DataMember]
        public int EnumValue { get; set; }
        public int ExternalCode { get; set; }
    }
}
