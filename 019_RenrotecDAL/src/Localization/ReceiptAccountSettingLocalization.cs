using System;
using System.Runtime.Serialization;

namespace Renrotec.DAL.Localization
{
    /// <summary>
    /// Translated receipt marketing message for one account language. It has no foreign key to a
    /// particular setting row, so the language key alone identifies which translation is meant. New
    /// properties need DataMember to be serialized.
    /// </summary>
    [Serializable]
    [DataContract]
    public class ReceiptAccountSettingLocalization
    {
        /// <summary>
        ///     Needed for de-serializer 
        /// </summary>
        public ReceiptAccountSettingLocalization()
        {
        }

        /// <summary>
        ///     Server table key field
        /// </summary>
        [DataMember]
        public Guid ReceiptAccountSettingLocalizationId { get; set; }

        /// <summary>
        ///     Foreign Key field to AccountLanguageId
        /// </summary>
        [DataMember]
        public Guid AccountLanguageId { get; set; }

        /// <summary>
        ///     Marketing Message
        /// </summary>
        [DataMember]
        public String MarketingMessage { get; set; }
    }
}
