/*
 * Payment option type sent by data-contract serialization, with a name, a description, an external
 * code, and an enumeration name and integer value stored as data.
 */
using System;
using System.Runtime.Serialization;

namespace Melvavel.RenrotecAdapter_v_1_0.Renrotec.Integration.DTO.Configuration
{
    [Serializable]
    [DataContract]
    public class PaymentOptionType
    {
        [DataMember]
        public Guid PaymentOptionTypeId { get; set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public string Description { get; set; }

        /// <summary>
        /// EnumName and EnumValue are plain data here; nothing in this class checks them against an
        /// enum.
        /// </summary>
        [DataMember]
        public string EnumName { get; set; }

        [DataMember]
        public int EnumValue { get; set; }

        [DataMember]
        public int ExternalCode { get; set; }
    }
}
