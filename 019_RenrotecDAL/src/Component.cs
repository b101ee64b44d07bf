/*
 * Entity row for a component inside one component category, owned by an account, with its display
 * and kitchen ordering, optional validity window, prep text and cover count. Its collections link
 * it to media items, the menu items and serving options that use it, pricing level and override
 * junctions, and site location routes.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Renrotec.DAL
{
    /// <summary>
    /// Menu item component (modifier) of a component category.
    /// </summary>
    public class Component
    {
        public Component()
        {
            // Every navigation collection starts as an empty HashSet, so links can be added to a
            // new component at once; Add on a null set would throw.
            this.ComponentMediaItems = new HashSet<ComponentMediaItem>();
            this.MenuItemComponents = new HashSet<MenuItemComponent>();
            this.MenuItemComponentServingOptions = new HashSet<MenuItemComponentServingOption>();
            this.PricingLevelJunctions = new HashSet<PricingLevelJunction>();
            this.PricingOverrideJunctions = new HashSet<PricingOverrideJunction>();
            this.ComponentSiteLocationRoutes = new HashSet<ComponentSiteLocationRoute>();
        }

        public System.Guid ComponentId { get; set; }
        [Column(TypeName = "ntext")]
        public string Name { get; set; }
        [Column(TypeName = "ntext")]
        public string Description { get; set; }
        /// <summary>
        /// Both bounds are nullable, so either end of the validity window may be left open.
        /// </summary>
        public Nullable<System.DateTime> StartDateTime { get; set; }
        public Nullable<System.DateTime> EndDateTime { get; set; }
        public int DisplayOrder { get; set; }
        /// <summary>
        /// ComponentCategoryId is the key that the ComponentCategory navigation points at.
        /// </summary>
        public System.Guid ComponentCategoryId { get; set; }
        public Nullable<int> ExternalCode { get; set; }
        [Column(TypeName = "ntext")]
        public string PrepDescription { get; set; }
        public Nullable<int> PrepType { get; set; }
        public bool IsActive { get; set; }
        public System.Guid AccountId { get; set; }
        public int KitchenDisplayOrder { get; set; }
        [Column(TypeName = "numeric")]
        public decimal CoverCount { get; set; }
        public int PrintOption { get; set; }
        public virtual ComponentCategory ComponentCategory { get; set; }
        public virtual ICollection<ComponentMediaItem> ComponentMediaItems { get; set; }
        public virtual ICollection<MenuItemComponent> MenuItemComponents { get; set; }
        public virtual ICollection<MenuItemComponentServingOption> MenuItemComponentServingOptions { get; set; }
        public virtual ICollection<PricingLevelJunction> PricingLevelJunctions { get; set; }
        public virtual ICollection<PricingOverrideJunction> PricingOverrideJunctions { get; set; }
        public virtual ICollection<ComponentSiteLocationRoute> ComponentSiteLocationRoutes { get; set; }
    }
}
