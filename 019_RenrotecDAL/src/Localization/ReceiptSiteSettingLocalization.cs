using System;
using System.Runtime.Serialization;

namespace Renrotec.DAL.Localization
{
    /// <summary>
    /// Translated receipt texts for a site in one account language, covering the cardholder
    /// agreement, four numbered marketing messages, footers, the email subject and the gratuity
    /// label. The four marketing messages are separate members, so adding a fifth changes the
    /// contract that both ends exchange. Keep the Serializable attribute as well as DataContract,
    /// because both serialization paths can be used.
    /// </summary>
    [Serializable]
    [DataContract]
    public class ReceiptSiteSettingLocalization
    {
        /// <summary>
        ///     Needed for de-serializer 
        /// </summary>
        public ReceiptSiteSettingLocalization()
        {
        }

        /// <summary>
        ///     Server table key field
        /// </summary>
        [DataMember]
        public Guid ReceiptSiteSettingLocalizationId { get; set; }

        /// <summary>
        ///     Foreign Key field to AccountLanguageId
        /// </summary>
        [DataMember]
        public Guid AccountLanguageId { get; set; }

        /// <summary>
        ///     Card Holder Pay Agreement
        /// </summary>
        [DataMember]
        public String CardHolderPayAgreement { get; set; }

        /// <summary>
        ///     Marketing Message 1
        /// </summary>
        [DataMember]
        public String MarketingMessage1 { get; set; }

        /// <summary>
        ///     Marketing Message 2
        /// </summary>
        [DataMember]
        public String MarketingMessage2 { get; set; }

        /// <summary>
        ///     Marketing Message 3
        /// </summary>
        [DataMember]
        public String MarketingMessage3 { get; set; }

        /// <summary>
        ///     Marketing Message 4
        /// </summary>
        [DataMember]
        public String MarketingMessage4 { get; set; }

        /// <summary>
        ///     Gift Card Receipt Footer
        /// </summary>
        [DataMember]
        public String GiftCardReceiptFooter { get; set; }

        /// <summary>
        ///     Receipt Footer
        /// </summary>
        [DataMember]
        public String ReceiptFooter { get; set; }

        /// <summary>
        ///     Email Receipt Subject
        /// </summary>
        [DataMember]
        public String EmailReceiptSubject { get; set; }

        /// <summary>
        ///     Suggested gratuity display name
        /// </summary>
        [DataMember]
        public String SuggestedGratuityDisplayName { get; set; }
    }
}
