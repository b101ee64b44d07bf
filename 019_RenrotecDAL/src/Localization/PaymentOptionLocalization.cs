using System;
using System.Runtime.Serialization;

namespace Renrotec.DAL.Localization
{
    /// <summary>
    /// Translated text of one payment option for one account language, as sent to clients.
    /// </summary>
    [Serializable]
    [DataContract]
    public class PaymentOptionLocalization
    {
        public PaymentOptionLocalization()
        {
        }

        [DataMember]
        public Guid PaymentOptionLocalizationId { get; set; }

        [DataMember]
        public Guid AccountLanguageId { get; set; }

        [DataMember]
        public Guid PaymentOptionId { get; set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public string Description { get; set; }
    }
}
