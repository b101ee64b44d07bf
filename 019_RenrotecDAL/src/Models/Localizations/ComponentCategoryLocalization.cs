/*
 * Entity holding a component category's name and description in one account language, linked by
 * ComponentCategoryId and AccountLanguageId. Both texts are required and stored as ntext, the
 * unbounded SQL Server Unicode text type.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Renrotec.DAL.Models.Localizations
{
    public class ComponentCategoryLocalization
    {
        public ComponentCategoryLocalization()
        {
        }

        public System.Guid ComponentCategoryLocalizationId { get; set; }
        public System.Guid AccountLanguageId { get; set; }
        public System.Guid ComponentCategoryId { get; set; }

        [Column(TypeName = "ntext")]
        [Required]
        public string Name { get; set; }

        [Column(TypeName = "ntext")]
        [Required]
        public string Description { get; set; }
    }
}
