/*
 * Data contracts for a media reference: the full form adds a display type string to the id, and
 * the compressed form carries only the id.
 */
namespace Melvavel.RenrotecAdapter_v_1_0.Renrotec.Integration.DTO.WebOrderingMenu.Structures
{
    using System;

    [Serializable]
    [System.Runtime.Serialization.DataContract]
    public class MediaItem
    {
        [System.Runtime.Serialization.DataMember]
        public Guid MediaItemId { get; set; }
        [System.Runtime.Serialization.DataMember]
        public string MediaDisplayType { get; set; }
    }

    [Serializable]
    [System.Runtime.Serialization.DataContract]
    public class MediaItemCompressed
    {
        [System.Runtime.Serialization.DataMember]
        public Guid MediaItemId { get; set; }
    }
}
