/*
 * Entity pairing a receipt label, identified by the required AppId text, with its localized text
 * for one account language. The Localization text itself may be null.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Renrotec.DAL.Models.Localizations
{
    public class ReceiptLabelLocalization
    {
        public ReceiptLabelLocalization()
        {
        }

        public System.Guid ReceiptLabelLocalizationId { get; set; }
        public System.Guid AccountLanguageId { get; set; }

        [Column(TypeName = "ntext")]
        [Required]
        public string AppId { get; set; }

        [Column(TypeName = "ntext")]
        public string Localization { get; set; }
    }
}
