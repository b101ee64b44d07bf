/*
 * Groups serving options under a name and display order. It has a required minimum, an optional
 * maximum, an optional tag, a background color string and an account. It also holds its media item
 * links.
 */
using System;
using System.Collections.Generic;

namespace Renrotec.Reporting.Domain.DTO.Entities
{
    
    public partial class ServingOptionCategory
    {
        public ServingOptionCategory()
        {
            // The media list starts empty so links can be added without a null check, while the
            // tag navigation stays null until it is assigned.
            this.ServingOptionCategoryMediaItems = new List<ServingOptionCategoryMediaItem>();
        }
    
        public System.Guid ServingOptionCategoryId { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public int DisplayOrder { get; set; }
        public int MinRequired { get; set; }
        public Nullable<System.Guid> ServingOptionCategoryTagId { get; set; }
        /// <summary>
        /// MaxAllowed is nullable while MinRequired is not, so a category can have a minimum with
        /// no maximum set.
        /// </summary>
        public Nullable<int> MaxAllowed { get; set; }
        public bool AutoApplyOptionsToLikeComponents { get; set; }
        public System.Guid AccountId { get; set; }
        public string BackgroundColor { get; set; }
    
        public virtual ICollection<ServingOptionCategoryMediaItem> ServingOptionCategoryMediaItems { get; set; }
        public virtual ServingOptionCategoryTag ServingOptionCategoryTag { get; set; }
    }

}
