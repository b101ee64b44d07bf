/*
 * Wraps the shared MediaItem type in an array serialized as MenuItemMediaItem; the array is null
 * until assigned.
 */
namespace Melvavel.RenrotecAdapter_v_1_0.Renrotec.Integration.DTO.WebOrdering
{
    using System;
    using System.Runtime.Serialization;
    [SerializableAttribute()]
    [DataContractAttribute()]
    public class MenuItemMediaItems {
        
        [DataMemberAttribute()]
        public MediaItem[] MenuItemMediaItem {
            get;
            set;
        }
    }
    
}
