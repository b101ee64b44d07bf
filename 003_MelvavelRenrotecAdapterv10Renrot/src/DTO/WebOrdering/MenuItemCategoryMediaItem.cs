/*
 * Names one media item by Guid and gives its display type as free text. It has the same shape as
 * MediaItem but is a separate contract type, so the two are not interchangeable.
 */
namespace Melvavel.RenrotecAdapter_v_1_0.Renrotec.Integration.DTO.WebOrdering
{
    using System;
    using System.Runtime.Serialization;
    [SerializableAttribute()]
    [DataContractAttribute()]
    public class MenuItemCategoryMediaItem {
        
        [DataMemberAttribute()]
        public string MediaDisplayType {
            get;
            set;
        }

        [DataMemberAttribute()]
        public System.Guid MediaItemId {
            get;
            set;
        }
    }
    
}
