/*
 * Describes a price override as a data contract: a name, a description, two flags, an optional
 * adjustment reason id, and three numeric ways to state the change, as a nullable decimal amount,
 * a float fixed price and an int percentage.
 */
namespace Melvavel.RenrotecAdapter_v_1_0.Renrotec.Integration.DTO.WebOrdering
{
    using System;
    using System.Runtime.Serialization;

    [SerializableAttribute()]
    [DataContractAttribute()]
    public class PricingOverride {
        
        [DataMemberAttribute()]
        public System.Guid PricingOverrideId {
            get;
            set;
        }

        [DataMemberAttribute()]
        public Nullable<System.Guid> AdjustmentReasonId {
            get;
            set;
        }

        [DataMemberAttribute()]
        public string Description {
            get;
            set;
        }

        /// <summary>
        /// Only DollarAmountAdjustment is nullable. FixedPrice and PercentAdjustment read as 0 when
        /// absent, so an unset value cannot be told apart from zero.
        /// </summary>
        [DataMemberAttribute()]
        public Nullable<decimal> DollarAmountAdjustment {
            get;
            set;
        }

        [DataMemberAttribute()]
        public float FixedPrice {
            get;
            set;
        }

        [DataMemberAttribute()]
        public bool IsAppliedAsAdjustment {
            get;
            set;
        }

        [DataMemberAttribute()]
        public bool IsSystemGenerated {
            get;
            set;
        }

        [DataMemberAttribute()]
        public string Name {
            get;
            set;
        }

        /// <summary>
        /// An int, so no fractional value fits, unlike the float
        /// ServingOption.ChangeMenuItemTotalPriceByPct.
        /// </summary>
        [DataMemberAttribute()]
        public int PercentAdjustment {
            get;
            set;
        }
    }
    
}
