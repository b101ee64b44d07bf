/*
 * Prep category record carrying an int ExternalCode and a CourseId Guid, the same property name
 * the Courses record uses for its key; all five members are data members.
 */
using System;
using System.Runtime.Serialization;

namespace MELVAVEL.DTOAdapter.CALSAVOModels
{
    /// <summary>
    ///   File name: CALSAVO-PrepCategories.xml
    /// </summary>
    [Serializable]
    [DataContract]
    public class PrepCategories
    {
        [DataMember]
        public Guid PrepCategoryId { get; set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public string Description { get; set; }

        [DataMember]
        public int ExternalCode { get; set; }

        [DataMember]
        public Guid CourseId { get; set; }
    }
}
