/*
 * Names a customer type and holds its links to customers as CustomerTypeCustomer rows. The class
 * is a DataContract, but no property has DataMember, so DataContractSerializer writes none of
 * them.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Renrotec.DAL.DTO.Customer
{
    [DataContract, Serializable]
    public class CustomerType
    {
        public virtual System.Guid CustomerTypeId { get; set; }

        public virtual string Name { get; set; }

        public virtual string Description { get; set; }

        public virtual byte[] Timestamp { get; set; }

        /// <summary>
        /// Null until assigned; the constructor creates nothing.
        /// </summary>
        private System.Collections.Generic.List<Renrotec.DAL.DTO.Customer.CustomerTypeCustomer> _customerTypeCustomers;
        public virtual System.Collections.Generic.List<Renrotec.DAL.DTO.Customer.CustomerTypeCustomer> CustomerTypeCustomers { get { return _customerTypeCustomers; } set { _customerTypeCustomers = value; } }
        public CustomerType() {

        }
    }
}
