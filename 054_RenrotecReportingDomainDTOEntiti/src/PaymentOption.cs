/*
 * Describes a payment option with a name, description, integer external code and active flag. It
 * is tied to its PaymentOptionType both by id and by navigation property, and AccountId may be
 * null.
 */
using System;

namespace Renrotec.Reporting.Domain.DTO.Entities
{
    public partial class PaymentOption
    {
        public System.Guid PaymentOptionId { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public System.Guid PaymentOptionTypeId { get; set; }
        public int ExternalCode { get; set; }
        /// <summary>
        /// A new instance starts with IsActive false until it is set.
        /// </summary>
        public bool IsActive { get; set; }
        public Nullable<System.Guid> AccountId { get; set; }
    
        public virtual PaymentOptionType PaymentOptionType { get; set; }
    }

}
