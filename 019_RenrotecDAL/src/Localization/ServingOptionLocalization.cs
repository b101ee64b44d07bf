using System;
using System.Runtime.Serialization;

namespace Renrotec.DAL.Localization
{
    /// <summary>
    /// Translated text of one serving option for one account language, as sent to clients.
    /// </summary>
    [Serializable]
    [DataContract]
    public class ServingOptionLocalization
    {
        public ServingOptionLocalization()
        {
        }

        [DataMember]
        public Guid ServingOptionLocalizationId { get; set; }

        [DataMember]
        public Guid AccountLanguageId { get; set; }

        [DataMember]
        public Guid ServingoptionId { get; set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public string Description { get; set; }
    }
}
