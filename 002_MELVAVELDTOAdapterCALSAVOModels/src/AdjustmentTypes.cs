/*
 * Data contract for an adjustment type; all four properties are data members, so
 * DataContractSerializer writes them in alphabetical order unless an Order is set.
 */
using System;
using System.Runtime.Serialization;

namespace MELVAVEL.DTOAdapter.CALSAVOModels
{
    /// <summary>
    ///   File name: CALSAVO-AdjustmentTypes.xml
    /// </summary>
    [Serializable]
    [DataContract]
    public class AdjustmentTypes
    {
        [DataMember]
        public Guid AdjustmentTypeId { get; set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public string Description { get; set; }

        [DataMember]
        public string EnumName { get; set; }
    }
}
