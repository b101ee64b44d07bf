/*
 * Menu translation record serialized as a data contract: three Guid identifiers and two translated
 * strings, where a string member absent from the input stays null after reading.
 */
using System;
using System.Runtime.Serialization;

namespace MELVAVEL.DTOAdapter.CALSAVOModels
{
    /// <summary>
    ///   File name: CALSAVO-MenuLocalizations.xml
    /// </summary>
    [Serializable]
    [DataContract]
    public class MenuLocalizations
    {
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
