/*
 * Describes one serving option category as a data contract: an id, name, description, colour,
 * order and nullable external code, minimum and maximum counts, two behaviour flags and one nested
 * tag.
 */
namespace Melvavel.RenrotecAdapter_v_1_0.Renrotec.Integration.DTO.WebOrdering
{
    using System;
    using System.Runtime.Serialization;

    [SerializableAttribute()]
    [DataContractAttribute()]
    public class ServingOptionCategory {
        
        [DataMemberAttribute()]
        public System.Guid ServingOptionCategoryId {
            get;
            set;
        }
        
        [DataMemberAttribute()]
        public bool AutoApplyOptionsToLikeComponents {
            get;
            set;
        }
        
        [DataMemberAttribute()]
        public string BackgroundColor {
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
        
        /// <summary>
        /// MaxAllowed and MinRequired are plain ints, and this class places no constraint between
        /// them, so a pair such as a maximum of 1 with a minimum of 3 is accepted as given.
        /// </summary>
        [DataMemberAttribute()]
        public int MaxAllowed {
            get;
            set;
        }
        
        [DataMemberAttribute()]
        public int MinRequired {
            get;
            set;
        }
        
        [DataMemberAttribute()]
        public string Name {
            get;
            set;
        }
        
        [DataMemberAttribute()]
        public bool PromptForConfirmation {
            get;
            set;
        }
        
        /// <summary>
        /// A single nested tag, whose id may be null.
        /// </summary>
        [DataMemberAttribute()]
        public ServingOptionCategoryTag ServingOptionCategoryTag {
            get;
            set;
        }
    }
}
