/*
 * Kitchen destination display mode as a data contract, carrying both an EnumName string and an int
 * ExternalCode; the two are separate members, so nothing here keeps them consistent with each
 * other.
 */
using System;
using System.Runtime.Serialization;

namespace MELVAVEL.DTOAdapter.CALSAVOModels
{
    /// <summary>
    ///   File name: CALSAVO-KitchenDestinationDisplayModes.xml
    /// </summary>
    [Serializable]
    [DataContract]
    public class KitchenDestinationDisplayModes
    {
        [DataMember]
        public Guid KitchenDestinationDisplayModeId { get; set; }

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
