/*
 * Join row between a combo and a qualifier, carrying the slot's priority, name, and the item
 * quantity or dollar amount an order must reach.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Renrotec.DAL
{
    /// <summary>
    /// Qualifier that makes up one slot of a combo.
    /// </summary>
    public class ComboQualifier
    {
        /// <summary>
        /// The key is composite, QualifierId first and then ComboId, so one qualifier can appear at
        /// most once in a given combo.
        /// </summary>
        [Key, Column(Order = 0)]
        public System.Guid QualifierId { get; set; }
        [Key, Column(Order = 1)]
        public System.Guid ComboId { get; set; }
        public Nullable<int> Priority { get; set; }
        [Column(TypeName = "ntext")]
        public string Name { get; set; }
        public int OrderItemQuantityRequired { get; set; }
        [Column(TypeName = "numeric")]
        public Nullable<decimal> OrderItemDollarAmountRequired { get; set; }
        public Nullable<bool> IsForQualificationOnly { get; set; }
        public virtual Combo Combo { get; set; }
        public virtual Qualifier Qualifier { get; set; }
    }
}
