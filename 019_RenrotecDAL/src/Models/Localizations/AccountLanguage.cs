/*
 * Entity for a language available to an account, holding its display name and culture name as
 * required ntext columns. Localization rows refer to it through AccountLanguageId.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Renrotec.DAL.Models.Localizations
{
    public class AccountLanguage
    {
        public AccountLanguage()
        {
        }

        public System.Guid AccountLanguageId { get; set; }

        [Column(TypeName = "ntext")]
        [Required]
        public string Language { get; set; }

        [Column(TypeName = "ntext")]
        [Required]
        public string LanguageCultureName { get; set; }
    }
}
