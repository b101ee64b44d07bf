/*
 * Entity holding a payment option's name and description in one account language, linked through
 * PaymentOptionId and AccountLanguageId. Both texts are required and stored as ntext.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Renrotec.DAL.Models.Localizations
{
    public class PaymentOptionLocalization
    {
        public PaymentOptionLocalization()
        {
        }

        public System.Guid PaymentOptionLocalizationId { get; set; }
        public System.Guid AccountLanguageId { get; set; }
        public System.Guid PaymentOptionId { get; set; }

        [Column(TypeName = "ntext")]
        [Required]
        public string Name { get; set; }

        [Column(TypeName = "ntext")]
        [Required]
        public string Description { get; set; }
    }
}
