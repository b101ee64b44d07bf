/*
 * Names one menu media item by Guid and gives its display type as free text; it has the same shape
 * as MediaItem but is a distinct contract type.
 */
namespace Melvavel.RenrotecAdapter_v_1_0.Renrotec.Integration.DTO.WebOrdering
{
    using System;
    using System.Runtime.Serialization;
    

    [SerializableAttribute()]
    [DataContractAttribute()]
    public class MenuMediaItem {
        [DataMemberAttribute()]
        public System.Guid MediaItemId { get; set; }
        [DataMemberAttribute()]
        public string MediaDisplayType { get; set; }
    }
    
}
