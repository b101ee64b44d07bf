using System;
using System.Runtime.Serialization;

namespace Renrotec.DAL.Localization
{
    /// <summary>
    /// Translated text of one course for one account language, as sent to clients.
    /// </summary>
    [Serializable]
    [DataContract]
    public class CourseLocalization
    {
        public CourseLocalization()
        {
        }

        [DataMember]
        public Guid CourseLocalizationId { get; set; }

        [DataMember]
        public Guid AccountLanguageId { get; set; }

        [DataMember]
        public Guid CourseId { get; set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public string Description { get; set; }
    }
}
