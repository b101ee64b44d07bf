/*
 * Menu item category translation as a data contract; its own localization id is kept separate from
 * the language id and the category id, so one category can have many translation records.
 */
using System;
using System.Runtime.Serialization;

namespace MELVAVEL.DTOAdapter.CALSAVOModels
{
    /// <summary>
    ///   File name: CALSAVO-MenuItemCategoryLocalizations.xml
    /// </summary>
    [Serializable]
    [DataContract]
    public class MenuItemCategoryLocalizations
    {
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
