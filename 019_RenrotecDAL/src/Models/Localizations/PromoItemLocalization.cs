/*
 * Entity with a promo item's translated texts for one account language, linked by PromoItemId and
 * AccountLanguageId. Name and description are required ntext columns.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Renrotec.DAL.Models.Localizations
{
    public class PromoItemLocalization
    {
        public PromoItemLocalization()
        {
        }

        public System.Guid PromoItemLocalizationId { get; set; }
        public System.Guid AccountLanguageId { get; set; }
        public Guid PromoItemId { get; set; }

        [Column(TypeName = "ntext")]
        [Required]
        public string Name { get; set; }

        [Column(TypeName = "ntext")]
        [Required]
        public string Description { get; set; }

        /// <summary>
        /// The promo text and the external URL carry no Required attribute, so either may be left
        /// null.
        /// </summary>
        [Column(TypeName = "ntext")]
        public string GeneralPromoText { get; set; }

        [Column(TypeName = "ntext")]
        public string ExternalUrl { get; set; }
    }
}
