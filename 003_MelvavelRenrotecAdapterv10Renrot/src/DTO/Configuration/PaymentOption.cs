/*
 * Payment option sent by data-contract serialization. Every property is a DataMember, including
 * the nested PaymentOptionType, so the type travels with the option. It also carries numeric
 * external code and interface values, partial-payment and member-required flags, and rules for
 * capturing a PMS card number along with a default number.
 */
using System;
using System.Runtime.Serialization;

namespace Melvavel.RenrotecAdapter_v_1_0.Renrotec.Integration.DTO.Configuration
{
    /// <summary>
    /// DataContract means only DataMember properties are written, so a new property needs that
    /// attribute to be sent. Serializable allows runtime binary serialization as well.
    /// </summary>
    [Serializable]
    [DataContract]
    public class PaymentOption
    {
        [DataMember]
        public Guid PaymentOptionId { get; set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public string Description { get; set; }

        [DataMember]
        public Guid PaymentOptionTypeId { get; set; }

        [DataMember]
        public int ExternalCode { get; set; }

        [DataMember]
        public int Interface { get; set; }

        [DataMember]
        public bool IsActive { get; set; }

        [DataMember]
        public bool AllowPartialPaymentOfCheck { get; set; }

        [DataMember]
        public bool RequireCaptureOfPmsCardNumber { get; set; }

        [DataMember]
        public string DefaultPmsCardNumber { get; set; }

        [DataMember]
        public PaymentOptionType PaymentOptionType { get; set; }

        [DataMember]
        public bool IsMemberRequired { get; set; }

        [DataMember]
        public bool IsCyvoFenPay { get; set; }
    }
}
