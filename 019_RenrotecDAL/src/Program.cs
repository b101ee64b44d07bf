/*
 * Entity for a program row that may point to a PaymentOption through a nullable key and owns
 * ProgramEntity and ProgramQualifier join rows. Its three enum-named fields are stored as strings
 * of at most 25 characters; ProgramTypeEnum may be null, while Type2Enum and ValueTypeEnum are
 * required.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace Renrotec.DAL
{
    public partial class Program
    {
        public Program()
        {
            // Both join collections start empty so entities and qualifiers can be attached to a
            // new program.
            this.ProgramEntities = new HashSet<ProgramEntity>();
            this.ProgramQualifiers = new HashSet<ProgramQualifier>();
        }

        public System.Guid ProgramId { get; set; }

        [Required]
        [StringLength(1000)]
        public string Name { get; set; }
        [StringLength(4000)]
        public string Description { get; set; }
        public int ExternalCode { get; set; }
        /// <summary>
        /// Three supported flags, each a non-nullable bool.
        /// </summary>
        public bool ActivationSupported { get; set; }
        public bool ReloadSupported { get; set; }
        public bool CashoutSupported { get; set; }
        public System.Nullable<System.Guid> PaymentOptionId { get; set; }
        public bool IsActive { get; set; }

        [StringLength(25)]
        public string ProgramTypeEnum { get; set; }

        /// <summary>
        /// A nullable Guid with no navigation property in this class.
        /// </summary>
        public System.Nullable<System.Guid> AdjustmentReasonId { get; set; }

        [Required]
        [StringLength(25)]
        public string Type2Enum { get; set; }

        [Required]
        [StringLength(25)]
        public string ValueTypeEnum { get; set; }
    
        public virtual PaymentOption PaymentOption { get; set; }
        public virtual ICollection<ProgramEntity> ProgramEntities { get; set; }
        public virtual ICollection<ProgramQualifier> ProgramQualifiers { get; set; }
    }
}
