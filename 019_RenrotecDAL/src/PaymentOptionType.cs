/*
 * Entity for a payment option type row, the parent of PaymentOption rows through their
 * PaymentOptionTypeId. Name and Description are stored as ntext, while EnumName is a required
 * string of up to 50 characters.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Renrotec.DAL
{

    public partial class PaymentOptionType
    {
        public PaymentOptionType()
        {
            // An empty set keeps PaymentOptions non-null when options are added to a new type.
            this.PaymentOptions = new HashSet<PaymentOption>();
        }

        public System.Guid PaymentOptionTypeId { get; set; }

        [Column(TypeName = "ntext")]
        [Required]
        public string Name { get; set; }

        [Column(TypeName = "ntext")]
        public string Description { get; set; }

        [Required]
        [StringLength(50)]
        public string EnumName { get; set; }

        public int EnumValue { get; set; }

        public int ExternalCode { get; set; }
    
        public virtual ICollection<PaymentOption> PaymentOptions { get; set; }
    }
}
