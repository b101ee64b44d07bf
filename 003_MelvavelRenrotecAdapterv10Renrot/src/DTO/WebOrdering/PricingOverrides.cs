/*
 * Wraps an array of PricingOverride and is used by DataDefinition and MenuItem; ServingOption and
 * MenuItemComponentServingOption hold the bare array instead.
 */
namespace Melvavel.RenrotecAdapter_v_1_0.Renrotec.Integration.DTO.WebOrdering
{
    using System;
    using System.Runtime.Serialization;

    [SerializableAttribute()]
    [DataContractAttribute()]
    public class PricingOverrides {
        
        [DataMemberAttribute()]
        public PricingOverride[] PricingOverride {
            get;
            set;
        }
    }
}
