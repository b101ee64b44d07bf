/*
 * Describes one menu item category as a data contract: display text, colour and order, three flags
 * for where it shows, a payment pre-authorization flag, an up-sell flag and a nullable external
 * code. It also nests media items, a tag and the items in the category. Those items arrive through
 * MenuItemCategoryItems, where each entry wraps a full MenuItem, so a category carries complete
 * item records rather than ids.
 */
namespace Melvavel.RenrotecAdapter_v_1_0.Renrotec.Integration.DTO.WebOrdering
{
    using System;
    using System.Runtime.Serialization;
    
    [SerializableAttribute()]
    [DataContractAttribute()]
    public class MenuItemCategory {
        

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

        /// <summary>
        /// DisplayInConvenienceCenter, DisplayInGuestUI and DisplayInStaffUI are independent bools,
        /// so a category can be shown in any combination of them, including none.
        /// </summary>
        [DataMemberAttribute()]
        public bool DisplayInConvenienceCenter {
            get;
            set;
        }

        [DataMemberAttribute()]
        public bool DisplayInGuestUI {
            get;
            set;
        }

        [DataMemberAttribute()]
        public bool DisplayInStaffUI {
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
        public bool IsPaymentPreAuthRequired {
            get;
            set;
        }

        [DataMemberAttribute()]
        public System.Guid MenuItemCategoryId {
            get;
            set;
        }

        /// <summary>
        /// These members carry a DataMember attribute; under a data contract only marked members
        /// are written and read.
        /// </summary>
        [DataMemberAttribute()]
        public MenuItemCategoryMediaItems MenuItemCategoryMediaItems {
            get;
            set;
        }
        
        /// <summary>
        /// A single tag object, not an array, so a category carries at most one tag.
        /// </summary>
        [DataMemberAttribute()]
        public MenuItemCategoryTag MenuItemCategoryTag {
            get;
            set;
        }
        
        [DataMemberAttribute()]
        public string Name {
            get;
            set;
        }


        [DataMemberAttribute()]
        public bool ShouldUpSell {
            get;
            set;
        }

        [DataMemberAttribute()]
        public MenuItemCategoryItems MenuItemCategoryItems {
            get;
            set;
        }
    }
}
