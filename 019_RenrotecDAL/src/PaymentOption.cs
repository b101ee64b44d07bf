/*
 * Entity for a payment option row that belongs to one PaymentOptionType through the required
 * PaymentOptionTypeId and is referenced by Program rows. Name and Description are stored as ntext,
 * and only Name is required.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Renrotec.DAL.DTO.Payments;

namespace Renrotec.DAL
{

    public partial class PaymentOption
    {
        public PaymentOption()
        {
            // Programs starts empty so a new option has a usable collection.
            this.Programs = new HashSet<Program>();
        }

        public System.Guid PaymentOptionId { get; set; }

        [Column(TypeName = "ntext")]
        [Required]
        public string Name { get; set; }

        [Column(TypeName = "ntext")]
        public string Description { get; set; }

        public System.Guid PaymentOptionTypeId { get; set; }

        public int ExternalCode { get; set; }

        public bool IsActive { get; set; }

        /// <summary>
        /// Holds a PaymentOptionInterface value taken from the payments DTO namespace.
        /// </summary>
        public PaymentOptionInterface Interface { get; set; }

        public bool RequireCaptureOfPmsCardNumber { get; set; }

        public string DefaultPmsCardNumber { get; set; }

        /// <summary>
        /// Navigation to the parent type matched by PaymentOptionTypeId.
        /// </summary>
        public virtual PaymentOptionType PaymentOptionType { get; set; }

        public virtual ICollection<Program> Programs { get; set; }
    }
}
