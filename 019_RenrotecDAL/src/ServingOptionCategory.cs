/*
 * Entity for a serving option category row that groups ServingOption rows and may point to one
 * ServingOptionCategoryTag through a nullable key.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Renrotec.DAL
{

    public partial class ServingOptionCategory
    {
        public ServingOptionCategory()
        {
            // An empty set keeps ServingOptions non-null on a new category.
            this.ServingOptions = new HashSet<ServingOption>();
        }

        public System.Guid ServingOptionCategoryId { get; set; }

        [Column(TypeName = "ntext")]
        [Required]
        public string Name { get; set; }

        [Column(TypeName = "ntext")]
        [Required]
        public string Description { get; set; }
        public int DisplayOrder { get; set; }
        /// <summary>
        /// MinRequired is a non-nullable int while MaxAllowed is nullable, so a category always
        /// holds a minimum but may have no maximum.
        /// </summary>
        public int MinRequired { get; set; }
        public Nullable<System.Guid> ServingOptionCategoryTagId { get; set; }
        public Nullable<int> MaxAllowed { get; set; }
        public bool AutoApplyOptionsToLikeComponents { get; set; }

        /// <summary>
        /// An optional string of up to 50 characters.
        /// </summary>
        [StringLength(50)]
        public string BackgroundColor { get; set; }

        public virtual ServingOptionCategoryTag ServingOptionCategoryTag { get; set; }
        public virtual ICollection<ServingOption> ServingOptions { get; set; }
    }
}
