/*
 * Entity giving a serving option's name and description for one account language, linked by
 * ServingoptionId and AccountLanguageId. Both texts are required ntext columns.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Renrotec.DAL.Models.Localizations
{
    public class ServingOptionLocalization
    {
        public ServingOptionLocalization()
        {
        }

        public System.Guid ServingOptionLocalizationId { get; set; }
        public System.Guid AccountLanguageId { get; set; }
        public System.Guid ServingoptionId { get; set; }

        [Column(TypeName = "ntext")]
        [Required]
        public string Name { get; set; }

        [Column(TypeName = "ntext")]
        [Required]
        public string Description { get; set; }
    }
}
