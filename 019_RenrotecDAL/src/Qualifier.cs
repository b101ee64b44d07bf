/*
 * Entity for a qualifier row with a required name and an integer OrderItemQuantityRequired, linked
 * through four join collections to programs, areas, included menu items and excluded menu items.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace Renrotec.DAL
{

    public partial class Qualifier
    {
        public Qualifier()
        {
            // All four collections start as empty sets, so a new qualifier can be filled in before
            // saving.
            this.ProgramQualifiers = new HashSet<ProgramQualifier>();
            this.QualifierAreas = new HashSet<QualifierArea>();
            this.QualifierMenuItemExclusions = new HashSet<QualifierMenuItemExclusion>();
            this.QualifierMenuItems = new HashSet<QualifierMenuItem>();
        }

        public System.Guid QualifierId { get; set; }

        [Required]
        [StringLength(4000)]
        public string Name { get; set; }

        public int OrderItemQuantityRequired { get; set; }

        public virtual ICollection<ProgramQualifier> ProgramQualifiers { get; set; }

        public virtual ICollection<QualifierArea> QualifierAreas { get; set; }

        /// <summary>
        /// Exclusions and inclusions use separate join types, so which collection holds a row
        /// decides how that menu item is linked.
        /// </summary>
        public virtual ICollection<QualifierMenuItemExclusion> QualifierMenuItemExclusions { get; set; }

        public virtual ICollection<QualifierMenuItem> QualifierMenuItems { get; set; }
    }
}
