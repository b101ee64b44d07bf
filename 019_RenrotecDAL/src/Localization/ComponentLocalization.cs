using System;
using System.Runtime.Serialization;

namespace Renrotec.DAL.Localization
{
    /// <summary>
    /// Translated text of one component for one account language, as sent to clients.
    /// </summary>
    [Serializable]
    [DataContract]
    public class ComponentLocalization
    {
        public ComponentLocalization()
        {
        }

        [DataMember]
        public Guid ComponentLocalizationId { get; set; }

        [DataMember]
        public Guid AccountLanguageId { get; set; }

        [DataMember]
        public Guid ComponentId { get; set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public string Description { get; set; }
    }
}
