/*
 * Wraps one full MenuItem so that it can appear as an entry of MenuItemCategoryItems.
 */
namespace Melvavel.RenrotecAdapter_v_1_0.Renrotec.Integration.DTO.WebOrdering
{
    using System;
    using System.Runtime.Serialization;

    [SerializableAttribute()]
    [DataContractAttribute()]
    public class MenuItemCategoryItem {
        [DataMemberAttribute()]
        public MenuItem MenuItem {
            get;
            set;
        }
    }
}
