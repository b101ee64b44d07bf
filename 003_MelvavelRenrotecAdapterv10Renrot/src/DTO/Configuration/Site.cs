/*
 * Site record holding an address and phone, business-day settings, kitchen hours, pay-period
 * settings and flags for menu caching and seat numbers. It belongs to a Concept by ConceptId. It
 * links to areas, devices, users, site hours, system settings and payment options through
 * navigation collections, and may name a time-clock printer.
 */
namespace Melvavel.RenrotecAdapter_v_1_0.Renrotec.Integration.DTO.Configuration
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel.DataAnnotations;
    using System.ComponentModel.DataAnnotations.Schema;

    using Melvavel.RenrotecAdapter_v_1_0.Renrotec.Integration.DTO.MenuItems;

    public class Site
    {
        /// <summary>
        /// The constructor creates nothing, so every collection on a new Site is null until
        /// assigned or loaded.
        /// </summary>
        public Site()
        {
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
        /// The business-day start is a DateTime, but the week start is text, and the kitchen open
        /// and close times are text as well; read each in the form it is stored.
        /// </summary>
        public DateTime StartOfBusinessTime { get; set; }
        public string StartOfBusinessWeek { get; set; }

        public string KitchenOpenTime { get; set; }

        public string KitchenCloseTime { get; set; }

        public int VolumeTime { get; set; }

        /// <summary>
        /// DefaultTaxRate is nullable, so a site may have no default rate at all.
        /// </summary>
        public decimal? DefaultTaxRate { get; set; }

        public bool CacheMenuData { get; set; }

        public bool EnableSeatNumber { get; set; }

        /// <summary>
        /// Optional key paired with the TimeClockPrinter navigation property; PayPeriodStartDate
        /// and PayPeriodStartTime below are likewise optional.
        /// </summary>
        public Guid? TimeClockPrinterId { get; set; }

        public DateTime? PayPeriodStartDate { get; set; }

        public DateTime? PayPeriodStartTime { get; set; }

        public Guid ConceptId { get; set; }

        public bool OneWeekPayPeriod { get; set; }

        public int Number { get; set; }

        public virtual Concept Concept { get; set; }

        public virtual ICollection<Area> Areas { get; set; }

        public virtual ICollection<Device> Devices { get; set; }

        public virtual ICollection<User> Users { get; set; }

        public virtual Printer TimeClockPrinter { get; set; }

        public virtual ICollection<SiteHour> SiteHours { get; set; }

        public virtual ICollection<SystemSetting> SystemSettings { get; set; }

        public virtual ICollection<PaymentOption> PaymentOptions { get; set; }
    }
}
