/*
 * Describes a promotion with a date window and a time window, a promo type, a display event type,
 * a delay in seconds, an optional menu item or category target and an external URL. It also holds
 * the PromoMediaItem rows that attach media to it.
 */
using System;
using System.Collections.Generic;

namespace Renrotec.Reporting.Domain.DTO.Entities
{
    
    public partial class PromoItem
    {
        public PromoItem()
        {
            // Starting with an empty list lets media links be added right after construction.
            this.PromoMediaItems = new List<PromoMediaItem>();
        }
    
        public System.Guid PromoItemId { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        /// <summary>
        /// Dates and times are four separate DateTime values; nothing here checks that an end
        /// follows its start.
        /// </summary>
        public System.DateTime StartDate { get; set; }
        public System.DateTime EndDate { get; set; }
        public System.DateTime StartTime { get; set; }
        public System.DateTime EndTime { get; set; }
        public System.Guid PromoTypeId { get; set; }
        public System.Guid PromoDisplayEventTypeId { get; set; }
        public int DelaySeconds { get; set; }
        /// <summary>
        /// Both targets are nullable, so a promo may point at an item, a category, both or neither.
        /// </summary>
        public Nullable<System.Guid> MenuItemId { get; set; }
        public Nullable<System.Guid> MenuItemCategoryId { get; set; }
        public string ExternalUrl { get; set; }
        public System.Guid AccountId { get; set; }
    
        public virtual PromoDisplayEventType PromoDisplayEventType { get; set; }
        public virtual PromoType PromoType { get; set; }
        public virtual ICollection<PromoMediaItem> PromoMediaItems { get; set; }
    }

}
