/*
 * Labor category data contract; ExternalCode is int?, so a nil or absent element deserializes to
 * null instead of 0, letting a missing code be told apart from a zero one.
 */
using System;
using System.Runtime.Serialization;

namespace MELVAVEL.DTOAdapter.CALSAVOModels
{
    /// <summary>
    ///   File name: CALSAVO-LaborCategories.xml
    /// </summary>
    [Serializable]
    [DataContract]
    public class LaborCategories
    {
        [DataMember]
        public Guid LaborCategoryId { get; set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public string Description { get; set; }

        [DataMember]
        public int? ExternalCode { get; set; }
    }
}
