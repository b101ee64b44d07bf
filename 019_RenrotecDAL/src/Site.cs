/*
 * Site entity holding name, address and contact fields, business-day and pay-period settings, an
 * optional device link, and child rows such as hours, routes, transactions and time-card sessions.
 * The constructor seeds each child collection, so a new Site can take children before it is saved.
 */
namespace Renrotec.DAL
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel.DataAnnotations;
    
public class Site
{

    /// <summary>
    /// Each collection starts as an empty HashSet, so adding children to a new instance never meets
    /// a null collection. The single references Device and Printer stay null until set.
    /// </summary>
    public Site()
    {

        this.AreaSites = new HashSet<AreaSite>();

        this.SiteHours = new HashSet<SiteHour>();

        this.SiteMenuItemLocationRoutes = new HashSet<SiteMenuItemLocationRoute>();

        this.ComponentSiteLocationRoutes = new HashSet<ComponentSiteLocationRoute>();

        this.SiteTransactions = new HashSet<SiteTransaction>();

        this.TimeCardSessions = new HashSet<TimeCardSession>();

    }


    public System.Guid SiteId { get; set; }

    /// <summary>
    /// Required with StringLength(50) means validation rejects a missing name or one longer than 50
    /// characters. The same pair governs the required address fields below.
    /// </summary>
    [Required]
    [StringLength(50)]
    public string Name { get; set; }

    [Required]
    [StringLength(50)]
    public string Address1 { get; set; }

    [StringLength(50)]
    public string Address2 { get; set; }

    [Required]
    [StringLength(50)]
    public string City { get; set; }

    [Required]
    [StringLength(50)]
    public string State { get; set; }

    [Required]
    [StringLength(50)]
    public string Zip { get; set; }

    [StringLength(50)]
    public string CountryCode { get; set; }

    [StringLength(50)]
    public string Phone { get; set; }

    /// <summary>
    /// Not nullable, unlike the kitchen open and close times, so every site carries a value.
    /// </summary>
    public System.DateTime StartOfBusinessTime { get; set; }

    [Required]
    [StringLength(100)]
    public string StartOfBusinessWeek { get; set; }

    public Nullable<System.DateTime> KitchenOpenTime { get; set; }

    public Nullable<System.DateTime> KitchenCloseTime { get; set; }

    public int VolumeTime { get; set; }

    /// <summary>
    /// Optional Guid; null means no device id is stored.
    /// </summary>
    public Nullable<System.Guid> DeviceId { get; set; }

    public string TimeZoneId { get; set; }

    /// <summary>
    /// Stored as a numeric column; null means no default rate is set.
    /// </summary>
    [System.ComponentModel.DataAnnotations.Schema.Column(TypeName = "numeric")]
    public Nullable<decimal> DefaultTaxRate { get; set; }

    public Nullable<System.Guid> TimeClockPrinterId { get; set; }

    public Nullable<System.DateTime> PayPeriodStartDate { get; set; }

    public Nullable<System.DateTime> PayPeriodStartTime { get; set; }

    public bool EnableSeatNumber { get; set; }

    public bool OneWeekPayPeriod { get; set; }

    public int Number { get; set; }



    public virtual ICollection<AreaSite> AreaSites { get; set; }

    public virtual Device Device { get; set; }

    public virtual Printer Printer { get; set; }

    public virtual ICollection<SiteHour> SiteHours { get; set; }

    public virtual ICollection<SiteMenuItemLocationRoute> SiteMenuItemLocationRoutes { get; set; }

    public virtual ICollection<ComponentSiteLocationRoute> ComponentSiteLocationRoutes { get; set; }

    public virtual ICollection<SiteTransaction> SiteTransactions { get; set; }

    public virtual ICollection<TimeCardSession> TimeCardSessions { get; set; }

    public bool IsDispatchDashboardEnabled { get; set; }

    public string TextMessagePhoneNumber { get; set; }

}

}
