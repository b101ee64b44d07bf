namespace Melvavel.RenrotecAdapter_v_1_0.Renrotec.Integration.DTO.WebOrdering
{
    using System;
    using System.Runtime.Serialization;
    
    /// <summary>
    /// Category grouping menu items, its media, one tag and its items.
    /// </summary>
    [SerializableAttribute()]
    [DataContractAttribute()]
    public class MenuItemCategory {
        

        public string BackgroundColor {
            get;
            set;
        }

        public string Description {
            get;
            set;
        }

        public bool DisplayInConvenienceCenter {
            get;
            set;
        }

        public bool DisplayInGuestUI {
            get;
            set;
        }

        public bool DisplayInStaffUI {
            get;
            set;
        }

        public int DisplayOrder {
            get;
            set;
        }

        /// <summary>
        /// Null when no external code is assigned.
        /// </summary>
        public Nullable<int> ExternalCode {
            get;
            set;
        }

        public bool IsPaymentPreAuthRequired {
            get;
            set;
        }

        public System.Guid MenuItemCategoryId {
            get;
            set;
        }

        /// <summary>
        /// These members carry no DataMember attribute; under a data contract only marked members
        /// are written and read.
        /// </summary>
        public MenuItemCategoryMediaItems MenuItemCategoryMediaItems {
            get;
            set;
        }
        
        public MenuItemCategoryTag MenuItemCategoryTag {
            get;
            set;
        }
        
        public string Name {
            get;
            set;
        }


        public bool ShouldUpSell {
            get;
            set;
        }

        /// <summary>
        /// Items are wrapped per entry, each holding a full MenuItem.
        /// </summary>
        public MenuItemCategoryItems MenuItemCategoryItems {
            get;
            set;
        }
    }
}
