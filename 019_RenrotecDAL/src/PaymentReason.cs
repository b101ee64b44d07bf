/*
 * Entity for a payment reason row with a Guid key and a required ntext description.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Renrotec.DAL
{
    public partial class PaymentReason
    {
        public System.Guid PaymentReasonId { get; set; }
        [Column(TypeName = "ntext")]
        [Required]
        public string Description { get; set; }
    }
}
