/*
 * Wraps MenuItemCategoryMediaItem records in an array serialized under that singular name; the
 * array is null until assigned.
 */
namespace Melvavel.RenrotecAdapter_v_1_0.Renrotec.Integration.DTO.WebOrdering
{
    using System;
    using System.Runtime.Serialization;
    [SerializableAttribute()]
    [DataContractAttribute()]
    public class MenuItemCategoryMediaItems {
        
        [DataMemberAttribute()]
        public MenuItemCategoryMediaItem[] MenuItemCategoryMediaItem {
            get;
            set;
        }
    }
    
}
