/*
 * Join entity that ties one PricingLevel and one menu to, optionally, a menu item, component, menu
 * item component, serving option or tax category. PricingLevelId and MenuId are non-nullable
 * Guids, so every row needs them; the other five links are nullable, so any of them may be absent.
 * MenuId has no navigation property here.
 */
using System;

namespace Renrotec.DAL
{
    public partial class PricingLevelJunction
    {
        public System.Guid PricingLevelJunctionId { get; set; }
        public System.Nullable<System.Guid> MenuItemComponentId { get; set; }
        public System.Nullable<System.Guid> MenuItemComponentServingOptionId { get; set; }
        public System.Nullable<System.Guid> MenuItemId { get; set; }
        public System.Guid PricingLevelId { get; set; }
        public System.Nullable<System.Guid> TaxCategoryID { get; set; }
        public System.Nullable<System.Guid> ComponentId { get; set; }
        public System.Guid MenuId { get; set; }
        public virtual Component Component { get; set; }
        public virtual MenuItemComponent MenuItemComponent { get; set; }
        public virtual MenuItemComponentServingOption MenuItemComponentServingOption { get; set; }
        public virtual MenuItem MenuItem { get; set; }
        public virtual TaxCategory TaxCategory { get; set; }
        public virtual PricingLevel PricingLevel { get; set; }
    }
}
