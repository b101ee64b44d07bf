/*
 * A serving option category with min and max counts, display settings, a tag, and flags for
 * confirmation and for applying options to like components.
 */
using System;

namespace Renrotec.OrderManagement.Handlers.WebOrdering.Models.Menu.Structures
{
    public class ServingOptionCategory
    {
        public Guid ServingOptionCategoryId { get; set; }
        public bool AutoApplyOptionsToLikeComponents { get; set; }
        public string BackgroundColor { get; set; }
        public string Description { get; set; }
        public int DisplayOrder { get; set; }
        /// <summary>
        /// Both counts are non-nullable ints, so unset values are 0.
        /// </summary>
        public int MaxAllowed { get; set; }
        public int MinRequired { get; set; }
        public string Name { get; set; }
        public bool PromptForConfirmation { get; set; }
        public ServingOptionCategoryTag ServingOptionCategoryTag { get; set; }
    }
}
