/*
 * Entity giving a component's name and description for one account language, linked through
 * ComponentId and AccountLanguageId. Required makes both texts mandatory when the entity is
 * validated.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Renrotec.DAL.Models.Localizations
{
    public class ComponentLocalization
    {
        public ComponentLocalization()
        {
        }

        public System.Guid ComponentLocalizationId { get; set; }
        public System.Guid AccountLanguageId { get; set; }
        public System.Guid ComponentId { get; set; }

        [Column(TypeName = "ntext")]
        [Required]
        public string Name { get; set; }

        [Column(TypeName = "ntext")]
        [Required]
        public string Description { get; set; }
    }
}
