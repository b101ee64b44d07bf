using System;
using System.Runtime.Serialization;

namespace Renrotec.DAL.Localization
{
    /// <summary>
    /// Translated text of one menu item for one account language, as sent to clients.
    /// </summary>
    [Serializable]
    [DataContract]
    public class MenuItemLocalization
    {
        public MenuItemLocalization()
        {
        }

        [DataMember]
        public Guid MenuItemLocalizationId { get; set; }

        [DataMember]
        public Guid AccountLanguageId { get; set; }

        [DataMember]
        public Guid MenuItemId { get; set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public string Description { get; set; }
    }
}
