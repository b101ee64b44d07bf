/*
 * Menu component categories with display ordering, colour, media and tag, plus one-property
 * wrapper classes that hold arrays of media items and tags.
 */
using System;

namespace Renrotec.OrderManagement.Handlers.WebOrdering.Models.Menu.Structures
{
    public class ComponentCategory
    {
        public Guid ComponentCategoryId { get; set; }
        /// <summary>
        /// One of three separate int orderings here; nothing ties it to DisplayOrder or
        /// KitchenDisplayOrder.
        /// </summary>
        public int AutoWalkthroughOrder { get; set; }
        public string BackgroundColor { get; set; }
        public ComponentCategoryMediaItems ComponentCategoryMediaItems { get; set; }
        public ComponentCategoryTag ComponentCategoryTag { get; set; }
        public string Description { get; set; }
        public int DisplayOrder { get; set; }
        public bool IsSplittable { get; set; }
        public int KitchenDisplayOrder { get; set; }
        public string Name { get; set; }
        public int NumberOfPlacements { get; set; }
        public bool UseAutoWalkthrough { get; set; }
    }

    public class ComponentCategoryMediaItems
    {
        /// <summary>
        /// Singular name for an array; an absent list stays null, not empty.
        /// </summary>
        public MediaItem[] ComponentMediaItem { get; set; }
    }

    public class ComponentCategoryTag
    {
        /// <summary>
        /// Settable so a serializer can fill it from the menu data.
        /// </summary>
        public Guid? ComponentCategoryTagId { get; set; }
        /// <summary>
        /// Settable like the id above.
        /// </summary>
        public string TagName { get; set; }
    }

    /// <summary>
    /// Holds an array of tags, unlike the single ComponentCategoryTag on each category.
    /// </summary>
    public class ComponentCategoryTags
    {
        public ComponentCategoryTag[] ComponentCategoryTag { get; set; }
    }
}
