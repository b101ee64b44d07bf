/*
 * Entity for a paid-out reason row with a required name of up to 4000 characters, an integer
 * external code, a string external code and a system flag.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace Renrotec.DAL
{
    public partial class PaidOutReason
    {
        public System.Guid PaidOutReasonId { get; set; }
        [Required]
        [StringLength(4000)]
        public string Name { get; set; }
        public int ExternalCode { get; set; }
        public string ExternalCode2 { get; set; }
        public bool IsSystemGenerated { get; set; }
    }
}
