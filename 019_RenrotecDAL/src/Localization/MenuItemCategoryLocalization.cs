using System;
using System.Runtime.Serialization;

namespace Renrotec.DAL.Localization
{
    /// <summary>
    /// Translated text of one menu item category for one account language, as sent to clients.
    /// </summary>
    [Serializable]
    [DataContract]
    public class MenuItemCategoryLocalization
    {
        public MenuItemCategoryLocalization()
        {
        }

        [DataMember]
        public Guid MenuItemCategoryLocalizationId { get; set; }

        [DataMember]
        public Guid AccountLanguageId { get; set; }

        [DataMember]
        public Guid MenuItemCategoryId { get; set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public string Description { get; set; }
    }
}
