using System;
using System.Runtime.Serialization;

namespace Renrotec.DAL.Localization
{
    /// <summary>
    /// Translated text of one area for one account language, as sent to clients.
    /// </summary>
    [Serializable]
    [DataContract]
    public class AreaLocalization
    {
        public AreaLocalization()
        {
        }

        [DataMember]
        public Guid AreaLocalizationId { get; set; }

        [DataMember]
        public Guid AccountLanguageId { get; set; }

        [DataMember]
        public Guid AreaId { get; set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public string Description { get; set; }
    }
}
