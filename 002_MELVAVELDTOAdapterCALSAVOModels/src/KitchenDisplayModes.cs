/*
 * Kitchen display mode record with the same five members as the destination display mode record:
 * Guid id, name, description, EnumName and an int ExternalCode, all serialized.
 */
using System;
using System.Runtime.Serialization;

namespace MELVAVEL.DTOAdapter.CALSAVOModels
{
    /// <summary>
    ///   File name: CALSAVO-KitchenDisplayModes.xml
    /// </summary>
    [Serializable]
    [DataContract]
    public class KitchenDisplayModes
    {
        [DataMember]
        public Guid KitchenDisplayModeId { get; set; }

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
