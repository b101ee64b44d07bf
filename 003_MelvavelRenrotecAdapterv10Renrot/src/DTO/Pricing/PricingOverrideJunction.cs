/*
 * Attaches a pricing override to one of several targets: a menu, a menu item, a menu item
 * component, a component serving option or a component. Every foreign key is nullable, so a row
 * fills only the ones it uses. Each key has a matching navigation property.
 */
using System;
using Renrotec.Integration.Attributes;

using Melvavel.RenrotecAdapter_v_1_0.Renrotec.Integration.DTO.MenuItems;

namespace Melvavel.RenrotecAdapter_v_1_0.Renrotec.Integration.DTO.Pricing
{
    public class PricingOverrideJunction
    {
        public Guid PricingOverrideJunctionId { get; set; }  //PricingOverrideJunction_Id
        public Guid? MenuId { get; set; } // Menu_Id
        public Guid? MenuItemId { get; set; } // MenuItem_Id
        public Guid? PricingOverrideId { get; set; } // PricingOverride_Id
        public Guid? MenuItemComponentId { get; set; } // MenuItemComponent_Id
        /// <summary>
        /// The trailing comment and the MenuItemComponentServingOption navigation below both tie
        /// this id to the component serving option row.
        /// </summary>
        public Guid? MenuItemServingOptionId { get; set; } // MenuItemComponentServingOption_Id
        public Guid? ComponentId { get; set; } // Component_Id
        
        
        /// <summary>
        /// The full names pin these navigations to the MenuItems classes; WebOrdering also declares
        /// a Component type.
        /// </summary>
        public virtual Melvavel.RenrotecAdapter_v_1_0.Renrotec.Integration.DTO.MenuItems.Component Component { get; set; }
        public virtual Melvavel.RenrotecAdapter_v_1_0.Renrotec.Integration.DTO.MenuItems.MenuItemComponent MenuItemComponent { get; set; }
        public virtual Melvavel.RenrotecAdapter_v_1_0.Renrotec.Integration.DTO.MenuItems.MenuItemComponentServingOption MenuItemComponentServingOption { get; set; }
        public virtual Melvavel.RenrotecAdapter_v_1_0.Renrotec.Integration.DTO.MenuItems.MenuItem MenuItem { get; set; }
        public virtual Melvavel.RenrotecAdapter_v_1_0.Renrotec.Integration.DTO.MenuItems.Menu Menu { get; set; }
        public virtual PricingOverride PricingOverride { get; set; }
    }
}
