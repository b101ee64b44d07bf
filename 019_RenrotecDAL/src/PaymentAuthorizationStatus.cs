/*
 * Entity for a payment authorization status row whose Guid key is marked explicitly with Key, and
 * whose required Name and EnumName are capped at 50 characters.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace Renrotec.DAL
{
    public partial class PaymentAuthorizationStatus
    {
        [Key]
        public System.Guid PaymentAuthorizationStatusId { get; set; }
        [Required]
        [StringLength(50)]
        public string Name { get; set; }
        [StringLength(200)]
        public string Description { get; set; }
        [Required]
        [StringLength(50)]
        public string EnumName { get; set; }
        public int EnumValue { get; set; }
        /// <summary>
        /// A nullable int, so a status row may have no external code at all.
        /// </summary>
        public Nullable<int> ExternalCode { get; set; }
    }
}
