/*
 * Promotion record for an account. It holds a date range and a separate time range, each in
 * DateTime values, a promo type and a display event type, and a delay in seconds. It has optional
 * targets, a menu item or a menu item category, plus an external URL, general promo text and
 * attached media items.
 */
namespace Melvavel.RenrotecAdapter_v_1_0.Renrotec.Integration.DTO.Configuration
{
    using System;
    using System.Collections.Generic;

    using Melvavel.RenrotecAdapter_v_1_0.Renrotec.Integration.DTO.MenuItems;

    public class PromoItem
    {
        public Guid PromoItemId { get; set; }

        public string Name { get; set; }

        public string Description { get; set; }

        public DateTime StartDate { get; set; }

        public DateTime EndDate { get; set; }

        /// <summary>
        /// StartTime and EndTime are full DateTime values kept apart from StartDate and EndDate, so
        /// the window is stored as two ranges.
        /// </summary>
        public DateTime StartTime { get; set; }

        public DateTime EndTime { get; set; }

        public Guid PromoTypeId { get; set; }

        public Guid PromoDisplayEventTypeId { get; set; }

        public int DelaySeconds { get; set; }

        public Guid? MenuItemId { get; set; }

        public Guid? MenuItemCategoryId { get; set; }

        public string ExternalUrl { get; set; }

        public Guid AccountId { get; set; }

        public string GeneralPromoText { get; set; }

        public virtual PromoType PromoType { get; set; }

        public virtual PromoDisplayEventType PromoDisplayEventType { get; set; }

        public virtual ICollection<MediaItem> MediaItems { get; set; }
    }
}
