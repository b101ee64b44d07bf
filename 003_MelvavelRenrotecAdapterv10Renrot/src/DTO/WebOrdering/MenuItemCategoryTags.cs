/*
 * Wraps MenuItemCategoryTag records in an array; MenuItemCategory itself holds a single tag, not
 * this wrapper.
 */
namespace Melvavel.RenrotecAdapter_v_1_0.Renrotec.Integration.DTO.WebOrdering
{
    using System;
    using System.Runtime.Serialization;

    [SerializableAttribute()]
    [DataContractAttribute()]
    public class MenuItemCategoryTags {
        
        [DataMemberAttribute()]
        public MenuItemCategoryTag[] MenuItemCategoryTag {
            get;
            set;
        }
    }
    
}
