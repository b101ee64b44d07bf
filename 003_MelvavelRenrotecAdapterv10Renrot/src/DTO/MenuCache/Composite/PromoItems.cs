/*
 * Holds the list of full promo items. The list starts empty, and SetList replaces the reference
 * with the caller's list, sharing it rather than copying it.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Melvavel.RenrotecAdapter_v_1_0.Renrotec.Integration.DTO.MenuCache.Composite
{
    [Serializable]
    [DataContract]
    public class PromoItems : ICompositeEntity<PromoItem>
    {
        public PromoItems()
        {
            PromoItem = new List<PromoItem>();
        }

        public void SetList(List<PromoItem> l)
        {
            PromoItem = l;
        }
        [DataMember]
        public List<PromoItem> PromoItem { get; set; }

    }
}
