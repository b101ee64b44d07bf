/*
 * Identifies one media item by Guid and gives its display type as free text;
 * ComponentCategoryMediaItems and MenuItemMediaItems both hold arrays of it.
 */
namespace Melvavel.RenrotecAdapter_v_1_0.Renrotec.Integration.DTO.WebOrdering
{
    using System;
    using System.Runtime.Serialization;
    

    [SerializableAttribute()]
    [DataContractAttribute()]
    public class MediaItem {
        [DataMemberAttribute()]
        public System.Guid MediaItemId { get; set; }
        [DataMemberAttribute()]
        public string MediaDisplayType { get; set; }
    }
    
}
