/*
 * Site details for ordering: address and phone, time zone id, kitchen hours, volume time, default
 * tax rate and menu, plus weekly hours and the allowed payment option and area ids.
 * WebOrderingSiteHour, defined alongside, holds one named span of hours for a day of the week.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Renrotec.OrderManagement.Data.WebOrdering
{
    [Serializable]
    [DataContract]
    public class WebOrderingSiteInfo
    {
        [DataMember]
        public Guid SiteId { get; set; }
        [DataMember]
        public string Name { get; set; }
        [DataMember]
        public string Address1 { get; set; }
        [DataMember]
        public string Address2 { get; set; }
        [DataMember]
        public string City { get; set; }
        [DataMember]
        public string State { get; set; }
        [DataMember]
        public string Zip { get; set; }
        [DataMember]
        public string CountryCode { get; set; }
        [DataMember]
        public string PhoneNumber { get; set; }
        [DataMember]
        public string BclTimeZoneId { get; set; }
        /// <summary>
        /// Kitchen open and close are full DateTime values; this class does not tie them to the
        /// time zone id.
        /// </summary>
        [DataMember]
        public DateTime KitchenOpenTime { get; set; }
        [DataMember]
        public DateTime KitchenCloseTime { get; set; }
        [DataMember]
        public int VolumeTime { get; set; }
        [DataMember]
        public decimal? DefaultTaxRate { get; set; }
        [DataMember]
        public Guid? DefaultWebOrderingMenuId { get; set; }
        /// <summary>
        /// Virtual, so a derived class can override it; no other member here is virtual.
        /// </summary>
        [DataMember]
        public virtual List<WebOrderingSiteHour> SiteHours { get; set; }
        [DataMember]
        public Guid[] WebOrderingPaymentOptions { get; set; }
        [DataMember]
        public Guid[] WebOrderingAreas { get; set; }
        [DataMember]
        public string ServerVersion { get; set; }
    }

    [Serializable]
    [DataContract]
    public class WebOrderingSiteHour
    {
        /// <summary>
        /// The day is stored as a short, with no range checked here.
        /// </summary>
        [DataMember]
        public short DayOfWeek { get; set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public DateTime StartTime { get; set; }

        [DataMember]
        public DateTime EndTime { get; set; }
    }
}
