/*
 * Entity for a named upcharge tied to one menu item and one qualifier, with child
 * ComboQualifierUpchargeItem rows that each point at a menu item. The id properties hold the keys,
 * and the virtual navigation properties expose the related entities.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Renrotec.DAL.Models.Upcharges
{
    public class ComboQualifierUpcharge
    {
        public ComboQualifierUpcharge()
        {
            // Starting with an empty set lets a new upcharge take items without a null check.
            this.ComboQualifierUpchargeItems = new HashSet<ComboQualifierUpchargeItem>();
        }

        public System.Guid ComboQualifierUpchargeId { get; set; }

        [Column(TypeName = "ntext")]
        [Required]
        public string Name { get; set; }

        public Guid MenuItemId { get; set; }

        /// <summary>
        /// The qualifier that must be present in order for the upcharge to occur.
        /// </summary>
        public Guid QualifierId { get; set; }

        public virtual MenuItem MenuItem { get; set; }

        public virtual Qualifier Qualifier { get; set; }

        public virtual ICollection<ComboQualifierUpchargeItem> ComboQualifierUpchargeItems { get; set; }
    }
}
