using System;
using System.Runtime.Serialization;

namespace Renrotec.DAL.Localization
{
    /// <summary>
    /// Translated text of one serving option category for one account language, as sent to clients.
    /// </summary>
    [Serializable]
    [DataContract]
    public class ServingOptionCategoryLocalization
    {
        public ServingOptionCategoryLocalization()
        {
        }

        [DataMember]
        public Guid ServingOptionCategoryLocalizationId { get; set; }

        [DataMember]
        public Guid AccountLanguageId { get; set; }

        [DataMember]
        public Guid ServingoptionCategoryId { get; set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public string Description { get; set; }
    }
}
