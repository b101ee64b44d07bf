/*
 * Data contract for a course; SortOrder is a plain int, so any 32-bit value, negatives included,
 * deserializes, and nothing in this class enforces uniqueness.
 */
using System;
using System.Runtime.Serialization;

namespace MELVAVEL.DTOAdapter.CALSAVOModels
{
    /// <summary>
    ///   File name: CALSAVO-Courses.xml
    /// </summary>
    [Serializable]
    [DataContract]
    public class Courses
    {
        [DataMember]
        public Guid CourseId { get; set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public string Description { get; set; }

        [DataMember]
        public int SortOrder { get; set; }
    }
}
