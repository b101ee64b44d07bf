using System;
using System.Runtime.Serialization;

namespace Renrotec.DAL.Localization
{
    /// <summary>
    /// Translated text of one menu for one account language, as sent to clients.
    /// </summary>
    [Serializable]
    [DataContract]
    public class MenuLocalization
    {
        public MenuLocalization()
        {
        }

        [DataMember]
        public Guid MenuLocalizationId { get; set; }

        [DataMember]
        public Guid AccountLanguageId { get; set; }

        [DataMember]
        public Guid MenuId { get; set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public string Description { get; set; }
    }
}
