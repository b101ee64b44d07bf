/*
 * Translation record for a component, serialized through its [DataMember] properties; Name and
 * Description come back null when absent from the input, so readers should allow for that.
 */
using System;
using System.Runtime.Serialization;

namespace MELVAVEL.DTOAdapter.CALSAVOModels
{
    /// <summary>
    ///   File name: CALSAVO-ComponentLocalizations.xml
    /// </summary>
    [Serializable]
    [DataContract]
    public class ComponentLocalizations
    {
        [DataMember]
        public Guid ComponentLocalizationId { get; set; }

        [DataMember]
        public Guid AccountLanguageId { get; set; }

        [DataMember]
        public Guid ComponentId { get; set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public string Description { get; set; }
    }
}
