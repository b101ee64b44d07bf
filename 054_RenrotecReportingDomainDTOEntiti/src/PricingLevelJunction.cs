/*
 * Assigns a pricing level and an optional tax category to a menu. The assignment can be narrowed
 * to a menu item, component, menu item component, serving option or site.
 */
using System;

namespace Renrotec.Reporting.Domain.DTO.Entities
{
    public partial class PricingLevelJunction
    {
        public PricingLevelJunction()
        {
        }
    
        public System.Guid PricingLevelJunctionId { get; set; }
        /// <summary>
        /// All of these targets are nullable, so a row can leave any of them unset. Only MenuId and
        /// PricingLevelId are required value types.
        /// </summary>
        public Nullable<System.Guid> MenuItemComponentId { get; set; }
        public Nullable<System.Guid> MenuItemComponentServingOptionId { get; set; }
        public Nullable<System.Guid> MenuItemId { get; set; }
        public System.Guid MenuId { get; set; }
        public System.Guid PricingLevelId { get; set; }
        public Nullable<System.Guid> TaxCategoryID { get; set; }
        public Nullable<System.Guid> ComponentId { get; set; }
        public Nullable<System.Guid> SitesId { get; set; }
    
        public virtual TaxCategory TaxCategory { get; set; }
        public virtual PricingLevel PricingLevel { get; set; }
    }

}
