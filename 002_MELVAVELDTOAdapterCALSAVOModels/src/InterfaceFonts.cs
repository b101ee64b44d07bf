/*
 * Interface font record with the same shape as the colour record, a Font string in place of Color;
 * every member is a [DataMember] and is carried as raw text or numbers.
 */
using System;
using System.Runtime.Serialization;

namespace MELVAVEL.DTOAdapter.CALSAVOModels
{
    /// <summary>
    ///   File name: CALSAVO-InterfaceFonts.xml
    /// </summary>
    [Serializable]
    [DataContract]
    public class InterfaceFonts
    {
        [DataMember]
        public Guid InterfaceFontId { get; set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public string Description { get; set; }

        [DataMember]
        public int EnumValue { get; set; }

        [DataMember]
        public string Font { get; set; }
    }
}
