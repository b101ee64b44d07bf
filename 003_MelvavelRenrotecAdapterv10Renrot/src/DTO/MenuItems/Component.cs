/*
 * Models a menu component with its category, kitchen ordering, optional external code, an optional
 * date window and links to serving options, pricing level junctions and media. The constructor
 * creates the serving-option and pricing-junction collections so they start empty, while
 * MediaItems is left null until assigned.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using Renrotec.Integration.Attributes;

namespace Melvavel.RenrotecAdapter_v_1_0.Renrotec.Integration.DTO.MenuItems
{
    public class Component
    {
        public Component()
        {
            MenuItemComponentServingOptions = new List<MenuItemComponentServingOption>();
            // Pricing resolves relative to the enclosing namespace, to
            // Melvavel.RenrotecAdapter_v_1_0.Renrotec.Integration.DTO.Pricing.
            PricingLevelJunctions = new List<Pricing.PricingLevelJunction>();
        }

        [Key]
        public Guid ComponentId { get; set; }  //Component_Id
        public string Name { get; set; }
        public string Description { get; set; }
        public int DisplayOrder { get; set; }

        public Guid ComponentCategoryId { get; set; } // ComponentCategory_Id

        public int? ExternalCode { get; set; }
        public string PrepDescription { get; set; }
        public int? PrepType { get; set; }
        public bool IsActive { get; set; }
        public int KitchenDisplayOrder { get; set; }
        /// <summary>
        /// Both ends are nullable, so a component may have a start, an end, both or neither.
        /// </summary>
        public DateTime? StartDateTime { get; set; }
        public DateTime? EndDateTime { get; set; }

        public ComponentCategory ComponentCategory { get; set; }
        /// <summary>
        /// The Renrotec.Integration prefix resolves through the enclosing namespaces to the Pricing
        /// namespace under Melvavel.RenrotecAdapter_v_1_0, not to the global Renrotec root.
        /// </summary>
        public virtual Renrotec.Integration.DTO.Pricing.PricedObjectExternalCode PricedObjectExternalCode { get; set; }
        public virtual ICollection<MenuItemComponentServingOption> MenuItemComponentServingOptions { get; set; }
        public virtual ICollection<Renrotec.Integration.DTO.Pricing.PricingLevelJunction> PricingLevelJunctions { get; set; }
        public virtual ICollection<MediaItem> MediaItems { get; set; }    
    }
}
