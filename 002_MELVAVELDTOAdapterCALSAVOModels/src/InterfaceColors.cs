/*
 * Interface colour record: an int EnumValue and a Color string sit alongside the Guid id and the
 * texts; Color is serialized as given, with no parsing or checking in this class.
 */
using System;
using System.Runtime.Serialization;

namespace MELVAVEL.DTOAdapter.CALSAVOModels
{
    /// <summary>
    ///   File name: CALSAVO-InterfaceColors.xml
    /// </summary>
    [Serializable]
    [DataContract]
    public class InterfaceColors
    {
        [DataMember]
        public Guid InterfaceColorId { get; set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public string Description { get; set; }

        [DataMember]
        public int EnumValue { get; set; }

        [DataMember]
        public string Color { get; set; }
    }
}
