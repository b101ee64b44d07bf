/*
 * Course translation record exposed as a data contract: a localization id, a language id, a course
 * id, and a translated Name and Description, each written under its property name.
 */
using System;
using System.Runtime.Serialization;

namespace MELVAVEL.DTOAdapter.CALSAVOModels
{
    /// <summary>
    ///   File name: CALSAVO-CourseLocalizations.xml
    /// </summary>
    [Serializable]
    [DataContract]
    public class CourseLocalizations
    {
        [DataMember]
        public Guid CourseLocalizationId { get; set; }

        [DataMember]
        public Guid AccountLanguageId { get; set; }

        [DataMember]
        public Guid CourseId { get; set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public string Description { get; set; }
    }
}
