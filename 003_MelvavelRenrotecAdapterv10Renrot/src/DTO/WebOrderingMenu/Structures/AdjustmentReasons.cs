/*
 * Groups adjustment reasons by kind: arrays of comps, discounts and voids, plus one TaxExempt
 * reason.
 */
namespace Melvavel.RenrotecAdapter_v_1_0.Renrotec.Integration.DTO.WebOrderingMenu.Structures {
    using System;
    using System.Runtime.Serialization;
    using Melvavel.RenrotecAdapter_v_1_0.Renrotec.Integration.DTO.WebOrderingMenu;
    

    [SerializableAttribute()]
    [DataContractAttribute()]
    public class AdjustmentReasons {
        
        [DataMemberAttribute()]
        public AdjustmentReason[] Comps {
            get;
            set;
        }

        [DataMemberAttribute()]
        public AdjustmentReason[] Discounts {
            get;
            set;
        }

        /// <summary>
        /// A single AdjustmentReason rather than an array, so only one tax-exempt reason can be
        /// carried.
        /// </summary>
        [DataMemberAttribute()]
        public AdjustmentReason TaxExempt {
            get;
            set;
        }

        [DataMemberAttribute()]
        public AdjustmentReason[] Voids {
            get;
            set;
        }
    }
}
