/*
 * Data contract linking one pricing override to what it prices, holding ids for a menu, menu item,
 * component, menu item component and serving option, and the override itself.
 */
namespace Renrotec.DAL.DTO.MenuItems
{
    using System;
    using System.Collections.Generic;
    using System.Runtime.Serialization;

    /// <summary>
    /// Links a pricing override to the menu, item, component or serving option it prices.
    /// </summary>
    [Serializable]
    [DataContract]
    public class PricingOverrideJunction : XMLSerializationBase
    {
        [DataMember]
        public Guid PricingOverrideJunctionId { get; set; }

        [DataMember]
        public Guid PricingOverrideId { get; set; }

        /// <summary>
        /// All target ids are non-nullable Guids, so a target that does not apply shows as
        /// Guid.Empty rather than null.
        /// </summary>
        [DataMember]
        public Guid MenuId { get; set; }

        [DataMember]
        public Guid MenuItemId { get; set; }

        [DataMember]
        public Guid ComponentId { get; set; }

        [DataMember]
        public Guid MenuItemComponentId { get; set; }

        [DataMember]
        public Guid MenuItemServingOptionId { get; set; }

        [DataMember]
        public PricingOverride PricingOverride { get; set; }
    }
}
