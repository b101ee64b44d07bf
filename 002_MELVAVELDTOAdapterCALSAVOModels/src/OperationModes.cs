/*
 * Operation mode record with the same members as Modes, its id named OperationModeId; EnumName and
 * ExternalCode are both serialized, and nothing here ties one to the other.
 */
using System;
using System.Runtime.Serialization;

namespace MELVAVEL.DTOAdapter.CALSAVOModels
{
    /// <summary>
    ///   File name: CALSAVO-OperationModes.xml
    /// </summary>
    [Serializable]
    [DataContract]
    public class OperationModes
    {
        [DataMember]
        public Guid OperationModeId { get; set; }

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
