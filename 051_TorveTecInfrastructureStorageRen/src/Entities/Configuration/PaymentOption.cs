/*
 * Describes one payment option and its PaymentOptionType, held both as a key and as a navigation
 * property. ExternalCode and IsActive lack DataMember and are left out of DataContract
 * serialization, while the nested type object is included.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;

namespace TorveTec.Infrastructure.Storage.Renrotec.Entities.Configuration
{
    [Serializable]
    [DataContract]
    public class PaymentOption : Entity
    {
        [DataMember]
        public Guid PaymentOptionId { get; set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public string Description { get; set; }

        public int ExternalCode { get; set; }
        public bool IsActive { get; set; }

        [DataMember]
        public Guid PaymentOptionTypeId { get; set; }
        [DataMember]
        public virtual PaymentOptionType PaymentOptionType { get; set; }
}
}
