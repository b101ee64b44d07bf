/*
 * Entity with a convenience center category's name and description in one account language.
 * ConvenienceCenterCategoryId and AccountLanguageId tie it to the category and the language, and
 * both texts are required ntext columns.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Renrotec.DAL.Models.Localizations
{
    public class ConvenienceCenterCategoryLocalization
    {
        public ConvenienceCenterCategoryLocalization()
        {
        }

        public System.Guid ConvenienceCenterCategoryLocalizationId { get; set; }
        public System.Guid AccountLanguageId { get; set; }
        public System.Guid ConvenienceCenterCategoryId { get; set; }

        [Column(TypeName = "ntext")]
        [Required]
        public string Name { get; set; }

        [Column(TypeName = "ntext")]
        [Required]
        public string Description { get; set; }
    }
}
