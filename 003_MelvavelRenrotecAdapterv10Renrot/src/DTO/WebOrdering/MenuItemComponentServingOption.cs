/*
 * Pairs a serving option id with an optional nested ServingOption object, a default flag and its
 * own bare array of pricing overrides.
 */
namespace Melvavel.RenrotecAdapter_v_1_0.Renrotec.Integration.DTO.WebOrdering
{
    using System;
    using System.Runtime.Serialization;

    [SerializableAttribute()]
    [DataContractAttribute()]
    public class MenuItemComponentServingOption {
        
        [DataMemberAttribute()]
        public System.Guid ServingOptionId {
            get;
            set;
        }

        /// <summary>
        /// Serialized here, whereas ServingOption.IsDefault carries no DataMember attribute, so a
        /// default choice travels in serialized form only through this flag.
        /// </summary>
        [DataMemberAttribute()]
        public bool IsDefault {
            get;
            set;
        }

        [DataMemberAttribute()]
        public ServingOption ServingOption {
            get;
            set;
        }

        [DataMemberAttribute()]
        public PricingOverride[] PricingOverrides {
            get;
            set;
        }
    }
    
}
