/*
 * Entity with only a translated name for one tax in one account language. It is linked by TaxId
 * and AccountLanguageId.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Renrotec.DAL.Models.Localizations
{
    public class TaxLocalization
    {
        public TaxLocalization()
        {
        }

        public System.Guid TaxLocalizationId { get; set; }
        public System.Guid AccountLanguageId { get; set; }
        public System.Guid TaxId { get; set; }

        [Column(TypeName = "ntext")]
        [Required]
        public string Name { get; set; }
    }
}
