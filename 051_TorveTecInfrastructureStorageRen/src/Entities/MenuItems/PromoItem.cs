/*
 * Defines promotions and their media. PromoItem holds a date and time window, a delay in seconds
 * and optional menu item, category or external URL targets. PromoMediaItem attaches media items to
 * a promotion through PromoItemId.
 */
using System;
using System.Runtime.Serialization;

namespace TorveTec.Infrastructure.Storage.Renrotec.Entities.MenuItems
{
    [DataContract]
    public class PromoItem : Entity
    {
        [DataMember]
        public Guid PromoItemId { get; set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public string Description { get; set; }

        [DataMember]
        public DateTime StartDate { get; set; }
        /// <summary>
        /// StartTime, EndTime, PromoTypeId and PromoDisplayEventTypeId lack DataMember, so
        /// DataContract serialization sends the dates but not the times or the type keys.
        /// </summary>
        public DateTime StartTime { get; set; }
        [DataMember]
        public DateTime EndDate { get; set; }
        public DateTime EndTime { get; set; }
        [DataMember]
        public int DelaySeconds { get; set; }

        [DataMember]
        public Guid? MenuItemId { get; set; }
        [DataMember]
        public Guid? MenuItemCategoryId { get; set; }

        [DataMember]
        public string ExternalUrl { get; set; }

        public Guid PromoTypeId { get; set; }
        public Guid PromoDisplayEventTypeId { get; set; }
    }

    public class PromoMediaItem : Entity
    {
        public Guid PromoMediaItemId { get; set; }
        public Guid PromoItemId { get; set; }
        public Guid MediaItemId { get; set; }
        public Guid MediaDisplayTypeId { get; set; }
    }
}
