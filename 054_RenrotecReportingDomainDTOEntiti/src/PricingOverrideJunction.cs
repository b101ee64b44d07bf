/*
 * Attaches a PricingOverride to a menu, menu item, component, menu item component or serving
 * option. Every foreign key is nullable.
 */
using System;

namespace Renrotec.Reporting.Domain.DTO.Entities
{
    public partial class PricingOverrideJunction
    {
        public PricingOverrideJunction()
        {
        }
    
        public System.Guid PricingOverrideJunctionId { get; set; }
        public Nullable<System.Guid> MenuId { get; set; }
        public Nullable<System.Guid> MenuItemId { get; set; }
        /// <summary>
        /// Because this is nullable too, a row can exist with no override attached.
        /// </summary>
        public Nullable<System.Guid> PricingOverrideId { get; set; }
        public Nullable<System.Guid> MenuItemComponentId { get; set; }
        public Nullable<System.Guid> MenuItemServingOptionId { get; set; }
        public Nullable<System.Guid> ComponentId { get; set; }
    
        public virtual PricingOverride PricingOverride { get; set; }
    }

}
