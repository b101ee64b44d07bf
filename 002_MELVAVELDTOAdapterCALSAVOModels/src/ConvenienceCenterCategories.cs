/*
 * Data contract for a convenience-center category with an int DisplayOrder and a bool IsActive;
 * both are value types, so an absent element yields 0 and false rather than null.
 */
using System;
using System.Runtime.Serialization;

namespace MELVAVEL.DTOAdapter.CALSAVOModels
{
    /// <summary>
    ///   File name: CALSAVO-ConvenienceCenterCategories.xml
    /// </summary>
    [Serializable]
    [DataContract]
    public class ConvenienceCenterCategories
    {
        [DataMember]
        public Guid ConvenienceCenterCategoryId { get; set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public string Description { get; set; }

        [DataMember]
        public int DisplayOrder { get; set; }

        [DataMember]
        public bool IsActive { get; set; }
    }
}
