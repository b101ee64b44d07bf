/*
 * Holds one site's address and phone, its business day and kitchen hours, pay period settings, an
 * optional default tax rate, optional device and printer keys, and the AreaSite rows that tie
 * areas to it.
 */
using System;
using System.Collections.Generic;

namespace TorveTec.Infrastructure.Storage.Renrotec.Entities.Configuration
{
    public class Site : Entity
    {
        public Site()
        {
            // Starts AreaSites empty, so rows can be added to a new Site without a null check.
            AreaSites = new List<AreaSite>();
        }

        public Guid SiteId { get; set; }
        public string Name { get; set; }
        public string Address1 { get; set; }
        public string Address2 { get; set; }
        public string City { get; set; }
        public string State { get; set; }
        public string Zip { get; set; }
        public string CountryCode { get; set; }
        public string Phone { get; set; }
        /// <summary>
        /// A full DateTime, unlike the TimeSpan kitchen and pay period times, while
        /// StartOfBusinessWeek is a string.
        /// </summary>
        public DateTime StartOfBusinessTime { get; set; }
        public string StartOfBusinessWeek { get; set; }
        public TimeSpan? KitchenOpenTime { get; set; }
        public TimeSpan? KitchenCloseTime { get; set; }
        public int VolumeTime { get; set; }
        public Guid? DeviceId { get; set; }
        public decimal? DefaultTaxRate { get; set; }
        public Guid? TimeClockPrinterId { get; set; }
        public DateTime? PayPeriodStartDate { get; set; }
        public TimeSpan? PayPeriodStartTime { get; set; }

        public virtual ICollection<AreaSite> AreaSites { get; set; }

        public bool OneWeekPayPeriod { get; set; }
    }
}
