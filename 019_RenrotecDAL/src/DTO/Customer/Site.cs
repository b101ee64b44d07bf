/*
 * Data-contract description of a site: address, contact details, business-day and kitchen times,
 * an optional default tax rate, and its area memberships and opening hours. Customers has no
 * DataMember, so a site's customer list is not written by data-contract serialization even when
 * loaded, while AreaSites and SiteHours are.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Renrotec.DAL.DTO.Customer
{
    [DataContract, Serializable]
    public class Site
    {
        [DataMember]
        public virtual System.Guid SiteId { get; set; }

        [DataMember]
        public virtual string Name { get; set; }

        [DataMember]
        public virtual string Address1 { get; set; }

        [DataMember]
        public virtual string Address2 { get; set; }

        [DataMember]
        public virtual string City { get; set; }

        [DataMember]
        public virtual string State { get; set; }

        [DataMember]
        public virtual string Zip { get; set; }

        [DataMember]
        public virtual string CountryCode { get; set; }

        [DataMember]
        public virtual string PhoneNumber { get; set; }

        [DataMember]
        public virtual DateTime StartOfBusinessTime { get; set; }

        [DataMember]
        public virtual string StartOfBusinessWeek { get; set; }

        [DataMember]
        public virtual DateTime KitchenOpenTime { get; set; }

        [DataMember]
        public virtual DateTime KitchenCloseTime { get; set; }

        [DataMember]
        public virtual int VolumeTime { get; set; }

        /// <summary>
        /// Nullable, so a site can have no default rate at all.
        /// </summary>
        [DataMember]
        public decimal? DefaultTaxRate { get; set; }

        /// <summary>
        /// Backing field for Customers; null until assigned.
        /// </summary>
        private System.Collections.Generic.List<Renrotec.DAL.DTO.Customer.Customer> _customers;
        public virtual System.Collections.Generic.List<Renrotec.DAL.DTO.Customer.Customer> Customers { get { return _customers; } set { _customers = value; } }

        /// <summary>
        /// No constructor creates AreaSites or SiteHours, so both are null unless set.
        /// </summary>
        [DataMember]
        public virtual System.Collections.Generic.List<Renrotec.DAL.DTO.Customer.AreaSite> AreaSites { get; set; }

        [DataMember]
        public virtual System.Collections.Generic.List<Renrotec.DAL.DTO.Sites.SiteHour> SiteHours { get; set; }
    }
}
