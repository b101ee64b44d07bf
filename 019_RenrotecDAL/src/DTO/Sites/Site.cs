/*
 * Holds a site's identity, address, business-day timing, pay-period settings and hours, with the
 * hours held in SiteHours. The constructor sets the eight name, address and phone strings to
 * empty, but BclTimeZoneId, StartOfBusinessWeek and TextMessagePhoneNumber stay null.
 * DataContractSerializer does not run constructors, so strings absent from a payload come back
 * null, even the initialized ones. FirstDayOfBusinessWeek and IsDispatchDashboardEnabled have no
 * DataMember and are left out of DataContract output.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Renrotec.DAL.DTO.Sites
{
    [Serializable]
    [DataContract]
    public class Site
    {
        public Site()
        {
            Name = string.Empty;
            Address1 = string.Empty;
            Address2 = string.Empty;
            City = string.Empty;
            State = string.Empty;
            Zip = string.Empty;
            CountryCode = string.Empty;
            PhoneNumber = string.Empty;
        }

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

        [DataMember]
        public DateTime StartOfBusinessTime { get; set; }

        /// <summary>
        /// Stored as text and parsed by FirstDayOfBusinessWeek, so it must hold a value that
        /// Enum.Parse accepts for DayOfWeek.
        /// </summary>
        [DataMember]
        public string StartOfBusinessWeek { get; set; }

        [DataMember]
        public DateTime KitchenOpenTime { get; set; }

        [DataMember]
        public DateTime KitchenCloseTime { get; set; }

        [DataMember]
        public int VolumeTime { get; set; }

        [DataMember]
        public Guid? TimeClockPrinterId { get; set; }

        [DataMember]
        public DateTime PayPeriodStartDate { get; set; }

        [DataMember]
        public DateTime PayPeriodStartTime { get; set; }

        [DataMember]
        public Guid? DeviceId { get; set; }

        [DataMember]
        public decimal? DefaultTaxRate { get; set; }

        [DataMember]
        public bool EnableSeatNumber { get; set; }

        /// <summary>
        /// The constructor does not create this list, so it is null until assigned.
        /// </summary>
        [DataMember]
        public virtual List<SiteHour> SiteHours { get; set; }

        [DataMember]
        public bool OneWeekPayPeriod { get; set; }

        [DataMember]
        public int Number { get; set; }

        public DayOfWeek FirstDayOfBusinessWeek
        {
            get
            {
               
                // This Enum.Parse overload is case-sensitive. "Monday" parses, "monday" throws
                // ArgumentException, and a number string such as "1" gives Monday. Null, the value
                // the constructor leaves, throws ArgumentNullException.
                return (DayOfWeek)System.Enum.Parse(typeof(DayOfWeek),StartOfBusinessWeek);
                
            }

        }

        public bool IsDispatchDashboardEnabled { get; set; }

        [DataMember]
        public string TextMessagePhoneNumber { get; set; }

        public override string ToString()
        {
            // Appends each label and value with no separator, so the output runs together, as in
            // "Name: XAddress1: Y". Only these nine fields appear.
            System.Text.StringBuilder message = new System.Text.StringBuilder();
            message.AppendFormat("SiteId: {0}", SiteId);
            message.AppendFormat("Name: {0}", Name);
            message.AppendFormat("Address1: {0}", Address1);
            message.AppendFormat("Address2: {0}", Address2);            
            message.AppendFormat("City: {0}", City);
            message.AppendFormat("State: {0}", State);
            message.AppendFormat("Zip: {0}", Zip);
            message.AppendFormat("CountryCode: {0}", CountryCode); 
            message.AppendFormat("PhoneNumber: {0}", PhoneNumber); 
            return message.ToString();
        }
    }
}
