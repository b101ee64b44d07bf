/*
 * Describes one serving option as a data contract: an id, name, description, order and active
 * flag, and a float percentage change to the menu item's total price. It also carries its category
 * object and bare arrays of pricing levels and overrides.
 */
namespace Melvavel.RenrotecAdapter_v_1_0.Renrotec.Integration.DTO.WebOrdering
{
    using System;
    using System.Runtime.Serialization;

    [SerializableAttribute()]
    [DataContractAttribute()]
    public class ServingOption {
        
        [DataMemberAttribute()]
        public System.Guid ServingOptionId {
            get;
            set;
        }
        
        /// <summary>
        /// Float, so fractional values fit, unlike PricingOverride.PercentAdjustment.
        /// </summary>
        [DataMemberAttribute()]
        public float ChangeMenuItemTotalPriceByPct {
            get;
            set;
        }
        
        [DataMemberAttribute()]
        public string Description {
            get;
            set;
        }
        
        [DataMemberAttribute()]
        public int DisplayOrder {
            get;
            set;
        }
        
        [DataMemberAttribute()]
        public Nullable<int> ExternalCode {
            get;
            set;
        }
        
        [DataMemberAttribute()]
        public bool IsActive {
            get;
            set;
        }
        
        /// <summary>
        /// Has no DataMember attribute, so under a data contract it is neither written nor read and
        /// stays false after deserialization; MenuItemComponentServingOption.IsDefault carries the
        /// serialized flag.
        /// </summary>
        public bool IsDefault {
            get;
            set;
        }
        
        [DataMemberAttribute()]
        public string Name {
            get;
            set;
        }
        
        [DataMemberAttribute()]
        public ServingOptionCategory ServingOptionCategory {
            get;
            set;
        }
        
        [DataMemberAttribute()]
        public PricingLevel[] PricingLevels {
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
