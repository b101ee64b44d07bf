/*
 * Links a customer to a site with a PreferenceOrder ranking, as a data-contract row keyed by
 * CustomerSiteId.
 */
using System;
using System.Runtime.Serialization;

namespace Renrotec.DAL.DTO.Customer
{
    [DataContract, Serializable]
    public class CustomerSite
    {
        private System.Guid _customerId;
        private Renrotec.DAL.DTO.Customer.Customer _customer;

        [DataMember]
        public virtual System.Guid CustomerSiteId { get; set; }

        [DataMember]
        public virtual System.Guid CustomerId
        {
            get { return _customerId; }
            set { _customerId = value; }
        }

        [DataMember]
        public virtual System.Guid SiteId { get; set; }

        [DataMember]
        public virtual int PreferenceOrder { get; set; }

        public virtual byte[] Timestamp { get; set; }

        /// <summary>
        /// Not a DataMember. Setting it does not change CustomerId, nor the reverse, so the caller
        /// keeps the reference and the id matching.
        /// </summary>
        public virtual Renrotec.DAL.DTO.Customer.Customer Customer
        {
            get { return _customer; }
            set { _customer = value; }
        }
        public CustomerSite()
        {
        }
    }
}
