/*
 * Holds one site's settings as plain data, with data annotation attributes marking the key,
 * foreign keys and unmapped members. The only computed member, DefaultTaxRatePercent, is NotMapped
 * and reads and writes the stored DefaultTaxRate scaled by 100, so setting either side changes the
 * stored rate.
 */
namespace Melvavel.RenrotecAdapter_v_1_0.Renrotec.Integration.DTO.Sites
{
    using System;
    using System.Collections.Generic;


    using System.ComponentModel.DataAnnotations;
    using System.ComponentModel.DataAnnotations.Schema;

    public class Site
    {
        [Key]
        public Guid SiteId { get; set; }
        public string Name { get; set; }
        public int Number { get; set; }
        public string Address1 { get; set; }
        public string Address2 { get; set; }
        public string City { get; set; }
        public string State { get; set; }
        public string Zip { get; set; }
        public string CountryCode { get; set; }
        public string Phone { get; set; }
        public DateTime StartOfBusinessTime { get; set; }
        public string StartOfBusinessWeek { get; set; }
        public TimeSpan? KitchenOpenTime { get; set; }
        public TimeSpan? KitchenCloseTime { get; set; }
        public int? VolumeTime { get; set; }
        public DateTime? PayPeriodStartDate { get; set; }
        public TimeSpan? PayPeriodStartTime { get; set; }
        public string WSEndpointAddress { get; set; }

        /// <summary>
        /// Percentage form of tax (i.e. 8.250), While DefaultTaxRate is the fraction form (i.e. 0.08250)
        /// </summary>
        [NotMapped]
        public double? DefaultTaxRatePercent
        {
            get
            {
                return Convert.ToDouble(DefaultTaxRate * 100);
            }
            set
            {
                // Example: setting 8.25 stores 0.0825. Setting null stores 0, as Convert.ToDecimal
                // turns null into 0, so the rate cannot be reset to null through this property.
                DefaultTaxRate = Convert.ToDecimal(value / 100);
            }
        }
        /// <summary>
        /// Fraction amount of tax of type decimal (i.e. 0.08250), While DefaultTaxRatePercent is the percentage form (i.e. 8.250)
        /// </summary>
        public decimal? DefaultTaxRate { get; set; }

        public bool? CacheMenuData { get; set; }

        public bool EnableSeatNumber { get; set; }
        public bool OneWeekPayPeriod { get; set; }

        [ForeignKey("Printer")]
        public Guid? TimeClockPrinterId { get; set; }

        [ForeignKey("Concept")]
        public Guid ConceptId { get; set; }
        public Guid? DeviceId { get; set; }

        public Guid AccountId { get; set; }

        /// <summary>
        /// Child media rows; each SiteMediaItem also carries the SiteId and a back reference to its
        /// Site.
        /// </summary>
        public virtual ICollection<SiteMediaItem> SiteMediaItems { get; set; }
    }
}
