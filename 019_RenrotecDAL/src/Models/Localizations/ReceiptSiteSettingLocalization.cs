/*
 * Entity holding a site's localized receipt texts for one account language. These are the
 * cardholder agreement, four marketing messages, the receipt and gift card footers, and the email
 * subject, all ntext.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Renrotec.DAL.Models.Localizations
{
    public class ReceiptSiteSettingLocalization
    {
        public ReceiptSiteSettingLocalization()
        {
        }

        public System.Guid ReceiptSiteSettingLocalizationId { get; set; }
        public System.Guid AccountLanguageId { get; set; }

        [Column(TypeName = "ntext")]
        public string CardHolderPayAgreement { get; set; }

        [Column(TypeName = "ntext")]
        public string MarketingMessage1 { get; set; }

        [Column(TypeName = "ntext")]
        public string MarketingMessage2 { get; set; }

        [Column(TypeName = "ntext")]
        public string MarketingMessage3 { get; set; }

        [Column(TypeName = "ntext")]
        public string MarketingMessage4 { get; set; }

        [Column(TypeName = "ntext")]
        public string GiftCardReceiptFooter { get; set; }

        [Column(TypeName = "ntext")]
        public string ReceiptFooter { get; set; }

        [Column(TypeName = "ntext")]
        public string EmailReceiptSubject { get; set; }

        /// <summary>
        /// This is the only required text in this entity; all the other receipt texts may be left
        /// null.
        /// </summary>
        [Column(TypeName = "ntext")]
        [Required]
        public string SuggestedGratuityDisplayName { get; set; }
    }
}
