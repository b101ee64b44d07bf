/*
 * Describes one area as a data contract: an id, name, description and external code, flags for age
 * verification, seat numbers, party size and pre-authorization, and two modes given as strings.
 */
namespace Melvavel.RenrotecAdapter_v_1_0.Renrotec.Integration.DTO.WebOrderingMenu.Structures {
    using System;
    using System.Runtime.Serialization;
    using Melvavel.RenrotecAdapter_v_1_0.Renrotec.Integration.DTO.WebOrderingMenu;


    [SerializableAttribute()]
    [DataContractAttribute()]
    public class Area {       
        [DataMemberAttribute()]
        public bool AgeVerificationRequired {
            get;
            set;
        }
        
        [DataMemberAttribute()]
        public System.Guid AreaId {
            get;
            set;
        }
        
        [DataMemberAttribute()]
        public string Description {
            get;
            set;
        }
        
        [DataMemberAttribute()]
        public bool EnableSeatNumber {
            get;
            set;
        }
        
        [DataMemberAttribute()]
        public bool IsNumberInPartyRequired {
            get;
            set;
        }
        
        /// <summary>
        /// A plain int, unlike the nullable ExternalCode on other types, so a missing code reads as
        /// 0 and cannot be told apart from an explicit 0.
        /// </summary>
        [DataMemberAttribute()]
        public int ExternalCode {
            get;
            set;
        }
        
        /// <summary>
        /// KitchenDisplayMode and ServiceMode are free strings, and this class defines no set of
        /// allowed values for them.
        /// </summary>
        [DataMemberAttribute()]
        public string KitchenDisplayMode {
            get;
            set;
        }
        
        [DataMemberAttribute()]
        public string Name {
            get;
            set;
        }
        
        [DataMemberAttribute()]
        public bool PreAuthRequired {
            get;
            set;
        }
        
        [DataMemberAttribute()]
        public string ServiceMode {
            get;
            set;
        }
    }
}
