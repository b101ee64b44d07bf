/*
 * Entity for one adjustment type and the reasons that belong to it, with all its text columns
 * stored as ntext.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Renrotec.DAL
{
    /// <summary>
    /// Kind of adjustment; EnumName matches the DTO AdjustmentType enum member.
    /// </summary>
    public class AdjustmentType
    {
        public AdjustmentType()
        {
            // Starting with an empty set lets reasons be added to a new type before it is saved,
            // with no null check.
            this.AdjustmentReasons = new HashSet<AdjustmentReason>();
        }

        public System.Guid AdjustmentTypeID { get; set; }
        [Column(TypeName = "ntext")]
        public string Name { get; set; }
        [Column(TypeName = "ntext")]
        public string Description { get; set; }
        [Column(TypeName = "ntext")]
        public string EnumName { get; set; }
        public virtual ICollection<AdjustmentReason> AdjustmentReasons { get; set; }
    }
}
