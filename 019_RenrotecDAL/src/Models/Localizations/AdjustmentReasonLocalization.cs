/*
 * Entity holding one adjustment reason's name and description in one account language. It is tied
 * to the reason and the language by AdjustmentReasonId and AccountLanguageId, and both texts are
 * required ntext columns.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Renrotec.DAL.Models.Localizations
{
    public class AdjustmentReasonLocalization
    {
        public AdjustmentReasonLocalization()
        {
        }

        public System.Guid AdjustmentReasonLocalizationId { get; set; }
        public System.Guid AccountLanguageId { get; set; }
        public System.Guid AdjustmentReasonId { get; set; }

        [Column(TypeName = "ntext")]
        [Required]
        public string Name { get; set; }

        [Column(TypeName = "ntext")]
        [Required]
        public string Description { get; set; }
    }
}
