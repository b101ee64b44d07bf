/*
 * Entity for a rule row with required ntext name and description and three integer limits,
 * referenced by MenuItemComponentCategoryRule join rows.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Renrotec.DAL
{

    public partial class Rule
    {
        public Rule()
        {
            // An empty set keeps the collection non-null on a new rule.
            this.MenuItemComponentCategoryRules = new HashSet<MenuItemComponentCategoryRule>();
        }

        public System.Guid RuleId { get; set; }

        [Column(TypeName = "ntext")]
        [Required]
        public string Name { get; set; }

        [Column(TypeName = "ntext")]
        [Required]
        public string Description { get; set; }
        /// <summary>
        /// MinRequired, MaxAllowed and MaxUnique are plain ints, and nothing in this class checks
        /// their ranges or how they compare.
        /// </summary>
        public int MinRequired { get; set; }
        public int MaxAllowed { get; set; }
        public int MaxUnique { get; set; }
    
        public virtual ICollection<MenuItemComponentCategoryRule> MenuItemComponentCategoryRules { get; set; }
    }
}
