/*
 * Contracts for promotional items. The full PromoItem carries dates, time strings, an optional
 * target menu item or category, a media id and text. CollapsedPromoItem carries only the id.
 */
using System;
using System.Runtime.Serialization;

namespace Melvavel.RenrotecAdapter_v_1_0.Renrotec.Integration.DTO.MenuCache.Composite
{
    [Serializable]
    [DataContract]
    public class PromoItem
    {
        public PromoItem()
        {
        }

        [DataMember]
        public Guid PromoItemId { get; set; }
        [DataMember]
        public string Name { get; set; }
        [DataMember]
        public string Description { get; set; }
        [DataMember]
        public DateTime StartDate { get; set; }
        [DataMember]
        public DateTime EndDate { get; set; }
        [DataMember]
        public int DelaySeconds { get; set; }
        [DataMember]
        public Guid? MenuItemId { get; set; }
        [DataMember]
        public Guid? MenuItemCategoryId { get; set; }
        [DataMember]
        public string ExternalUrl { get; set; }
        /// <summary>
        /// These two Guid properties have no DataMember attribute, so they stay out of the data
        /// contract form. There, the int fields PromoType and PromoDisplayEventType appear instead.
        /// </summary>
        public Guid PromoTypeId { get; set; }
        public Guid PromoDisplayEventTypeId { get; set; }
        /// <summary>
        /// The Name setting makes this property serialize under the element name StartTime, while
        /// code uses StartTimeString. EndTimeString below maps to EndTime in the same way.
        /// </summary>
        [DataMember(Name = "StartTime")]
        public string StartTimeString { get; set; }
        
        [DataMember(Name = "EndTime")]
        public string EndTimeString { get; set; }
        [DataMember]
        public int PromoType { get; set; }
        [DataMember]
        public int PromoDisplayEventType { get; set; }

        [DataMember]
        public Guid MediaItemId { get; set; }

        [DataMember]
        public string GeneralPromoText { get; set; }
    }
    [Serializable]
    [DataContract]
    public class CollapsedPromoItem
    {
        [DataMember]
        public Guid PromoItemId { get; set; }
    }
}
