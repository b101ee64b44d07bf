/*
 * Attaches one component to one menu item by both ids and navigations, with a default flag and a
 * ComponentCount. The row's own pricing level junctions start as an empty list.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
namespace Melvavel.RenrotecAdapter_v_1_0.Renrotec.Integration.DTO.MenuItems
{
    public class MenuItemComponent
    {
        public MenuItemComponent()
        {
            PricingLevelJunctions = new List<Pricing.PricingLevelJunction>();
        }

        public Guid MenuItemComponentId { get; set; }  //MenuItemComponent_Id
        public bool IsDefault { get; set; }

        public Guid MenuItemId { get; set; }
        public Guid ComponentId { get; set; }

        public int ComponentCount { get; set; }

        public virtual MenuItem MenuItem { get; set; }
        public virtual Component Component { get; set; }
        public virtual ICollection<Pricing.PricingLevelJunction> PricingLevelJunctions { get; set; }
    }
}
