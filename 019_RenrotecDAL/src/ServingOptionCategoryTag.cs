/*
 * Entity for a tag row, with a required ntext TagName, whose ServingOptionCategories collection
 * holds the categories that refer to it through their nullable ServingOptionCategoryTagId.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Renrotec.DAL
{

    public partial class ServingOptionCategoryTag
    {
        public ServingOptionCategoryTag()
        {
            // Starts empty so the collection is non-null on a new instance.
            this.ServingOptionCategories = new HashSet<ServingOptionCategory>();
        }

        public System.Guid ServingOptionCategoryTagId { get; set; }

        [Column(TypeName = "ntext")]
        [Required]
        public string TagName { get; set; }
    
        public virtual ICollection<ServingOptionCategory> ServingOptionCategories { get; set; }
    }
}
