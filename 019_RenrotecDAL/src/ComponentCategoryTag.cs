/*
 * Entity row for an account's named tag, with the set of component categories that carry it.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Renrotec.DAL
{
    /// <summary>
    /// Tag grouping component categories.
    /// </summary>
    public class ComponentCategoryTag
    {
        public ComponentCategoryTag()
        {
            // The set starts empty, so categories can be added to a new tag without a null check.
            this.ComponentCategories = new HashSet<ComponentCategory>();
        }

        public System.Guid ComponentCategoryTagId { get; set; }
        [Column(TypeName = "ntext")]
        public string TagName { get; set; }
        public System.Guid AccountId { get; set; }
        public virtual ICollection<ComponentCategory> ComponentCategories { get; set; }
    }
}
