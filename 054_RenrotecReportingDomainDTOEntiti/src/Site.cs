/*
 * Describes a site: its address and phone, business start time and week, kitchen hours, default
 * tax rate, web service endpoint, pay period start and number. It holds collections of area links,
 * menu item components, serving options, pricing level junctions, printers, site hours and menu
 * items. The constructor fills every collection, while the single Device and Printer navigations
 * stay null until assigned.
 */
using System;
using System.Collections.Generic;

namespace Renrotec.Reporting.Domain.DTO.Entities
{

    public partial class Site
    {
        public Site()
        {
            // Each of the seven collections starts as an empty List, so code can add to or
            // enumerate them on a new Site without null checks.
            this.AreaSites = new List<AreaSite>();
            this.MenuItemComponents = new List<MenuItemComponent>();
            this.MenuItemComponentServingOptions = new List<MenuItemComponentServingOption>();
            this.PricingLevelJunctions = new List<PricingLevelJunction>();
            this.Printers = new List<Printer>();
            this.SiteHours = new List<SiteHour>();
            this.MenuItems = new List<MenuItem>();
        }


        public System.Guid SiteId { get; set; }
        public string Name { get; set; }
        public string Address1 { get; set; }
        public string Address2 { get; set; }
        public string City { get; set; }
        public string State { get; set; }
        public string Zip { get; set; }
        public string CountryCode { get; set; }
        public string Phone { get; set; }
        /// <summary>
        /// StartOfBusinessTime is a full DateTime while StartOfBusinessWeek is a string; this class
        /// does not convert between them.
        /// </summary>
        public System.DateTime StartOfBusinessTime { get; set; }
        public string StartOfBusinessWeek { get; set; }
        public Nullable<System.DateTime> KitchenOpenTime { get; set; }
        public Nullable<System.DateTime> KitchenCloseTime { get; set; }
        public int VolumeTime { get; set; }
        /// <summary>
        /// DeviceId and the Device navigation are separate auto-properties, so setting one does not
        /// update the other.
        /// </summary>
        public Nullable<System.Guid> DeviceId { get; set; }
        public Nullable<decimal> DefaultTaxRate { get; set; }
        public Nullable<System.Guid> ConceptId { get; set; }
        public string WSEndpointAddress { get; set; }
        public Nullable<System.Guid> AccountId { get; set; }
        public Nullable<System.Guid> TimeClockPrinterId { get; set; }
        public Nullable<System.DateTime> PayPeriodStartDate { get; set; }
        public Nullable<System.DateTime> PayPeriodStartTime { get; set; }
        public int Number { get; set; }

        public virtual ICollection<AreaSite> AreaSites { get; set; }
        public virtual Device Device { get; set; }
        public virtual ICollection<MenuItemComponent> MenuItemComponents { get; set; }
        public virtual ICollection<MenuItemComponentServingOption> MenuItemComponentServingOptions { get; set; }
        public virtual ICollection<PricingLevelJunction> PricingLevelJunctions { get; set; }
        public virtual ICollection<Printer> Printers { get; set; }
        /// <summary>
        /// Printer is a single reference alongside the Printers collection; nothing in this class
        /// ties it to TimeClockPrinterId.
        /// </summary>
        public virtual Printer Printer { get; set; }
        public virtual ICollection<SiteHour> SiteHours { get; set; }
        public virtual ICollection<MenuItem> MenuItems { get; set; }

    }

}
