/*
 * Serving option contracts. The full ServingOption has naming, a display order, an optional
 * percent change to the total price, an active flag and its collapsed category.
 * CollapsedServingOption has the id, the external code, a default flag and optional pricing lists.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Melvavel.RenrotecAdapter_v_1_0.Renrotec.Integration.DTO.MenuCache.Composite
{
    [Serializable]
    [DataContract]
    public class ServingOption
    {
        [DataMember]
        public Guid ServingOptionId { get; set; }

        [DataMember]
        public int? ExternalCode { get; set; }

        [DataMember]
         public string Name { get; set; }

        [DataMember]
         public string Description { get; set; }

        [DataMember]
         public int DisplayOrder { get; set; }

        [DataMember]
         public double? ChangeMenuItemTotalPriceByPct { get; set; }

        [DataMember]
         public bool IsActive { get; set; }

        [DataMember]
         public CollapsedServingOptionCategory ServingOptionCategory { get; set; }
    }

    [Serializable]
    [DataContract]
    public class CollapsedServingOption
    {
        [DataMember]
        public Guid ServingOptionId { get; set; }
        /// <summary>
        /// EmitDefaultValue = false leaves this element out of the output when the list is null,
        /// and the same holds for PricingOverrides below. IsRequired = false lets deserialization
        /// accept input without them, so either list may be null in use.
        /// </summary>
        [DataMember(IsRequired = false, EmitDefaultValue = false)]
        public List<CollapsedPricingLevel> PricingLevels { get; set; }
        [DataMember(IsRequired = false, EmitDefaultValue = false)]
        public List<CollapsedPricingOverride> PricingOverrides { get; set; }
        [DataMember]
        public int? ExternalCode { get; set; }

        [DataMember]
        public bool IsDefault { get; set; }
    }
}
