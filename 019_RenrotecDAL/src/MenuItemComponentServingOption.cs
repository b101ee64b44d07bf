/*
 * Offers a ServingOption for a menu item or component, flags whether it is the default, and holds
 * the pricing level junctions for that offer in a collection started empty.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
namespace Renrotec.DAL
{
    public  class MenuItemComponentServingOption
    {
        public MenuItemComponentServingOption()
        {
            this.PricingLevelJunctions = new HashSet<PricingLevelJunction>();
        }
        public System.Guid MenuItemComponentServingOptionId { get; set; }
        public bool IsDefault { get; set; }
        public System.Guid ServingOptionId { get; set; }
        /// <summary>
        /// Both keys are nullable, so a row can point at a component, a menu item or both;
        /// ServingOptionId above is the only required link.
        /// </summary>
        public Nullable<System.Guid> ComponentId { get; set; }
        public Nullable<System.Guid> MenuItemId { get; set; }
        public virtual Component Component { get; set; }
        public virtual MenuItem MenuItem { get; set; }
        public virtual ServingOption ServingOption { get; set; }
        public virtual ICollection<PricingLevelJunction> PricingLevelJunctions { get; set; }
    }
}
