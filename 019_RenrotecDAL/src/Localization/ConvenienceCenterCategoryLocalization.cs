using System;
using System.Runtime.Serialization;

namespace Renrotec.DAL.Localization
{
    /// <summary>
    /// Translated text of one convenience center category for one account language, as sent to clients.
    /// </summary>
    [Serializable]
    [DataContract]
    public class ConvenienceCenterCategoryLocalization
    {
        public ConvenienceCenterCategoryLocalization()
        {
        }

        [DataMember]
        public Guid ConvenienceCenterCategoryLocalizationId { get; set; }

        [DataMember]
        public Guid AccountLanguageId { get; set; }

        [DataMember]
        public Guid ConvenienceCenterCategoryId { get; set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public string Description { get; set; }
    }
}
