/*
 * Serializable data contract holding its own id, the ids of a gratuity and an AccountLanguage, and
 * a name. All four are marked as data members.
 */
using System;
using System.Runtime.Serialization;

namespace Renrotec.DAL.Localization
{
    [Serializable]
    [DataContract]
    public class GratuityLocalization
    {
        public GratuityLocalization()
        {
        }

        [DataMember]
        public Guid GratuityLocalizationId { get; set; }

        [DataMember]
        public Guid AccountLanguageId { get; set; }

        [DataMember]
        public Guid GratuityId { get; set; }

        [DataMember]
        public string Name { get; set; }
    }
}
