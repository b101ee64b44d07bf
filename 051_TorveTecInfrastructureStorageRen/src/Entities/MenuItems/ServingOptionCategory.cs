/*
 * Groups serving options, which point to it by ServingOptionCategoryId. It holds a display order,
 * a required minimum, a nullable maximum, an optional tag key, a background color and an
 * AutoApplyOptionsToLikeComponents flag.
 */
using System;

namespace TorveTec.Infrastructure.Storage.Renrotec.Entities.MenuItems
{
    public class ServingOptionCategory : Entity
    {
        public ServingOptionCategory()
        {
        }

        public Guid ServingOptionCategoryId { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public int DisplayOrder { get; set; }
        public int MinRequired { get; set; }
        public Guid? ServingOptionCategoryTagId { get; set; }
        public int? MaxAllowed { get; set; }
        public bool AutoApplyOptionsToLikeComponents { get; set; }
        public string BackgroundColor { get; set; }
    }
}
