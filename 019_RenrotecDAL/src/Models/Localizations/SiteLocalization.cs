/*
 * Entity holding a site's name and postal address in one account language, linked only by
 * AccountLanguageId.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Renrotec.DAL.Models.Localizations
{
    public class SiteLocalization
    {
        public SiteLocalization()
        {
        }

        public System.Guid SiteLocalizationId { get; set; }
        public System.Guid AccountLanguageId { get; set; }

        [Column(TypeName = "ntext")]
        [Required]
        public string Name { get; set; }

        [Column(TypeName = "ntext")]
        [Required]
        public string Address1 { get; set; }

        /// <summary>
        /// Address2 and CountryCode are optional. Name, Address1, City, State and Zip are required,
        /// and every field is stored as ntext.
        /// </summary>
        [Column(TypeName = "ntext")]
        public string Address2 { get; set; }

        [Column(TypeName = "ntext")]
        [Required]
        public string City { get; set; }

        [Column(TypeName = "ntext")]
        [Required]
        public string State { get; set; }

        [Column(TypeName = "ntext")]
        [Required]
        public string Zip { get; set; }

        [Column(TypeName = "ntext")]
        public string CountryCode { get; set; }
    }
}
