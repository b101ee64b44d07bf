/*
 * Data contract pairing an area id with a language id and a translated Name and Description; a
 * member missing from the input is left at its type's default after deserialization.
 */
using System;
using System.Runtime.Serialization;

namespace MELVAVEL.DTOAdapter.CALSAVOModels
{
    /// <summary>
    ///   File name: CALSAVO-AreaLocalizations.xml
    /// </summary>
    [Serializable]
    [DataContract]
    public class AreaLocalizations
    {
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
