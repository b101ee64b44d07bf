/*
 * Entity holding a receipt marketing message in one account language. Its only link is
 * AccountLanguageId, and the message is an optional ntext column.
 */
using System;
using System.ComponentModel.DataAnnotations.Schema;

namespace Renrotec.DAL.Models.Localizations
{
    public class ReceiptAccountSettingLocalization
    {
        public ReceiptAccountSettingLocalization()
        {
        }

        public System.Guid ReceiptAccountSettingLocalizationId { get; set; }
        public System.Guid AccountLanguageId { get; set; }

        [Column(TypeName = "ntext")]
        public string MarketingMessage { get; set; }
    }
}
