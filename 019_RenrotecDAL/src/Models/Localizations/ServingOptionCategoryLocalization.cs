/*
 * Entity holding a serving option category's name and description in one account language.
 * ServingoptionCategoryId and AccountLanguageId link the row, and both texts are required ntext.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Renrotec.DAL.Models.Localizations
{
    public class ServingOptionCategoryLocalization
    {
        public ServingOptionCategoryLocalization()
        {
        }

        public System.Guid ServingOptionCategoryLocalizationId { get; set; }
        public System.Guid AccountLanguageId { get; set; }
        public System.Guid ServingoptionCategoryId { get; set; }

        [Column(TypeName = "ntext")]
        [Required]
        public string Name { get; set; }

        [Column(TypeName = "ntext")]
        [Required]
        public string Description { get; set; }
    }
}
