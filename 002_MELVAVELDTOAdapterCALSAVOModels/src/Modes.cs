/*
 * Mode record as a data contract with a textual EnumName and a numeric ExternalCode; ExternalCode
 * is a non-nullable int, so an absent element reads back as 0.
 */
using System;
using System.Runtime.Serialization;

namespace MELVAVEL.DTOAdapter.CALSAVOModels
{
    /// <summary>
    ///   File name: CALSAVO-Modes.xml
    /// </summary>
    [Serializable]
    [DataContract]
    public class Modes
    {
        [DataMember]
        public Guid ModeId { get; set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public string Description { get; set; }

        [DataMember]
        public string EnumName { get; set; }

        [DataMember]
        public int ExternalCode { get; set; }
    }
}
