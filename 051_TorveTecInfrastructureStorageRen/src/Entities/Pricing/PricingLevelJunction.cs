/*
 * Links a pricing level to a required menu. It can also link to a menu item, component, menu item
 * component, serving option or tax category, and each of those ids is null when unused.
 */
using System;

namespace TorveTec.Infrastructure.Storage.Renrotec.Entities.Pricing
{
    public class PricingLevelJunction : Entity
    {
        public Guid PricingLevelJunctionId { get; set; }
        public Guid? MenuItemComponentId { get; set; }
        public Guid? MenuItemComponentServingOptionId { get; set; }
        public Guid? MenuItemId { get; set; }
        public Guid MenuId { get; set; }
        public Guid PricingLevelId { get; set; }
        public Guid? TaxCategoryID { get; set; }
        public Guid? ComponentId { get; set; }
    }
}
