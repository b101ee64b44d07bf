/*
 * Defines promotions and their media. PromoItem is the serialized record with a date range, a
 * delay, an optional target menu item or category, and type codes; PromoItems wraps a list of them
 * for SetList. PromoMediaItem links a promotion to a media item and display type by id.
 * CollapsedPromoMediaItem, held by PromoMediaItems, keeps the media id and names the display type
 * as a string.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Renrotec.WinApi.DTO.MenuCache.Composite
{
    public class PromoItems : ICompositeEntity<PromoItem>
    {
        public PromoItems()
        {
            this.PromoItem = new List<PromoItem>();
        }
        #region ICompositeEntity<PromoItem> Members

        public void SetList(List<PromoItem> l)
        {
            this.PromoItem = l;
        }

        public List<PromoItem> PromoItem { get; set; }

        #endregion
    }
    [DataContract]
    public class PromoItem
    {
        public PromoItem() { }
        [DataMember]
        public System.Guid PromoItemId { get; set; }
        [DataMember]
        public string Name { get; set; }
        [DataMember]
        public string Description { get; set; }
        [DataMember]
        public System.DateTime StartDate { get; set; }
        [DataMember]
        public System.DateTime EndDate { get; set; }
        [DataMember]
        public int DelaySeconds { get; set; }
        /// <summary>
        /// Both targets are nullable, so a promotion may point at a menu item, a category, both or
        /// neither.
        /// </summary>
        [DataMember]
        public Guid? MenuItemId { get; set; }
        [DataMember]
        public Guid? MenuItemCategoryId { get; set; }
        [DataMember]
        public string ExternalUrl { get; set; }
        /// <summary>
        /// These two Guid type ids lack DataMember and are not serialized; the integer PromoType
        /// and PromoDisplayEventType below are sent instead.
        /// </summary>
        public System.Guid PromoTypeId { get; set; }
        public System.Guid PromoDisplayEventTypeId { get; set; }
        /// <summary>
        /// Start and end times are kept as strings and written under the names StartTime and
        /// EndTime rather than the property names.
        /// </summary>
        [DataMember(Name="StartTime")]
        public string StartTimeString { get; set; }
        [DataMember(Name = "EndTime")]
        public string EndTimeString { get; set; }
        [DataMember]
        public int PromoType { get; set; }
        [DataMember]
        public int PromoDisplayEventType { get; set; }
        [DataMember]
        public Guid MediaItemId { get; set; }
    
    }
    public class CollapsedPromoItem
    {
        public System.Guid PromoItemId { get; set; }
    }

    public class PromoMediaItems : ICompositeEntity<CollapsedPromoMediaItem>
    {
        public PromoMediaItems()
        {
            this.PromoMediaItem = new List<CollapsedPromoMediaItem>();
        }
        #region ICompositeEntity<CollapsedPromoMediaItem> Members

        public void SetList(List<CollapsedPromoMediaItem> l)
        {
            this.PromoMediaItem = l;
        }

        public List<CollapsedPromoMediaItem> PromoMediaItem { get; set; }

        #endregion
    }

    public class PromoMediaItem
    {
        public System.Guid PromoMediaItemId { get; set; }
        public System.Guid PromoItemId { get; set; }
        public System.Guid MediaItemId { get; set; }
        public System.Guid MediaDisplayTypeId { get; set; }
    }

    public class CollapsedPromoMediaItem
    {
        public System.Guid MediaItemId { get; set; }
        public string MediaDisplayType { get; set; }
    
    }
}
