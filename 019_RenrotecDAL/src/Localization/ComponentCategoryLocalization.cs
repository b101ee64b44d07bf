using System;
using System.Runtime.Serialization;

namespace Renrotec.DAL.Localization
{
    /// <summary>
    /// Translated text of one component category for one account language, as sent to clients.
    /// </summary>
    [Serializable]
    [DataContract]
    public class ComponentCategoryLocalization
    {
        public ComponentCategoryLocalization()
        {
        }

        [DataMember]
        public Guid ComponentCategoryLocalizationId { get; set; }

        [DataMember]
        public Guid AccountLanguageId { get; set; }

        [DataMember]
        public Guid ComponentCategoryId { get; set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public string Description { get; set; }
    }
}
