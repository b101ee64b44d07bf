/*
 * Entity row for a component category owned by an account: name, display and kitchen order,
 * colour, placement and split settings, and an optional tag. It holds the components in the
 * category, its media items and the menu item rules that refer to it.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Renrotec.DAL
{
    /// <summary>
    /// Group of components, with its tag and the menu item rules that use it.
    /// </summary>
    public class ComponentCategory
    {
        public ComponentCategory()
        {
            // The collections start empty rather than null, so links can be added to a new
            // category straight away.
            this.ComponentCategoryMediaItems = new HashSet<ComponentCategoryMediaItem>();
            this.Components = new HashSet<Component>();
            this.MenuItemComponentCategoryRules = new HashSet<MenuItemComponentCategoryRule>();
        }

        public System.Guid ComponentCategoryId { get; set; }
        [Column(TypeName = "ntext")]
        public string Name { get; set; }
        [Column(TypeName = "ntext")]
        public string Description { get; set; }
        public int DisplayOrder { get; set; }
        /// <summary>
        /// Nullable because a category need not have a tag; when it is null, the
        /// ComponentCategoryTag navigation has no row to point at.
        /// </summary>
        public Nullable<System.Guid> ComponentCategoryTagId { get; set; }
        public Nullable<bool> IsSplittable { get; set; }
        public Nullable<int> NumberOfPlacements { get; set; }
        public System.Guid AccountId { get; set; }
        [Column(TypeName = "ntext")]
        public string BackgroundColor { get; set; }
        public int KitchenDisplayOrder { get; set; }
        public Nullable<int> ExternalCode { get; set; }
        public int ComponentsDisplay { get; set; }
        public bool AutoAddMenuItemToCheckOnRequirementSatisfied { get; set; }
        public virtual ICollection<ComponentCategoryMediaItem> ComponentCategoryMediaItems { get; set; }
        public virtual ICollection<Component> Components { get; set; }
        public virtual ICollection<MenuItemComponentCategoryRule> MenuItemComponentCategoryRules { get; set; }
        public virtual ComponentCategoryTag ComponentCategoryTag { get; set; }
    }
}
