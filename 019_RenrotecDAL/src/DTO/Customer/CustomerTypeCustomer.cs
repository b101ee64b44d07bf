/*
 * Join row pairing one customer with one customer type, holding both the foreign-key ids and the
 * object references. Every setter is a plain field write: assigning Customer or CustomerType does
 * not change CustomerId or CustomerTypeId, nor the reverse, so callers keep each pair consistent.
 */
using System;
using System.Runtime.Serialization;

namespace Renrotec.DAL.DTO.Customer
{
    /// <summary>
    /// No property has DataMember, so data-contract serialization writes none of these values.
    /// </summary>
    [DataContract, Serializable]
    public class CustomerTypeCustomer
    {
        public virtual System.Guid CustomerTypeCustomerId { get; set; }

        private System.Guid _customerTypeId;
        public virtual System.Guid CustomerTypeId
        {
            get { return _customerTypeId; }
            set { _customerTypeId = value; }
        }

        private System.Guid _customerId;
        public virtual System.Guid CustomerId
        {
            get { return _customerId; }
            set { _customerId = value; }
        }

        public virtual byte[] Timestamp { get; set; }

        private Renrotec.DAL.DTO.Customer.Customer _customer;
        public virtual Renrotec.DAL.DTO.Customer.Customer Customer { get { return _customer; } set { _customer = value; } }

        private Renrotec.DAL.DTO.Customer.CustomerType _customerType;
        public virtual Renrotec.DAL.DTO.Customer.CustomerType CustomerType { get { return _customerType; } set { _customerType = value; } }
        public CustomerTypeCustomer() {

        }
    }
}
