/*
 * Entity with only a translated name, and no description, for one gratuity in one account
 * language. It is linked by GratuityId and AccountLanguageId.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Renrotec.DAL.Models.Localizations
{
    public class GratuityLocalization
    {
        public GratuityLocalization()
        {
        }

        public System.Guid GratuityLocalizationId { get; set; }
        public System.Guid AccountLanguageId { get; set; }
        public System.Guid GratuityId { get; set; }

        [Column(TypeName = "ntext")]
        [Required]
        public string Name { get; set; }
    }
}
