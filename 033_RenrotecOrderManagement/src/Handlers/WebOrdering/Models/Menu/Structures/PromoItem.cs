/*
 * A promotion pointing at a media item, menu item or category by string id, with a date range, a
 * delay and int type codes.
 */
using System;

namespace Renrotec.OrderManagement.Handlers.WebOrdering.Models.Menu.Structures
{
    public class PromoItem
    {
        public int DelaySeconds { get; set; }
        public string Description { get; set; }
        /// <summary>
        /// Dates are DateTime while times are strings, so joining them needs parsing.
        /// </summary>
        public DateTime EndDate { get; set; }
        public string EndTime { get; set; }
        public string ExternalUrl { get; set; }
        public string MediaItemId { get; set; }
        public string MenuItemCategoryId { get; set; }
        public string MenuItemId { get; set; }
        public string Name { get; set; }
        public int PromoDisplayEventType { get; set; }
        public Guid PromoItemId { get; set; }
        public int PromoType { get; set; }
        public DateTime StartDate { get; set; }
        public string StartTime { get; set; }
    }
}
