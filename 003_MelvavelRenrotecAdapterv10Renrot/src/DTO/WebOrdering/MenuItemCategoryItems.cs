/*
 * Holds the array of MenuItemCategoryItem entries listed under a category; the array is null until
 * assigned.
 */
namespace Melvavel.RenrotecAdapter_v_1_0.Renrotec.Integration.DTO.WebOrdering
{
    using System;
    using System.Runtime.Serialization;

    [SerializableAttribute()]
    [DataContractAttribute()]
    public class MenuItemCategoryItems {
        [DataMemberAttribute()]
        public MenuItemCategoryItem[] MenuItemCategoryItem {
            get;
            set;
        }
    }
}
