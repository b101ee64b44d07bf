/*
 * Two media link contracts for promos. The full PromoMediaItem joins a promo item and a media
 * item, with a display type id. The collapsed form holds only the media id and a display type
 * string.
 */
using System;
using System.Runtime.Serialization;

namespace Melvavel.RenrotecAdapter_v_1_0.Renrotec.Integration.DTO.MenuCache.Composite
{
    [Serializable]
    [DataContract]
    public class PromoMediaItem
    {
        [DataMember]
        public Guid PromoMediaItemId { get; set; }
        [DataMember]
        public Guid PromoItemId { get; set; }
        [DataMember]
        public Guid MediaItemId { get; set; }
        [DataMember]
        public Guid MediaDisplayTypeId { get; set; }
    }

    [Serializable]
    [DataContract]
    public class CollapsedPromoMediaItem
    {
        [DataMember]
        public Guid MediaItemId { get; set; }

        [DataMember]
        public string MediaDisplayType { get; set; }
    }
}
