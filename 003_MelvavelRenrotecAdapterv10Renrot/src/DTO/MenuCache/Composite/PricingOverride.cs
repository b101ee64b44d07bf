/*
 * Contracts for pricing overrides: the full record with a name, a description, three optional
 * kinds of adjustment and two flags; a collapsed form with only the id; and
 * CollapsedPricingOverrides, which holds a list of collapsed overrides.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Melvavel.RenrotecAdapter_v_1_0.Renrotec.Integration.DTO.MenuCache.Composite
{
    [Serializable]
    [DataContract]
    public class PricingOverride
    {
        [DataMember]
        public Guid PricingOverrideId { get; set; }

        [DataMember]
         public string Name { get; set; }

        [DataMember]
         public string Description { get; set; }

        /// <summary>
        /// The percent, dollar and fixed-price adjustments are nullable, so an adjustment that is
        /// not set stays distinct from an explicit zero.
        /// </summary>
        [DataMember]
         public double? PercentAdjustment { get; set; }

        [DataMember]
         public double? DollarAmountAdjustment { get; set; }

        [DataMember]
         public double? FixedPrice { get; set; }

        [DataMember]
         public Guid? AdjustmentReasonId { get; set; }

        [DataMember]
         public bool IsAppliedAsAdjustment { get; set; }

        [DataMember]
         public bool IsSystemGenerated { get; set; }
         
    }

    [Serializable]
    [DataContract]
    public class CollapsedPricingOverrides
    {
        public CollapsedPricingOverrides()
        {
            
        }
        List<CollapsedPricingOverride> _pricingOverrides;
        /// <summary>
        /// IsRequired = false lets deserialization accept input that has no PricingOverride
        /// element. The property is then null, because the constructor assigns nothing and the
        /// getter returns the backing field as it is.
        /// </summary>
        [DataMember(IsRequired = false)]
        public List<CollapsedPricingOverride> PricingOverride
        {
            get { return _pricingOverrides; }
            set
            {
                if (_pricingOverrides == null)
                {
                    _pricingOverrides = new List<CollapsedPricingOverride>();

                }
                _pricingOverrides = value;
            }
        }
    }

    [Serializable]
    [DataContract]
    public class CollapsedPricingOverride
    {
        [DataMember]
        public Guid PricingOverrideId { get; set; }
    }
}
