/*
 * Ties a serving option to a menu item, a component, or both, with a default flag and its own
 * pricing level junctions, which the constructor starts empty.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
namespace Melvavel.RenrotecAdapter_v_1_0.Renrotec.Integration.DTO.MenuItems
{
    public class MenuItemComponentServingOption
    {
        public MenuItemComponentServingOption()
        {
            PricingLevelJunctions = new List<Pricing.PricingLevelJunction>();
        }

        public Guid MenuItemComponentServingOptionId { get; set; }  //MenuItemComponentServingOption_Id
        public bool IsDefault { get; set; }

        public Guid ServingOptionId { get; set; }  // ServingOption_Id
        /// <summary>
        /// Only ServingOptionId is required; ComponentId and MenuItemId are nullable, so a row may
        /// fill just one of them.
        /// </summary>
        public Guid? ComponentId { get; set; }     // Component_Id
        public Guid? MenuItemId { get; set; }      // MenuItem_Id

        public virtual MenuItem MenuItem { get; set; }
        public virtual Component Component { get; set; }
        public virtual ServingOption ServingOption { get; set; }
        public virtual ICollection<Pricing.PricingLevelJunction> PricingLevelJunctions { get; set; }
    }
}
