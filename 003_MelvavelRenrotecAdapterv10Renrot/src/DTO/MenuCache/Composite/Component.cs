/*
 * Describes a full component with names, ordering, an active window, pricing and media, as a
 * serializable data contract. It refers to its category only in collapsed form. Pricing arrives
 * three ways: pricing levels, optional overrides, and a list of override junctions. Serving
 * options hang off the component as a list of MenuItemComponentServingOption.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace Melvavel.RenrotecAdapter_v_1_0.Renrotec.Integration.DTO.MenuCache.Composite
{
    [Serializable()]
    [System.Runtime.Serialization.DataContractAttribute()]
    public partial class Component
    {
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Guid ComponentId { get; set; }
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Name { get; set; }
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Description { get; set; }
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int DisplayOrder { get; set; }
        [System.Runtime.Serialization.DataMemberAttribute()]
        public Nullable<int> ExternalCode { get; set; }
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool IsActive { get; set; }
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int KitchenDisplayOrder { get; set; }
        /// <summary>
        /// Both window bounds are nullable, so either end can be left open. Nothing here checks
        /// that StartDateTime comes before EndDateTime.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public Nullable<DateTime> StartDateTime { get; set; }
        [System.Runtime.Serialization.DataMemberAttribute()]
        public Nullable<DateTime> EndDateTime { get; set; }
        /// <summary>
        /// A decimal rather than an int, so fractional counts can be held; null means no count was
        /// given.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public Nullable<decimal> CoverCount { get; set; }
        [System.Runtime.Serialization.DataMemberAttribute()]
        public CollapsedComponentCategory ComponentCategory { get; set; }
        [System.Runtime.Serialization.DataMemberAttribute()]
        public CollapsedPricingLevels PricingLevels { get; set; }
        /// <summary>
        /// This is the one optional member of the class. While it is null it is left out on write,
        /// and a missing element reads back as null.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=false, EmitDefaultValue=false)]
        public CollapsedPricingOverrides PricingOverrides { get; set; }
        [System.Runtime.Serialization.DataMemberAttribute()]
        public ComponentMediaItems ComponentMediaItems { get; set; }
        [System.Runtime.Serialization.DataMemberAttribute()]
        public List<Pricing.PricingOverrideJunction> PricingOverrideJunctions { get; set; }
        [System.Runtime.Serialization.DataMemberAttribute()]
        public List<MenuItemComponentServingOption> MenuItemComponentServingOptions { get; set; }
        
    }
}
