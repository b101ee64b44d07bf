/*
 * Holds one gratuity setting: a name of up to 2000 characters, a numeric Amount, an optional
 * external code and an optional party-size threshold. Flags mark it as active, a percentage,
 * user-definable, applied automatically or based on net sales, and it carries the taxes attached
 * to it.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
namespace Renrotec.DAL
{
    public class Gratuity
    {
        public Gratuity()
        {
            this.Taxes = new HashSet<Tax>();
        }
        public System.Guid GratuityId { get; set; }
        [StringLength(2000)]
        public string Name { get; set; }
        [Column(TypeName = "numeric")]
        public decimal Amount { get; set; }
        public Nullable<int> ExternalCode { get; set; }
        public bool IsActive { get; set; }
        public bool IsPercentage { get; set; }
        public bool AllowUserDefinableAmount { get; set; }
        public bool ApplyAutomatically { get; set; }
        public Nullable<int> NumberInPartyThreshold { get; set; }
        public bool IsBasedOnNetSales { get; set; }
        public virtual ICollection<Tax> Taxes { get; set; }
    }
}
