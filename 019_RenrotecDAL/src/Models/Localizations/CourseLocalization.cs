/*
 * Entity holding a course's name and description in one account language, joined to the course by
 * CourseId and to the language by AccountLanguageId. Both texts are required ntext.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Renrotec.DAL.Models.Localizations
{
    public class CourseLocalization
    {
        public CourseLocalization()
        {
        }

        public System.Guid CourseLocalizationId { get; set; }
        public System.Guid AccountLanguageId { get; set; }
        public System.Guid CourseId { get; set; }

        [Column(TypeName = "ntext")]
        [Required]
        public string Name { get; set; }

        [Column(TypeName = "ntext")]
        [Required]
        public string Description { get; set; }
    }
}
