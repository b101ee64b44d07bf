/*
 * Holds a promo's media as a list of the collapsed form, each entry with a media id and a display
 * type string. The list starts empty, and SetList puts the caller's list in place without copying
 * it.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Melvavel.RenrotecAdapter_v_1_0.Renrotec.Integration.DTO.MenuCache.Composite
{
    [Serializable]
    [DataContract]
    public class PromoMediaItems : ICompositeEntity<CollapsedPromoMediaItem>
    {
        public PromoMediaItems()
        {
            PromoMediaItem = new List<CollapsedPromoMediaItem>();
        }

        public void SetList(List<CollapsedPromoMediaItem> l)
        {
            PromoMediaItem = l;
        }
        [DataMember]
        public List<CollapsedPromoMediaItem> PromoMediaItem { get; set; }
        
    }
}
