/*
 * Serializable translation record for a component category: three Guid ids and two strings.
 * Because the class carries [Serializable] as well as [DataContract], formatters that honour
 * either attribute can handle it.
 */
using System;
using System.Runtime.Serialization;

namespace MELVAVEL.DTOAdapter.CALSAVOModels
{
    /// <summary>
    ///   File name: CALSAVO-ComponentCategoryLocalizations.xml
    /// </summary>
    [Serializable]
    [DataContract]
    public class ComponentCategoryLocalizations
    {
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
